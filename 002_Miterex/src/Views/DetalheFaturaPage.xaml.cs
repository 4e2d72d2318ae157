using Miterex.ViewModels;

namespace Miterex.Views;

public partial class DetalheFaturaPage : ContentPage
{
    public DetalheFaturaPage(FaturaViewModel viewModel)
    {
        InitializeComponent();
        BindingContext = viewModel;
    }
}
