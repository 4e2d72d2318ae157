using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using System.Threading.Tasks;
using Miterex.Helpers;
using Miterex.Services;
using Miterex.Shared;
using Miterex.Shared.Dtos;
using Miterex.Shared.Dtos.PaymentDtos;
using Miterex.Shared.TotpDtos;

namespace Miterex.ViewModels;


public partial class PaymentViewModel : ObservableObject
{

    readonly IPaymentService _payment;

    [ObservableProperty]
    public partial bool IsLoading { get; set; }

    [ObservableProperty]
    public partial string Email { get; set; }
    [ObservableProperty]
    public partial string Nome { get; set; }
    [ObservableProperty]
    public partial string Descricao { get; set; }
    [ObservableProperty]
    public partial decimal Montante { get; set; }
    [ObservableProperty]
    public partial string MontanteFormatted { get; set; }
    
    [ObservableProperty]
    public partial string ErrorMessage { get; set; }
    [ObservableProperty]
    public partial bool IsErrorVisible { get; set; }

    [ObservableProperty]
    public partial string Link { get; set; }
    [ObservableProperty]
    public partial string PaymentId { get; set; }
    [ObservableProperty]
    public partial string SessionId { get; set; }

    [ObservableProperty]
    public partial ImageSource Foto { get; set; }
    [ObservableProperty]
    public partial ImageSource QrImage { get; set; }

    public PaymentViewModel(IPaymentService _payment)
    {
        this._payment = _payment;

        // Strings start empty rather than null, so bindings and the request have a value before
        // the user types.
        Email = string.Empty;
        Nome = string.Empty;
        Descricao = string.Empty;
        ErrorMessage = string.Empty;
    }

    /// <summary>
    /// Gerar um link de pagamento
    /// </summary>
    [RelayCommand]
    private async Task GerarLinkAsync()
    {
        // Ignores repeat taps while a request is still running.
        if (IsLoading) return;

        IsLoading = true;
        IsErrorVisible = false;

        ResponsePaymentLink response = await _payment.CriarPaymentRequestAsync(Montante, Descricao, Email);
        
        // Cleared before either the success page or the error is shown.
        IsLoading = false;

        if (response.Success)
        {
            // Stored before navigating because the copy, share and QR commands read these values
            // afterwards.
            Link = response.Link;
            PaymentId = response.PaymentId;
            SessionId = response.SessionId;
            
            await Shell.Current.GoToAsync($"/SucessoPaymentLinkPage");
            return;
        }

        IsErrorVisible = true;
        ErrorMessage = response.Message;

    }

    /// <summary>
    /// Anula o pedido nao guarda e sai
    /// </summary>
    [RelayCommand]
    private async Task AnularAsync()
    {
        //anula local
        Application.Current!.Windows[0].Page = new AppShell();
    }

    /// <summary>
    /// Copia o link de pagamento
    /// </summary>
    [RelayCommand]
    private async Task CopyLinkAsync()
    {
        // Nothing is copied until a link has been generated.
        if (!string.IsNullOrEmpty(Link))
            await Clipboard.Default.SetTextAsync(Link);
    }

    /// <summary>
    /// Partilhar o link
    /// </summary>
    [RelayCommand]
    private async Task ShareLinkAsync()
    {
        await Share.Default.RequestAsync(new ShareTextRequest
        {
            Text = Link,
            Title = "Partilhar Link"
        });
    }

    /// <summary>
    /// Partilha o QR
    /// </summary>
    [RelayCommand]
    private async Task ShareQrAsync()
    {
        string qrData = $"V0:{PaymentId};V1:{SessionId}";

        var filePath = await Utilitario.GenerateQrFileAsync(qrData);

        await Share.Default.RequestAsync(new ShareFileRequest
        {
            Title = "Partilhar Código QR",
            File = new ShareFile(filePath)
        });
    }

