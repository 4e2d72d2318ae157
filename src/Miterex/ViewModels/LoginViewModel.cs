/*
 * Runs sign-in, sign-up and e-mail confirmation through IAuthService, exposing form fields, a busy
 * flag and an error line to the pages. Registration and an unconfirmed sign-in store the returned
 * hash in Hash and open ConfirmarEmailPage with it; the confirm and resend commands then send that
 * Hash. A successful sign-in opens ConfirmarLoginPage, and a confirmed code returns to LoginPage.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Miterex.Services;
using Miterex.Shared.Dtos;

namespace Miterex.ViewModels;

/// <summary>
/// Backs LoginPage, RegisterPage and ConfirmarEmailPage: sign-in, sign-up and the e-mail code.
/// </summary>
public partial class LoginViewModel : ObservableObject
{
    private readonly IAuthService authService;

    public LoginViewModel(IAuthService _authService)
    {
        authService = _authService;
    }

    [ObservableProperty]
    public partial string Email { get; set; } = string.Empty;

    [ObservableProperty]
    public partial string Password { get; set; } = string.Empty;

    [ObservableProperty]
    public partial string Nome { get; set; } = string.Empty;

    [ObservableProperty]
    public partial string Telefone { get; set; } = string.Empty;

    [ObservableProperty]
    public partial string Totp { get; set; } = string.Empty;

    /// <summary>
    /// Shared between steps: filled by register or unconfirmed sign-in, read by confirm and resend.
    /// </summary>
    [ObservableProperty]
    public partial string Hash { get; set; } = string.Empty;

    [ObservableProperty]
    public partial string ErrorMessage { get; set; } = string.Empty;

    [ObservableProperty]
    public partial bool IsErrorVisible { get; set; }

    [ObservableProperty]
    public partial bool IsLoading { get; set; }

    [RelayCommand]
    public async Task LoginAsync()
    {
        // Whitespace-only fields count as empty, so nothing is sent to the service.
        if (string.IsNullOrWhiteSpace(Email) || string.IsNullOrWhiteSpace(Password))
        {
            ShowError("Por favor, preencha todos os campos.");
            return;
        }

        IsLoading = true;
        // Hides an earlier error before the call, so only this attempt's message shows.
        IsErrorVisible = false;
        RespostaStatus? resposta = await authService.SignInAsync(Email, Password);
        IsLoading = false;

        if (resposta == null)
            return;

        if (!resposta.Success)
        {
            // A user who never confirmed the e-mail goes to confirm it with the hash that came back.
            if (!resposta.IsEmailValidated && !string.IsNullOrEmpty(resposta.Hash))
            {
                Hash = resposta.Hash;
                await Shell.Current.GoToAsync($"ConfirmarEmailPage?hash={Hash}");
                return;
            }
            ShowError(resposta.Message);
            return;
        }

        // The password is cleared only after success, so a failed attempt keeps it in the field.
        Password = string.Empty;
        // The hash for the code step comes from secure storage under hash_id_key, not from this
        // answer's Hash.
        var hash = await SecureStorage.GetAsync("hash_id_key");
        await Shell.Current.GoToAsync($"ConfirmarLoginPage?hash={hash}");
    }

    [RelayCommand]
    public async Task RegisterAsync()
    {
        if (string.IsNullOrWhiteSpace(Nome) || string.IsNullOrWhiteSpace(Telefone) ||
            string.IsNullOrWhiteSpace(Email) || string.IsNullOrWhiteSpace(Password))
        {
            ShowError("Por favor, preencha todos os campos.");
            return;
        }

        IsLoading = true;
        IsErrorVisible = false;
        RespostaStatus resposta = await authService.RegisterAsync(Email, Password, Nome, Telefone);
        IsLoading = false;

        if (!resposta.Success)
        {
            ShowError(resposta.Message);
            return;
        }

        Hash = resposta.Hash;
        await Shell.Current.GoToAsync($"ConfirmarEmailPage?hash={Hash}");
    }

    [RelayCommand]
    public async Task ConfirmarAsync()
    {
        // The code must parse as an int: "004512" becomes 4512, losing its leading zeros, while
        // "45a1" fails and shows the error without any call.
        if (!int.TryParse(Totp, out int codigo))
        {
            ShowError("Código inválido.");
            return;
        }

        IsLoading = true;
        IsErrorVisible = false;
        RespostaStatus resposta = await authService.ConfirmarEnderecoEmailAsync(codigo, Hash);
        IsLoading = false;

        if (!resposta.Success)
        {
            ShowError(resposta.Message);
            return;
        }

        // The code field is cleared so a later confirmation starts blank, and the user goes back
        // to sign in.
        Totp = string.Empty;
        await Shell.Current.GoToAsync("LoginPage");
    }

    [RelayCommand]
    public async Task ResendCodigoTotpAsync()
    {
        // Unlike the other commands, the error line is not hidden first, since the answer's
        // message replaces it anyway.
        IsLoading = true;
        RespostaStatus? resposta = await authService.ResendCodigoTotpAsync(Hash);
        IsLoading = false;

        // The message is shown whether the resend succeeded or not.
        ShowError(resposta?.Message ?? string.Empty);
    }

    [RelayCommand]
    public async Task LoginPageAsync() => await Shell.Current.GoToAsync("LoginPage");

    [RelayCommand]
    public async Task RegisterPageAsync() => await Shell.Current.GoToAsync("RegisterPage");

    [RelayCommand]
    public async Task ResetPasswordPageAsync() => await Shell.Current.GoToAsync("ResetPasswordPage");

    /// <summary>
    /// Sets the text before the visibility flag, so the line never appears still showing the
    /// previous message.
    /// </summary>
    private void ShowError(string message)
    {
        ErrorMessage = message;
        IsErrorVisible = true;
    }
}
