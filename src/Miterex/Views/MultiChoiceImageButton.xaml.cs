/*
 * A ContentPage whose only code binds it to the MuiltiChoiceViewModel passed in.
 */
using Miterex.ViewModels;

namespace Miterex.Views;

public partial class MultiChoiceImageButton : ContentPage
{
    public MultiChoiceImageButton(MuiltiChoiceViewModel viewModel)
    {
        InitializeComponent();
        BindingContext = viewModel;
    }
}
