#if ANDROID
using Android.Content.PM;
#endif
using Microsoft.Maui.ApplicationModel;
using QRCoder;
using System.Text.Json;
using Miterex.Shared.Dtos;

namespace Miterex.Views;

public partial class QrCodePage : ContentPage
{
    public QrCodePage()
    {
        InitializeComponent();
 
    }
    public ImageSource GenerateQrCode(string text)
    {
        using QRCodeGenerator qrGenerator = new QRCodeGenerator();
        using QRCodeData qrCodeData = qrGenerator.CreateQrCode(text, QRCodeGenerator.ECCLevel.Q);
        using PngByteQRCode qrCode = new PngByteQRCode(qrCodeData);
        // Each QR module is 20 pixels, and the quiet-zone border is drawn.
        byte[] qrCodeBytes = qrCode.GetGraphic(20,true);
        // Each call opens a fresh stream over the same bytes, so the image can be loaded again.
        return ImageSource.FromStream(() => new MemoryStream(qrCodeBytes));
    }
    protected override async void OnAppearing()
    {

        base.OnAppearing();
#if ANDROID
        var activity = Microsoft.Maui.ApplicationModel.Platform.CurrentActivity;
        if (activity != null)
            activity.RequestedOrientation = ScreenOrientation.Portrait;
#endif
        string emailutilizador = await SecureStorage.Default.GetAsync("endereco_email") ?? string.Empty;
        string contasJson = await SecureStorage.Default.GetAsync("numero_conta_miterex") ?? "[]";
        string stringfoto = await SecureStorage.Default.GetAsync("user_photo")??string.Empty;
        FotoUtilizador.Source = ImageSource.FromUri(new Uri("https://app.example/imagens/foto/" + stringfoto));
        LabelNome.Text = await SecureStorage.Default.GetAsync("nome_utilizador")?? string.Empty;
        List<ContaInfo> contaInfos = JsonSerializer.Deserialize<List<ContaInfo>>(contasJson);
        // The QR payload uses the account whose Id is 1. If there is no such account, the number
        // part is empty and the payload ends in a bare colon.
        string numeroConta = contaInfos.Where(x => x.Id == 1).FirstOrDefault()?.Numero ?? string.Empty;

        QrImage.Source = GenerateQrCode(emailutilizador + ":" + numeroConta);
    }
    protected override void OnDisappearing()
    {
        base.OnDisappearing();

#if ANDROID
        var activity = Microsoft.Maui.ApplicationModel.Platform.CurrentActivity;
        // Undo the portrait lock so other pages follow the device again.
        if (activity != null)
            activity.RequestedOrientation = ScreenOrientation.Unspecified;
#endif

    }
}
