using ZXing.Net.Maui;
using ZXing.Net.Maui.Controls;

namespace Miterex.Views;

[QueryProperty(nameof(Tipo), "tipo")]
[QueryProperty(nameof(Pagina), "pagina")]
public partial class ReadQrCode : ContentPage
{
    public int Tipo { get; set; }
    public string Pagina { get; set; }

    private bool isScanning = true;

    public ReadQrCode()
    {
        InitializeComponent();
        // Only QR codes are decoded, one per frame, so the first result below is the only result.
        BarcodeReaderView.Options = new BarcodeReaderOptions
        {
            Formats = BarcodeFormat.QrCode,
            AutoRotate = true,
            Multiple = false
        };
    }

    // O evento é async agora
    private async void OnBarcodeDetected(object sender, BarcodeDetectionEventArgs e)
    {
        if (!isScanning)
            return;

        // Cleared before anything else so detection events raised while this one is handled return
        // early.
        isScanning = false; // Imediato para evitar re-processamento

        var result = e.Results?.FirstOrDefault();
        if (result == null)
            return;

        
        // The sound, the camera view and Shell navigation are UI work, so they run on the main
        // thread.
        MainThread.BeginInvokeOnMainThread(async () =>
        {
            Helpers.Utilitario.PlayAudio(true);
            BarcodeReaderView.IsDetecting = false;

            // Pagina is the target route; it must accept the "code" and "tipo" query keys.
            await Shell.Current.GoToAsync($"{Pagina}?code={Uri.EscapeDataString(result.Value)}&tipo={Tipo}");
        });
    }

    private void OnFlashlightToggled(object sender, EventArgs e)
    {
        BarcodeReaderView.IsTorchOn = !BarcodeReaderView.IsTorchOn;
        FlashButton.Text = BarcodeReaderView.IsTorchOn ? "💡" : "🔦";
    }

    protected override async void OnAppearing()
    {
        base.OnAppearing();
        // Back from the target page, the scanner reads again.
        isScanning = true;
        BarcodeReaderView.IsDetecting = true;
        // Upright only while this page is open; OnDisappearing sets it back to Unspecified.
#if ANDROID
        var activity = Platform.CurrentActivity;
        if (activity != null)
            activity.RequestedOrientation = Android.Content.PM.ScreenOrientation.Portrait;
#endif
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();
#if ANDROID
        var activity = Platform.CurrentActivity;
        if (activity == null) return;
        activity.RequestedOrientation = Android.Content.PM.ScreenOrientation.Unspecified;
#endif
    }
}
