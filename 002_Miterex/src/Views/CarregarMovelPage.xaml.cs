using Miterex.ViewModels;

namespace Miterex.Views;

public partial class CarregarMovelPage : ContentPage
{
    public CarregarMovelPage(CarregarMovelViewModel viewModel)
    {
        InitializeComponent();
        BindingContext = viewModel;
    }
}
