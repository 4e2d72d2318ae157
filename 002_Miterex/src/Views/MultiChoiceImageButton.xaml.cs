using Miterex.ViewModels;

namespace Miterex.Views;

public partial class MultiChoiceImageButton : ContentPage
{
    // MauiProgram registers only the page, not its view model: DI and Shell use this constructor.
    public MultiChoiceImageButton() : this(new MuiltiChoiceViewModel())
    {
    }

    public MultiChoiceImageButton(MuiltiChoiceViewModel viewModel)
    {
        InitializeComponent();
        BindingContext = viewModel;
    }
}
