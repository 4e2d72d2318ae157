/*
 * Takes a scanned code from the Shell query parameter "code", hands it to the injected view model,
 * validates it each time the page appears, and then moves focus to the amount entry.
 */
using System;
using Miterex.ViewModels;

namespace Miterex.Views;

[QueryProperty(nameof(Code), "code")]
public partial class TransferirWithQrCodePage : ContentPage
{
	public string Code { get; set; } = string.Empty;

	public TransferirWithQrCodePage(TransferenciaViewModel viewModel)
	{
		InitializeComponent();
		BindingContext = viewModel;
	}

	protected override async void OnAppearing()
	{
		base.OnAppearing();

		(BindingContext as TransferenciaViewModel)!.QrCode = Code;
		await (BindingContext as TransferenciaViewModel)!.ValidateQrCodeAsync();


		// The focus call is dispatched with a short delay so that it runs after the appearing work
		// has finished.
		Dispatcher.Dispatch(async () =>
		{
			await Task.Delay(50);
			MontanteEntry.Focus();
		});

	}
}
