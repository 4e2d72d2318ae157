/*
 * Passes a non-blank scanned "code" to the view model, awaits VerificarUtilizadorAsync, then
 * focuses montanteEntry; otherwise appearing does nothing.
 */
using Miterex.ViewModels;

namespace Miterex.Views;

[QueryProperty(nameof(Code), "code")]
[QueryProperty(nameof(Tipo), "tipo")]
public partial class ReembolsoPage : ContentPage
{
    private readonly ReembolsoViewModel _vm;
    public int Tipo { get; set; }
    public string Code { get; set; } = string.Empty;

    public ReembolsoPage(ReembolsoViewModel viewModel)
    {
        InitializeComponent();
        // The page calls the same object it binds to.
        BindingContext = _vm = viewModel;
    }

    protected override async void OnAppearing()
    {
        base.OnAppearing();

        // 🟡 SE NÃO HOUVER QR CODE → NÃO FAZ NADA
        if (string.IsNullOrWhiteSpace(Code))
            return;

        _vm.CodeQr = Code;
        await _vm.VerificarUtilizadorAsync();
        Dispatcher.Dispatch(async () =>
        {
            // Focus waits 50 ms on a later dispatch, after the check finishes.
            await Task.Delay(50);
            montanteEntry.Focus();
        });
    }
}
