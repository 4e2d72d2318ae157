/*
 * Starts the app on a phone with its own new temp directory and checks the first page it shows.
 * LoginPage appears with nothing stored, and MainPage when an access token and a TOTP key are in
 * secure storage. The assembly attribute turns off parallel runs for every test class here.
 */
using Miterex.Views;
using MiterexHost;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Miterex.Tests;

/// <summary>
/// App.OnStart's two branches, through the host stand-in as a phone starts the app.
/// </summary>
public class StartTests
{
    [Fact]
    public async Task StartWithEmptyStorageShowsLoginPage()
    {
        using var phone = new Phone(Directory.CreateTempSubdirectory().FullName, TextWriter.Null).Start();
        await phone.WaitForPageAsync<LoginPage>();
    }

    [Fact]
    public async Task StartWithStoredTokenAndTotpKeyShowsMainPage()
    {
        var phone = new Phone(Directory.CreateTempSubdirectory().FullName, TextWriter.Null);
        // Storage is filled before Start, so the start sees both values.
        await phone.SecureStorage.SetAsync("access_token", "token");
        await phone.SecureStorage.SetAsync("totp_key", "true");
        using (phone.Start())
            await phone.WaitForPageAsync<MainPage>();
    }
}
