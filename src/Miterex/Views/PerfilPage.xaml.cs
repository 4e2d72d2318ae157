using Miterex.ViewModels;

namespace Miterex.Views;

public partial class PerfilPage : ContentPage
{
    private readonly PerfilViewModel _vm;

    public PerfilPage(PerfilViewModel viewModel)
    {
        InitializeComponent();
        BindingContext = _vm = viewModel;
    }

    protected override async void OnAppearing()
    {
        base.OnAppearing();
        // Runs on every visit: the list is replaced, and name, e-mail and photo are read again from
        // storage (a new photo from MudarFoto shows on the next visit).
        await _vm.GetContasAsync();
    }
}
