/*
 * Takes the "hash" query value set by Shell navigation, passes it to the login view model, then
 * clears and focuses the TOTP entry.
 */
using System.Threading.Tasks;
using Microsoft.Maui.Controls;
using Miterex.ViewModels;

namespace Miterex.Views;

[QueryProperty(nameof(Hash), "hash")]
public partial class ConfirmarEmailPage : ContentPage
{
    private readonly LoginViewModel _vm;
    public string Hash { get; set; } = string.Empty;

    public ConfirmarEmailPage(LoginViewModel viewModel)
    {
        InitializeComponent();
        BindingContext = _vm = viewModel;
    }

    protected override async void OnAppearing()
    {
        base.OnAppearing();
        // Without a hash, the view model keeps its earlier value and the entry is left untouched.
        if (string.IsNullOrWhiteSpace(Hash)) return;

        _vm.Hash = Hash;

        Dispatcher.Dispatch(async () =>
        {
            // pequeno delay para garantir que o layout do Android
            // esteja completamente renderizado antes de focar
            await Task.Delay(50);
            // Drops any previously typed code before focusing.
            EntryTOTP.ClearValue(Entry.TextProperty);
            EntryTOTP.Focus();
        });
    }
}
