/*
 * Bottom sheet offering transfer options: each option button dismisses the sheet before Shell
 * navigation to the email transfer page or the QR reader, and the close button only dismisses it.
 */
using The49.Maui.BottomSheet;

namespace Miterex.Views;

public partial class TranferirMoneyBottomSheet : BottomSheet
{
	public TranferirMoneyBottomSheet()
	{
		InitializeComponent();
	}

	private async void EnderecoEmailButton_Clicked(object sender, EventArgs e)
	{
        await DismissAsync(true);

        await Shell.Current.GoToAsync(nameof(TransferirWithEmailAddress));
    }

	private async void CodigoQrButton_Clicked(object sender, EventArgs e)
	{
        await DismissAsync(true);

        // The pagina query parameter gives the QR reader the route name of the transfer page.
        await Shell.Current.GoToAsync($"{nameof(ReadQrCode)}?pagina={nameof(TransferirWithQrCodePage)}");
    }

	private async void FecharButton_Clicked(object sender, EventArgs e)
	{
		await DismissAsync(true);
	}
}
