/*
 * Covers sign-up from a fresh phone: registering, an address already taken, confirming with the
 * mailed code, and wrong or replaced codes. Each test gets an unused address from NewEmail and
 * reads the code the server issued through Api.LastCode, so no test depends on another's account.
 */
using Miterex.Views;

namespace Miterex.Tests;

/// <summary>Sign-up through RegisterPage and the e-mail code on ConfirmarEmailPage.</summary>
public class SignUpTests
{
    /// <summary>
    /// The GUID in N format makes the address unique: u followed by 32 hex digits.
    /// </summary>
    private static string NewEmail() => $"u{Guid.NewGuid():N}@miterex.test";

    [Fact]
    public async Task RegisterShowsConfirmarEmailPageWithHash()
    {
        using var phone = Api.NewPhone();
        await phone.WaitForPageAsync<LoginPage>();
        await phone.Register(NewEmail(), "Teste#123");
        var page = await phone.WaitForPageAsync<ConfirmarEmailPage>();
        // ConfirmarEmailPage must have received a non-blank Hash from the registration.
        Assert.False(string.IsNullOrWhiteSpace(page.Hash));
        Assert.Empty(phone.Errors);
    }

    [Fact]
    public async Task RegisterWithTakenEmailShowsServerMessage()
    {
        using var phone = Api.NewPhone();
        await phone.WaitForPageAsync<LoginPage>();
        await phone.Register("ana@miterex.test", "Teste#123");
        await phone.WaitForText("Este endereço de e-mail já está registado.");
        Assert.IsType<RegisterPage>(phone.CurrentPage);
    }

    [Fact]
    public async Task MailedCodeConfirmsEmailAndShowsLoginPage()
    {
        string email = NewEmail();
        using var phone = Api.NewPhone();
        await phone.WaitForPageAsync<LoginPage>();
        await phone.Register(email, "Teste#123");
        await phone.WaitForPageAsync<ConfirmarEmailPage>();
        // Api.LastCode supplies the code last issued for this address.
        await phone.Type("Código OTP", Api.LastCode(email));
        await phone.Press("Confirmar");
        await phone.WaitForPageAsync<LoginPage>();

        // Confirmed: the login is no longer refused.
        await phone.Type("Endereço de e-mail", email);
        await phone.Type("A sua palavra-passe", "Teste#123");
        await phone.Press("Entrar");
        // Reaching ConfirmarLoginPage instead of a refusal shows the address is now confirmed.
        await phone.WaitForPageAsync<ConfirmarLoginPage>();
    }

    [Fact]
    public async Task WrongCodeShowsMessageAndReenviarReplacesTheCode()
    {
        string email = NewEmail();
        using var phone = Api.NewPhone();
        await phone.WaitForPageAsync<LoginPage>();
        await phone.Register(email, "Teste#123");
        await phone.WaitForPageAsync<ConfirmarEmailPage>();
        await phone.Type("Código OTP", "000000");
        await phone.Press("Confirmar");
        await phone.WaitForText("Código inválido ou expirado.");

        string old = Api.LastCode(email);
        await phone.Press("Reenviar o código");
        await phone.WaitForText("Enviámos um novo código para o seu e-mail.");
        // Reenviar must issue a code different from the previous one.
        Assert.NotEqual(old, Api.LastCode(email));

        // The old code must now fail, so resending replaces the code rather than adding one; the
        // newest code then confirms.
        await phone.Type("Código OTP", old);
        await phone.Press("Confirmar");
        await phone.WaitForText("Código inválido ou expirado.");
        await phone.Type("Código OTP", Api.LastCode(email));
        await phone.Press("Confirmar");
        await phone.WaitForPageAsync<LoginPage>();
    }
}
