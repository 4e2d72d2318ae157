/*
 * Drives the app's account flows end to end on headless phones: login with a mailed code, wrong
 * password, email confirmation, code resend, password reset and change, logout, and a session that
 * runs out. Each test starts its own Phone, acts through labelled fields and buttons, and checks
 * the shown page, shown text, alerts, SecureStorage and the exceptions the host caught. Tests that
 * change a password first create a new user, so the shared accounts keep their known passwords.
 * Session tests reset or shorten the one SessionManager, whose state outlives each phone, since
 * disposing a Phone only stops its UI thread.
 */
using System.Text.RegularExpressions;
using Belroto.MAUI.SessionManager;
using Miterex.Views;
using MiterexHost;

namespace Miterex.Tests;

/// <summary>
/// Login and its code, password reset and change, logout and the session's end. The class drives
/// SessionManager (one instance for the process), so it sits in the session collection.
/// </summary>
[Collection(nameof(SessionCollection))]
public class AccountSecurityTests
{
    /// <summary>
    /// The process-wide instance: its duration and session handlers carry over from one test and
    /// phone to the next.
    /// </summary>
    private static readonly SessionManager Session = SessionManager.Instance;

    /// <summary>
    /// Only fills the fields and presses; callers wait for whichever page or message follows.
    /// </summary>
    private static async Task Login(Phone phone, string email, string password)
    {
        await phone.Type("Endereço de e-mail", email);
        await phone.Type("A sua palavra-passe", password);
        await phone.Press("Entrar");
    }

    [Fact]
    public async Task LoginWithMailedCodeLandsOnMainPageAndTracksSession()
    {
        // Ending any earlier session first means IsSessionActive can only turn true through this
        // login.
        Session.EndTrackSession();
        using var phone = Api.NewPhone();
        await phone.WaitForPageAsync<LoginPage>();
        await Login(phone, "ana@miterex.test", "Ana#12345");
        var page = await phone.WaitForPageAsync<ConfirmarLoginPage>();
        // If both values were null this would pass, so the next line also requires a non-empty
        // hash.
        Assert.Equal(await phone.SecureStorage.GetAsync("hash_id_key"), page.Hash);
        Assert.False(string.IsNullOrEmpty(page.Hash));

        await phone.TypeCode("ana@miterex.test");
        await phone.WaitForPageAsync<MainPage>();
        Assert.Equal("true", await phone.SecureStorage.GetAsync("totp_key"));
        await phone.WaitUntilAsync(() => Session.IsSessionActive, what: "session tracked");
        Assert.Empty(phone.Errors);
    }

    [Fact]
    public async Task WrongPasswordShowsMessageAndUnconfirmedUserConfirmsEmail()
    {
        // The "N" format gives 32 hex digits without hyphens, so each run registers an address no
        // earlier run used.
        string email = $"u{Guid.NewGuid():N}@miterex.test";
        // The first phone registers and is disposed on the confirmation page, which leaves the
        // user unconfirmed for the login below.
        using (var first = Api.NewPhone())
        {
            await first.WaitForPageAsync<LoginPage>();
            await first.Register(email, "Teste#123");
            await first.WaitForPageAsync<ConfirmarEmailPage>();
        }

        using var phone = Api.NewPhone();
        await phone.WaitForPageAsync<LoginPage>();
        await Login(phone, email, "Errada#123");
        await phone.WaitForText("E-mail ou palavra-passe incorrectos.");

        await Login(phone, email, "Teste#123");
        // With the right password, an unconfirmed user is sent to email confirmation instead of
        // the login code page.
        var page = await phone.WaitForPageAsync<ConfirmarEmailPage>();
        Assert.False(string.IsNullOrEmpty(page.Hash));
        await phone.Type("Código OTP", Api.LastCode(email));
        await phone.Press("Confirmar");
        await phone.WaitForPageAsync<LoginPage>();
    }

