/*
 * Tops up a client's balance either by email address or by a scanned QR code, sending the amount,
 * description and security code to a service, and also looks up the email or QR code for feedback
 * beforehand. The shared IsLoading flag makes each service-calling command return early while
 * another call is in progress. Validation and service failures surface through ErrorMessage and
 * IsErrorVisible. On success, or on cancel, the window's root page is replaced with a new
 * AppShell.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Miterex.Services;

namespace Miterex.ViewModels;

public partial class CarregarClienteViewModel : ObservableObject
{
    ICarregarCliente carregarClienteService;
    IReembolso reembolsoService;

    /// <summary>
    /// The toolkit generates a public Email property from this field that raises change
    /// notifications; the commands read these generated properties.
    /// </summary>
    [ObservableProperty]
    string email;

    [ObservableProperty]
    string nome;

    [ObservableProperty]
    string foto;

    [ObservableProperty]
    string qrCode;

    [ObservableProperty]
    string descricao;

    [ObservableProperty]
    string helperTextEmail;

    /// <summary>
    /// Starts at 0, which both top-up commands reject, so a positive amount must be entered before
    /// either can call the service.
    /// </summary>
    [ObservableProperty]
    decimal montante;

    [ObservableProperty]
    string errorMessage;

    [ObservableProperty]
    string codigoSeguranca;

    [ObservableProperty]
    bool isErrorVisible;

    [ObservableProperty]
    bool isLoading;

    public CarregarClienteViewModel(ICarregarCliente _service, IReembolso _reembolso)
    {
        carregarClienteService = _service;
        reembolsoService = _reembolso;

        Email = string.Empty;
        Nome = string.Empty;
        Foto = string.Empty;
        QrCode = string.Empty;
        Descricao = string.Empty;
        HelperTextEmail = string.Empty;
        ErrorMessage = string.Empty;
        // Starts non-empty, so the security-code check in CarregarWithQrCodeAsync passes unless
        // the user clears it.
        CodigoSeguranca = "0000";
    }

    /// <summary>
    /// Emails shorter than three characters are skipped silently, leaving HelperTextEmail as it
    /// was.
    /// </summary>
    [RelayCommand]
    public async Task ValidateEmailAddressAsync()
    {
        if (string.IsNullOrEmpty(Email))
            return;

        if (Email.Length < 3)
            return;

        // The busy check comes after the input checks, so an overlapping call returns without any
        // feedback.
        if (IsLoading)
            return;

        IsLoading = true;

        var existe = await carregarClienteService.VerificarEmailAddress(Email);

        IsLoading = false;

        HelperTextEmail = string.Empty;

        if (existe.Success)
            HelperTextEmail = "Este endereço de e-mail existe.";
        else
            HelperTextEmail = "Este endereço de e-mail não tem uma conta Miterex.";
    }

    [RelayCommand]
    public async Task ValidateQrCodeAsync()
    {
        if (string.IsNullOrEmpty(QrCode))
            return;

        if (IsLoading)
            return;

        IsLoading = true;

        // Each scan clears amount and description, so they must be entered after the code is read,
        // and the earlier client's name and photo.
        Descricao = string.Empty;
        Montante = 0;
        Nome = string.Empty;
        Foto = string.Empty;

        var dados = await reembolsoService.VerificarExistenciaUtilizadorAsync(QrCode);

        IsLoading = false;

        if (dados.Existe)
        {
            Nome = dados.Nome;
            Foto = dados.Foto;
        }
        else
        {
            // When the code is not found, the alert is the only feedback, and Nome and Foto stay
            // cleared.
            await Application.Current.MainPage.DisplayAlertAsync("Miterex?", "Este Código QR não existe.", "Okay");
        }
    }
        
    [RelayCommand]
    async Task CarregarWithEmailAddressAsync()
    {
        if (string.IsNullOrEmpty(Email))
        {
            IsErrorVisible = true;
            ErrorMessage = "O endereço de e-mail é obrigatório.";
            return;
        }

        // The checks run before the busy check. For example, with Montante 0 the amount message is
        // shown and the service is never called.
        if (Montante <= 0)
        {
            IsErrorVisible = true;
            ErrorMessage = "O montante deve ser superior a zero.";
            return;
        }

        if (IsLoading)
            return;

        IsLoading = true;
        // Hides any earlier error before the call, so only the outcome of this attempt is shown.
        IsErrorVisible = false;
        var resposta = await carregarClienteService.CarregarClienteWithEmailAsync(Email, Montante, Descricao, CodigoSeguranca);
        IsLoading = false;

        if (resposta.Success)
        {
            // Replacing the root page leaves this form and discards its state.
            Application.Current?.Windows[0].Page = new AppShell();
        }
        else
        {
            IsErrorVisible = true;
            ErrorMessage = resposta.Message;
        }
    }

    [RelayCommand]
    async Task CarregarWithQrCodeAsync()
    {
        // Only the amount and the security code are checked here, in that order. With Montante 0
        // and an empty code, only the amount message is shown.
        if (Montante <= 0)
        {
            IsErrorVisible = true;
            ErrorMessage = "O montante deve ser superior a zero.";
            return;
        }

        if (string.IsNullOrEmpty(CodigoSeguranca))
        {
            IsErrorVisible = true;
            ErrorMessage = "Código de segurança é obrigatório.";
            return;
        }

        if (IsLoading)
            return;

        IsLoading = true;
        IsErrorVisible = false;
        var resposta = await carregarClienteService.CarregarWithQrCodeAsync(QrCode, Montante, Descricao, CodigoSeguranca);
        IsLoading = false;

        if (resposta.Success)
        {
            Application.Current?.Windows[0].Page = new AppShell();
        }
        else
        {
            IsErrorVisible = true;
            ErrorMessage = resposta.Message;
        }
    }

    [RelayCommand]
    async Task AnularAsync()
    {
        // Cancelling calls no service and ignores IsLoading; it just replaces the page.
        Application.Current?.Windows[0].Page = new AppShell();
    }
}
