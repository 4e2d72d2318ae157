using Miterex.ViewModels;

namespace Miterex.Views;

public partial class TransactionsPage : ContentPage
{
    private readonly TransactionsViewModel _vm;

    public TransactionsPage(TransactionsViewModel viewModel)
    {
        InitializeComponent();
        BindingContext = _vm = viewModel;
    }

    protected override async void OnAppearing()
    {
        base.OnAppearing();
        // Every visit starts again from the first page; later pages load at the end of the list.
        await _vm.InitializeAsync();
    }
}
