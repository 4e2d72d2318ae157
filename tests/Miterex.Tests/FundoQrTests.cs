/*
 * Checks the Fundo and Código QR tabs of a signed-in client. Adding funds must open the payment
 * page at an address that carries a numeric reference and the stored hash. A zero amount must keep
 * the user on FundoPage with a message. The QR tab's image is decoded back to text, first with the
 * stored account number and then without it.
 */
using Miterex.Helpers;
using Miterex.Views;

namespace Miterex.Tests;

/// <summary>The Fundo tab reserves a deposit for the payment page; the Código QR tab shows the user's QR.</summary>
public class FundoQrTests
{
    [Fact]
    public async Task AddFundsOpensThePaymentPageWithReferenceAndHash()
    {
        using var phone = await Drive.SignedIn("ana@miterex.test", "Ana#12345");
        await phone.GoToAsync("//FundoPage");
        await phone.WaitForPageAsync<FundoPage>();
        // The amount uses a comma decimal, as users type it.
        await phone.Type("Montante", "1500,25");
        await phone.Press("Adicionar fundo");
        var page = await phone.WaitForPageAsync<WebViewPage>();
        string hash = (await phone.SecureStorage.GetAsync("hash_id_key"))!;
        // The address must carry a numeric reference in r and the hash from secure storage in u,
        // and nothing else.
        await phone.WaitUntilAsync(() => page.FindByName<WebView>("PageWebView").Source is UrlWebViewSource { Url: var url }
            && System.Text.RegularExpressions.Regex.IsMatch(url, $@"^https://wallet\.example/fundo\?r=\d+&u={hash}$"), what: "payment page address");
    }

    [Fact]
    public async Task AddFundsFailureShowsTheMessage()
    {
        using var phone = await Drive.SignedIn("ana@miterex.test", "Ana#12345");
        await phone.GoToAsync("//FundoPage");
        await phone.WaitForPageAsync<FundoPage>();
        await phone.Type("Montante", "0");
        await phone.Press("Adicionar fundo");
        await phone.WaitForText("Montante inválido.");
        Assert.IsType<FundoPage>(phone.CurrentPage);
    }

    [Fact]
    public async Task QrCodeTabShowsNameAndQrOfEmailAndAccountNumber()
    {
        using var phone = await Drive.SignedIn("ana@miterex.test", "Ana#12345");
        await phone.GoToAsync("//QrCodePage");
        var page = await phone.WaitForPageAsync<QrCodePage>();
        await phone.WaitForText("Ana Tavares");
        await phone.WaitUntilAsync(() => page.FindByName<Image>("QrImage").Source != null, what: "QR image");
        var image = await phone.RunAsync(() => page.FindByName<Image>("QrImage").Source as StreamImageSource);
        using var png = await image!.Stream(CancellationToken.None);
        Assert.Equal("ana@miterex.test:1000000101", new QrCodeService().ReadQr(png));

        // Without a stored account list the code carries no number, and the tab still shows it.
        phone.SecureStorage.Remove("numero_conta_miterex");
        await phone.GoToAsync("//MainPage");
        await phone.GoToAsync("//QrCodePage");
        // Comparing with the earlier image waits for the rebuilt QR and not the old one.
        await phone.WaitUntilAsync(() => page.FindByName<Image>("QrImage").Source != image, what: "new QR image");
        var bare = await phone.RunAsync(() => page.FindByName<Image>("QrImage").Source as StreamImageSource);
        using var barePng = await bare!.Stream(CancellationToken.None);
        // With no number the text keeps the colon and stops there.
        Assert.Equal("ana@miterex.test:", new QrCodeService().ReadQr(barePng));
        Assert.Empty(phone.Errors);
    }
}
