using Miterex.ViewModels;

namespace Miterex.Views;

public partial class CarregarMovelPage : ContentPage
{
    public CarregarMovelPage(CarregarMovelViewModel viewModel)
    {
        InitializeComponent();
        BindingContext = viewModel;
    }

    protected override async void OnAppearing()
    {
        base.OnAppearing();

        // Loads the packages once: reloading on every return would drop the chosen package.
        var vm = (CarregarMovelViewModel)BindingContext;
        if (vm.Items.Count == 0)
            await vm.InitializeAsync();
    }
}