    [Fact]
    public async Task WrongLoginCodeShowsMessageAndResendMailsNewOne()
    {
        using var phone = Api.NewPhone();
        await phone.WaitForPageAsync<LoginPage>();
        await Login(phone, "maria@miterex.test", "Maria#12345");
        // A fixed code that the mail did not carry, to reach the error message.
        await phone.TypeCode("maria@miterex.test", "000000");
        await phone.WaitForText("Código inválido ou expirado.");

        // Read before the resend, so the NotEqual below shows that a new code was mailed.
        string old = Api.LastCode("maria@miterex.test");
        await phone.Press("Reenviar código");
        await phone.WaitForText("Enviámos um novo código para o seu e-mail.");
        Assert.NotEqual(old, Api.LastCode("maria@miterex.test"));
        await phone.TypeCode("maria@miterex.test");
        await phone.WaitForPageAsync<MainPage>();
    }

    [Fact]
    public async Task ResetPasswordMailsPasswordThatLogsIn()
    {
        // A new user: this test changes its password on the shared API.
        string email = await Api.NewUser();
        using var phone = Api.NewPhone();
        await phone.WaitForPageAsync<LoginPage>();
        await phone.Press("Esqueceu a palavra-passe?");
        await phone.WaitForPageAsync<ResetPasswordPage>();
        await phone.Type("Endereço de e-mail", email);
        await phone.Press("Recuperar palavra-passe");
        await phone.WaitForText("Palavra-passe enviado por e-mail.");
        // Group 1 is the run of non-space characters after "Palavra-passe: "; if the mail has no
        // match, Value is empty and the login below fails.
        string password = Regex.Match(Api.LastMail(email), @"Palavra-passe: (\S+)").Groups[1].Value;

        await phone.Press("Anular");
        await phone.WaitForPageAsync<LoginPage>();
        await Login(phone, email, password);
        await phone.TypeCode(email);
        await phone.WaitForPageAsync<MainPage>();
    }

    [Fact]
    public async Task ChangePasswordShowsAlertAndNewPasswordLogsIn()
    {
        string email = await Api.NewUser();
        // Disposing this phone at the end of the block closes it before a second phone logs in
        // with the new password.
        using (var phone = await Drive.SignedIn(email, "Novo#12345"))
        {
            await phone.GoToAsync("//PerfilPage");
            await phone.WaitForPageAsync<PerfilPage>();
            await phone.Press("Mudar palavra-passe");
            await phone.WaitForPageAsync<ChangePasswordPage>();
            await phone.Type("Palavra-passe actual", "Novo#12345");
            await phone.Type("Nova palavra-passe", "Nova#12345");
            await phone.Type("Confirmar a nova palavra-passe", "Nova#12345");
            await phone.Press("Mudar palavra-passe");
            await phone.WaitForPageAsync<PerfilPage>();
            // Phone.Alert records alerts as "title: message", so this is the title and message of
            // the success alert.
            Assert.Equal("Miterex: Palavra-passe alterada com sucesso.", phone.LastAlert);
        }

        using var next = Api.NewPhone();
        await next.WaitForPageAsync<LoginPage>();
        await Login(next, email, "Nova#12345");
        await next.WaitForPageAsync<ConfirmarLoginPage>();
    }

    [Fact]
    public async Task ChangePasswordWithEmptyFieldOrWrongCurrentShowsMessage()
    {
        using var phone = await Drive.SignedIn("ana@miterex.test", "Ana#12345");
        await phone.GoToAsync("//PerfilPage");
        await phone.WaitForPageAsync<PerfilPage>();
        await phone.Press("Mudar palavra-passe");
        await phone.WaitForPageAsync<ChangePasswordPage>();
        // The first press has every field empty.
        await phone.Press("Mudar palavra-passe");
        await phone.WaitForText("Por favor, preencha todos os campos.");

        await phone.Type("Palavra-passe actual", "Errada#123");
        await phone.Type("Nova palavra-passe", "Nova#12345");
        await phone.Type("Confirmar a nova palavra-passe", "Nova#12345");
        await phone.Press("Mudar palavra-passe");
        await phone.WaitForText("A palavra-passe actual está errada.");
        // A wrong current password keeps the user on the form.
        Assert.IsType<ChangePasswordPage>(phone.CurrentPage);
    }

