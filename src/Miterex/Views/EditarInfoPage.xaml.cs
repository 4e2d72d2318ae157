using Miterex.ViewModels;

namespace Miterex.Views;

public partial class EditarInfoPage : ContentPage
{
    private readonly EditarInfoViewModel _vm;

    public EditarInfoPage(EditarInfoViewModel viewModel)
    {
        InitializeComponent();
        BindingContext = _vm = viewModel;
    }

    protected override async void OnAppearing()
    {
        base.OnAppearing();
        // The stored information is read again on every visit, so the form shows what was saved.
        await _vm.GetInfoUtilizadorAsync();
    }
}