    /// <summary>
    /// Partilha para o WHATSAPP o Link de pagamento
    /// </summary>
    [RelayCommand]
    private async Task ShareOnWhatsAppAsync()
    {
        // Escaping stops characters such as '&' or '?' in the link from ending the text parameter,
        // so "a&b" becomes "a%26b".
        string encoded = Uri.EscapeDataString(Link);
        string url = $"https://wa.me/?text={encoded}";

        await Launcher.OpenAsync(url);
    }

    /// <summary>
    /// Termina a operaçao e vai para a inicio
    /// </summary>
    [RelayCommand]
    private async Task TerminarAsync()
    {
        // Replacing the window's root page with a new shell drops the whole navigation stack.
        Application.Current!.Windows[0].Page = new AppShell();
    }

    /// <summary>
    /// Obtem o resumo do PaymentLink
    /// </summary>
    [RelayCommand]
    public async Task GetPaymentLinkDetailAsync()
    {
        if (IsLoading) return;

        IsLoading = true;

        PaymentLinkDescription response = await _payment.GetPaymentLinkDescriptionAsync(PaymentId, SessionId);
     
        IsLoading = false;


        Nome = response.NomeSender;
        Descricao = response.Message;
        MontanteFormatted = response.Montante;

        // Only the file name comes from the response; the base path is fixed.
        string foto = $"https://app.example/imagens/foto/{response.Foto}";
        Foto = ImageSource.FromUri(new Uri(foto));
    }

    /// <summary>
    /// Paga agora o pagamento
    /// </summary>
    [RelayCommand]
    public async Task PagarAgoraAsync()
    {
        if (IsLoading) return;

        IsLoading = true;

        RespostaStatus response  = await _payment.MakePaymentAsync(PaymentId, SessionId);

        IsLoading = false;
        
        if (response.Success)
        {
            IsErrorVisible = true;
            ErrorMessage = response.Message;
            
            return;
        }

        IsErrorVisible = true;
        ErrorMessage = response.Message;

    }

    #region QR
    [RelayCommand]
    private async Task ScanQrFromGalleryAsync()
    {
        var result = await FilePicker.PickAsync(new PickOptions
        {
            PickerTitle = "Código QR",
#if ANDROID
            FileTypes = FilePickerFileType.Images
#endif
        });

        // Null when the user closes the picker without choosing a file.
        if (result == null) return;

        using Stream stream = File.OpenRead(result.FullPath);

        QrCodeService readerService = new QrCodeService();
        string decodedText = readerService.ReadQr(stream);

        // Rejects empty results and images without both markers before any splitting happens.
        if (!string.IsNullOrEmpty(decodedText) && decodedText.Contains("V0:") && decodedText.Contains("V1:"))
        {
            // For "V0:abc;V1:xyz" this gives "V0:abc" and "V1:xyz". An id that contains ';' or ':'
            // produces extra pieces, so the code is ignored without any message.
            string[] parts = decodedText.Split(';');
            if (parts.Length == 2)
            {
                string[] v0 = parts[0].Split(':');
                string[] v1 = parts[1].Split(':');

                if (v0.Length == 2 && v1.Length == 2)
                {
                    // The position of each piece, not its V0/V1 label, decides which value becomes
                    // PaymentId and which becomes SessionId.
                    PaymentId = v0[1];
                    SessionId = v1[1];

                    await Shell.Current.GoToAsync($"/PaymentDetailPage");
                }
            }
        }
    }

    [RelayCommand]
    private async Task ReadQrCodeAsync()
    {
        // The reader page gets its follow-up page through the pagina query value.
        await Shell.Current.GoToAsync($"ReadQrCode?pagina=PaymentDetailPage");
    }


    [RelayCommand]
    public async Task LoadQrCodeAsync()
    {
        // Same payload as ShareQrAsync. Both must keep the "V0:...;V1:..." form that
        // ScanQrFromGalleryAsync splits apart.
        string qrData = $"V0:{PaymentId};V1:{SessionId}";

        var filePath = await Utilitario.GenerateQrFileAsync(qrData);

        QrImage = ImageSource.FromFile(filePath);
    }

    #endregion


}
