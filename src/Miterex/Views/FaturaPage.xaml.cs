using Miterex.ViewModels;

namespace Miterex.Views;

public partial class FaturaPage : ContentPage
{
    public FaturaPage(FaturaViewModel viewModel)
    {
        InitializeComponent();
        BindingContext = viewModel;
    }

    protected override async void OnAppearing()
    {
        base.OnAppearing();

        // Loads the merchants once: reloading on every return would drop the chosen merchant.
        var vm = (FaturaViewModel)BindingContext;
        if (vm.Items.Count == 0)
            await vm.InitializeAsync();
    }
}
