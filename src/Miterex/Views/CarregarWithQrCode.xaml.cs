/*
 * A Shell page that takes the "code" query value into Code, then on each appearance hands it to
 * the view model and awaits its validation.
 */
using Miterex.ViewModels;

namespace Miterex.Views;

[QueryProperty(nameof(Code), "code")]
public partial class CarregarWithQrCode : ContentPage
{
	public CarregarWithQrCode(CarregarClienteViewModel viewModel)
	{
		InitializeComponent();
		BindingContext = viewModel;
	}

    public string Code { get; set; } = string.Empty;

    protected override async void OnAppearing()
    {
        base.OnAppearing();

        (BindingContext as CarregarClienteViewModel).QrCode = Code;

        await (BindingContext as CarregarClienteViewModel).ValidateQrCodeAsync();

        // Focus is queued to the dispatcher with a short delay, after validation finishes, rather
        // than set directly in OnAppearing.
        Dispatcher.Dispatch(async () =>
        {
            await Task.Delay(50);
            MontanteEntry.Focus();
        });
    }
}
