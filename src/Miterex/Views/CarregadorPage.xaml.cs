/*
 * Page bound to the injected CarregadorViewModel, which reloads its carregadores through
 * GetCarregadoresAsync each time the page appears.
 */
using Miterex.ViewModels;

namespace Miterex.Views;

public partial class CarregadorPage : ContentPage
{
    private readonly CarregadorViewModel _vm;

    public CarregadorPage(CarregadorViewModel viewModel)
    {
        InitializeComponent();
        BindingContext = _vm = viewModel;
    }

    protected override async void OnAppearing()
    {
        base.OnAppearing();
        await _vm.GetCarregadoresAsync();
    }

}
