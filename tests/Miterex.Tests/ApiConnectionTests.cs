using Miterex.Services;

namespace Miterex.Tests;

/// <summary>
/// The app's own services, as MauiProgram builds them, against the API stand-in.
/// </summary>
public class ApiConnectionTests
{
    [Fact]
    public async Task SignInIsRefusedOnWrongPasswordAndAcceptedOnTheRightOne()
    {
        using var phone = Api.NewPhone();
        var auth = phone.Services.GetRequiredService<IAuthService>();

        var refused = await phone.RunAsync(() => auth.SignInAsync("ana@miterex.test", "errada"));
        Assert.False(refused!.Success);
        Assert.Equal("E-mail ou palavra-passe incorrectos.", refused.Message);

        var accepted = await phone.RunAsync(() => auth.SignInAsync("ana@miterex.test", "Ana#12345"));
        Assert.True(accepted!.Success);
        Assert.False(string.IsNullOrEmpty(await phone.SecureStorage.GetAsync("access_token")));
    }

    [Fact]
    public async Task RefusedAccessTokenIsRefreshedOnceAndTheCallSucceeds()
    {
        using var phone = Api.NewPhone();
        var auth = phone.Services.GetRequiredService<IAuthService>();
        await phone.RunAsync(() => auth.SignInAsync("maria@miterex.test", "Maria#12345"));
        var refresh = await phone.SecureStorage.GetAsync("refresh_token");

        // The server no longer knows this access token, as when it has expired.
        await phone.SecureStorage.SetAsync("access_token", "expirado");
        var conta = phone.Services.GetRequiredService<IConta>();
        var balance = await phone.RunAsync(() => conta.GetContaInfoAsync());

        Assert.True(balance.Success);
        Assert.NotEqual("expirado", await phone.SecureStorage.GetAsync("access_token"));
        Assert.NotEqual(refresh, await phone.SecureStorage.GetAsync("refresh_token"));

        // A second refresh through the same token store works too.
        await phone.SecureStorage.SetAsync("access_token", "expirado");
        Assert.True((await phone.RunAsync(() => conta.GetContaInfoAsync())).Success);
    }
}
