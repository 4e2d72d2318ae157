using Miterex.ViewModels;

namespace Miterex.Views;

public partial class EditarInfoPage : ContentPage
{
    public EditarInfoPage(EditarInfoViewModel viewModel)
    {
        InitializeComponent();
        BindingContext = viewModel;
    }
}