    [Fact]
    public async Task LogoutEmptiesStorageAndNextStartShowsLoginPage()
    {
        string dir;
        using (var phone = await Drive.SignedIn("ana@miterex.test", "Ana#12345"))
        {
            await phone.GoToAsync("//PerfilPage");
            await phone.WaitForPageAsync<PerfilPage>();
            await phone.Press("Sair");
            await phone.WaitForPageAsync<LoginPage>();
            // AlertAnswer is true by default, so the exit confirmation is accepted and the logout
            // goes ahead.
            Assert.Equal("Confirmar: Tem a certeza de que deseja sair?", phone.LastAlert);
            Assert.Empty(phone.SecureStorage.Values);
            dir = phone.HostDir;
        }

        // Same HostDir, so the new phone reads the same secure-storage.json; TextWriter.Null
        // silences printing while Output still keeps the lines.
        using var next = new Phone(dir, TextWriter.Null).Start();
        await next.WaitForPageAsync<LoginPage>();
    }

    [Fact]
    public async Task SessionEndsWithoutTouchesAndTheUserLogsInAgain()
    {
        Session.EndTrackSession();
        using var phone = await Drive.SignedIn("maria@miterex.test", "Maria#12345");
        await phone.WaitUntilAsync(() => Session.IsSessionActive, what: "session tracked");
        // Set once the session is tracked, so the shorter duration applies to the session already
        // running.
        Session.SessionDuration = TimeSpan.FromSeconds(2);

        // Touches every half second keep it going past its two seconds.
        for (int i = 0; i < 8; i++)
        {
            // Eight touches 500 ms apart cover 4 s, twice the duration, and each one calls
            // ExtendSession.
            phone.UserInteraction();
            await Task.Delay(500);
        }
        Assert.IsType<MainPage>(phone.CurrentPage);

        // With no more touches the 2 s runs out; the 5 s timeout leaves room for the timer and the
        // navigation.
        await phone.WaitForPageAsync<LoginPage>(TimeSpan.FromSeconds(5));
        // The end of the session removes the access token from storage.
        Assert.Null(await phone.SecureStorage.GetAsync("access_token"));
        // The apps of earlier tests in this process also added handlers to the one SessionManager,
        // so the LoginPages that an end pushes are counted here and compared below.
        int pushed = await LoginPagesAfterEnd(phone);

        await Login(phone, "maria@miterex.test", "Maria#12345");
        await phone.TypeCode("maria@miterex.test");
        await phone.WaitForPageAsync<MainPage>();

        // The second login replaced its handler, so the second end pushes no more than the first.
        await phone.WaitUntilAsync(() => Session.IsSessionActive, what: "session tracked again");
        // One second and a single touch let the second end come quickly.
        Session.SessionDuration = TimeSpan.FromSeconds(1);
        phone.UserInteraction();
        await phone.WaitForPageAsync<LoginPage>(TimeSpan.FromSeconds(5));
        // At least one LoginPage must be pushed, and no more than after the first end.
        Assert.InRange(await LoginPagesAfterEnd(phone), 1, pushed);
        Assert.Empty(phone.Errors);
    }

    private static async Task<int> LoginPagesAfterEnd(Phone phone)
    {
        // The one-second wait lets the push from every registered handler land before the count is
        // taken on the UI thread.
        await Task.Delay(1000);
        return await phone.RunAsync(() => phone.Shell!.Navigation.NavigationStack.OfType<LoginPage>().Count());
    }
}
