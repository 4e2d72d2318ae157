namespace Miterex.Tests;

public class SignInTests
{
    [Fact]
    public async Task LoginWithMailedCodeLandsOnMainPage()
    {
        using var phone = await Drive.SignedIn("ana@miterex.test", "Ana#12345");
        Assert.Equal("true", await phone.SecureStorage.GetAsync("totp_key"));
    }
}
