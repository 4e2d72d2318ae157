using Miterex.ViewModels;

namespace Miterex.Views;

public partial class FaturaPage : ContentPage
{
    public FaturaPage(FaturaViewModel viewModel)
    {
        InitializeComponent();
        BindingContext = viewModel;
    }
}
