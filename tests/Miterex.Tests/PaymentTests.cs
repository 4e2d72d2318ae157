/*
 * Drives the app end to end through a Phone host to pay bills, top up phones, and create and pay
 * payment links. Each test checks the pages reached, the text on screen, balances and the output
 * lines the phone records. OnMenu and OnPaymentPage sign in and navigate. LinkMade builds on
 * OnPaymentPage to leave a new link on screen, and SharedQr presses the share button and takes the
 * image path from the output. Link tests pass data between two signed-in phones only through the
 * shared QR file or its decoded text. For the gallery, the static Phone.PickFile supplies the file
 * and is cleared in a finally block.
 */
using Miterex.Helpers;
using Miterex.Views;
using MiterexHost;

namespace Miterex.Tests;

/// <summary>Bills, mobile top-ups, payment links and paying a link, driven from the Menu tab.</summary>
public class PaymentTests
{
    /// <summary>
    /// Waits for MenuPage after the absolute //MenuPage route before pressing, so the press lands
    /// on the menu and not on the previous page. The caller owns the returned phone and disposes it
    /// with using.
    /// </summary>
    private static async Task<Phone> OnMenu(string menuButton, string email, string password)
    {
        var phone = await Drive.SignedIn(email, password);
        await phone.GoToAsync("//MenuPage");
        await phone.WaitForPageAsync<MenuPage>();
        await phone.Press(menuButton);
        return phone;
    }

    /// <summary>
    /// Waits for the merchant's name before tapping it, because the tap needs the merchant list
    /// loaded. Validar is left to the caller so each test can check the validation outcome itself.
    /// </summary>
    private static async Task OnFatura(Phone phone, string entidade, string referencia, string montante)
    {
        await phone.WaitForPageAsync<FaturaPage>();
        await phone.WaitForText(entidade);
        await phone.Tap(entidade);
        await phone.Type("Referência", referencia);
        await phone.Type("Montante", montante);
    }

    [Fact]
    public async Task BillIsValidatedAndPaid()
    {
        using var phone = await OnMenu("Pagar Fatura", "ana@miterex.test", "Ana#12345");
        await OnFatura(phone, "Electra", "EL20250101", "3450");
        await phone.Press("Validar");
        await phone.WaitForPageAsync<DetalheFaturaPage>();
        Assert.Contains("Electra", await phone.Read());
        // The balance is read on the detail page before Pagar, so the difference afterwards is
        // exactly the bill amount.
        decimal before = await phone.ReadBalance();

        await phone.Press("Pagar");
        await phone.WaitForPageAsync<SucessoPaymentFaturaPage>();
        Assert.Contains("Fatura paga com sucesso.", await phone.Read());
        // For example, a balance of 10 000 before paying must read 6 550 after the 3450 bill.
        Assert.Equal(before - 3450m, await phone.ReadBalance());

        // Back on the form, Validar is pressed without typing anything, so the test expects the
        // paid reference to still be the one validated and the already-paid message to appear.
        await phone.Press("Voltar ao início");
        await phone.WaitForPageAsync<MainPage>();
        await phone.GoToAsync("//MenuPage");
        await phone.WaitForPageAsync<MenuPage>();
        await phone.Press("Pagar Fatura");
        await phone.WaitForPageAsync<FaturaPage>();
        await phone.Press("Validar");
        await phone.WaitForText("Esta fatura já foi paga.");
        // No error may have been collected by the phone during the whole run.
        Assert.Empty(phone.Errors);
    }

    [Fact]
    public async Task BillWithZeroAmountOrUnknownReferenceShowsWhy()
    {
        using var phone = await OnMenu("Pagar Fatura", "maria@miterex.test", "Maria#12345");
        // An amount of 0 is rejected on the page itself: the message is read at once without
        // waiting.
        await OnFatura(phone, "CV Telecom", "CVT555001", "0");
        await phone.Press("Validar");
        Assert.Contains("O montante deve ser superior a zero.", await phone.Read());

        // The merchant stays selected; a valid amount with a reference the server does not know
        // must keep the phone on FaturaPage.
        await phone.Type("Referência", "CVT999999");
        await phone.Type("Montante", "4500");
        await phone.Press("Validar");
        await phone.WaitForText("Fatura não encontrada.");
        Assert.IsType<FaturaPage>(phone.CurrentPage);
    }

    [Fact]
    public async Task BillQrCodeFillsAndValidatesDetailAfterMalformedCodesAreIgnored()
    {
        using var phone = await OnMenu("Pagar Fatura", "maria@miterex.test", "Maria#12345");
        await phone.WaitForPageAsync<FaturaPage>();
        await phone.WaitForText("Electra"); // the merchants are loaded, so the page is not busy
        await phone.Press("Ler código QR");
        // Each malformed code opens the detail page and is ignored; back, the scanner reads again.
        foreach (var code in new[] { "Entidade:2;Reference:AS7700123,Montante:1200", "Entidade:2;Reference:AS7700123;Montante:mil" })
        {
            // The first code separates fields with a comma and the second has a non-numeric
            // amount.
            await phone.Scan(code);
            await phone.WaitForPageAsync<DetalheFaturaPage>();
            // Waiting for idle lets the detail page finish loading before Errors is checked, so a
            // late failure is not missed.
            await phone.WaitForIdleAsync();
            Assert.Empty(phone.Errors);
            // Pops the detail page through phone.RunAsync, as the other direct UI accesses in
            // these tests are, returning to the scanner for the next code.
            await phone.RunAsync(() => phone.Shell!.Navigation.PopAsync());
        }
        // The well-formed code: fields separated by semicolons and a numeric amount.
        await phone.Scan("Entidade:2;Reference:AS7700123;Montante:1200");

        await phone.WaitForPageAsync<DetalheFaturaPage>();
        await phone.WaitForText("Águas de Santiago");
        string shown = await phone.Read();
        Assert.Contains("AS7700123", shown);
        Assert.Contains("200,00 ECV", shown); // "1 200,00" with the culture's group separator
        Assert.Empty(phone.Errors);
    }

    [Fact]
    public async Task MobileTopUpIsVerifiedAndPaid()
    {
        using var phone = await OnMenu("Carregar Móvel", "maria@miterex.test", "Maria#12345");
        await phone.WaitForPageAsync<CarregarMovelPage>();
        await phone.WaitForText("Unitel T+ Internet");
        await phone.Tap("Unitel T+ Internet");
        await phone.Type("Número de telefone", "9912345");
        // The amount is typed with a comma as the decimal separator. It must appear as 250,50 ECV
        // and come off the balance as 250.5m.
        await phone.Type("Montante", "250,5");
        await phone.Press("Continuar");
        await phone.WaitForPageAsync<CarregarMovelDetalhePage>();
        // The text is matched as one newline-joined block, so the order of operator, amount and
        // phone number on the page matters.
        Assert.Contains("Unitel T+ Internet\nMontante\n250,50 ECV\nNúmero Telefone\n9912345", await phone.Read());
        decimal before = await phone.ReadBalance();

        await phone.Press("Pagar");
        // The top-up ends on the same success page as a bill payment.
        await phone.WaitForPageAsync<SucessoPaymentFaturaPage>();
        Assert.Equal(before - 250.5m, await phone.ReadBalance());
    }

    [Fact]
    public async Task MobileTopUpOfZeroShowsMessage()
    {
        using var phone = await OnMenu("Carregar Móvel", "ana@miterex.test", "Ana#12345");
        await phone.WaitForPageAsync<CarregarMovelPage>();
        await phone.WaitForText("CVMóvel Saldo");
        await phone.Tap("CVMóvel Saldo");
        await phone.Type("Número de telefone", "9912345");
        await phone.Type("Montante", "0");
        await phone.Press("Continuar");
        // The message is read right after the press, with no wait, and the page must still be the
        // top-up form.
        Assert.Contains("O montante deve ser superior a zero.", await phone.Read());
        Assert.IsType<CarregarMovelPage>(phone.CurrentPage);
    }

    /// <summary>PaymentPage, reached as the app reaches it: FaturaPage's Voltar.</summary>
    private static async Task<Phone> OnPaymentPage(string email, string password)
    {
        var phone = await OnMenu("Pagar Fatura", email, password);
        await phone.WaitForPageAsync<FaturaPage>();
        await phone.Press("Voltar");
        // Waiting for PaymentPage lets callers type as soon as the phone is returned.
        await phone.WaitForPageAsync<PaymentPage>();
        return phone;
    }

    /// <summary>Ana asks Maria for 125,50 ECV; the phone is left on SucessoPaymentLinkPage.</summary>
    private static async Task<Phone> LinkMade()
    {
        var phone = await OnPaymentPage("ana@miterex.test", "Ana#12345");
        await phone.Type("Endereço de e-mail", "maria@miterex.test");
        // 125,5 later shows as 125,50 ECV and moves 125.5m between the two balances in the gallery
        // test.
        await phone.Type("Montante", "125,5");
        await phone.Type("Descrição", "Jantar de sábado");
        await phone.Press("Gerar link de pagamento");
        await phone.WaitForPageAsync<SucessoPaymentLinkPage>();
        // The helper returns only once the QR image has a file source, because SharedQr and the
        // decoding of the image both need that file.
        await phone.WaitUntilAsync(() => phone.CurrentPage!.FindByName<Image>("QrCodeImage").Source is FileImageSource, what: "QR image");
        return phone;
    }

    /// <summary>The QR image file that "Partilhar código QR" hands to the share sheet.</summary>
    private static async Task<string> SharedQr(Phone phone)
    {
        await phone.Press("Partilhar código QR");
        await phone.WaitUntilAsync(() => phone.Output.Any(l => l.StartsWith("SHARE: Partilhar Código QR: ")), what: "QR shared");
        // The text after the fixed prefix of the last matching line is the path of the shared
        // image file.
        return phone.Output.Last(l => l.StartsWith("SHARE: Partilhar Código QR: "))["SHARE: Partilhar Código QR: ".Length..];
    }

    [Fact]
    public async Task PaymentLinkIsMadeCopiedAndShared()
    {
        using var phone = await LinkMade();
        string link = await phone.RunAsync(() => phone.CurrentPage!.FindByName<Label>("LinkLabel").Text);
        Assert.StartsWith("https://wallet.example/pagamento?i=", link);
        Assert.Contains("125,50 ECV", await phone.Read());
        string image = await phone.RunAsync(() => ((FileImageSource)phone.CurrentPage!.FindByName<Image>("QrCodeImage").Source).File);
        // The id is the text between ?i= and &s=; for example, a link ending ?i=abc&s=xyz gives
        // abc. The decoded QR must begin with V0:, that id and ;V1:.
        string id = link.Split("?i=")[1].Split("&s=")[0];
        Assert.StartsWith($"V0:{id};V1:", new QrCodeService().ReadQr(File.OpenRead(image)));

        // Copy, link share, QR share and the messaging launch are all pressed before any output is
        // checked, then each is looked for in the collected lines.
        await phone.Press("Copiar link");
        await phone.Press("Partilhar link");
        string qr = await SharedQr(phone);
        await phone.Press("Enviar por WhatsApp");
        await phone.WaitUntilAsync(() => phone.Output.Any(l => l.StartsWith("LAUNCH: ")), what: "WhatsApp");
        Assert.Contains($"CLIPBOARD: {link}", phone.Output);
        Assert.Contains($"SHARE: Partilhar Link: {link}", phone.Output);
        Assert.True(File.Exists(qr));
        // The launched text holds the link escaped by Uri.EscapeDataString, so characters such as
        // : / ? & = appear percent-encoded.
        Assert.Contains($"LAUNCH: https://wa.me/?text={Uri.EscapeDataString(link)}", phone.Output);

        await phone.Press("Terminar");
        await phone.WaitForPageAsync<MainPage>();
    }

    [Fact]
    public async Task PaymentLinkFromGalleryIsPaidOnce()
    {
        string qr;
        decimal anaBefore;
        // The requester's phone is disposed before the payer signs in. Only the shared file path
        // and the requester's balance carry over.
        using (var ana = await LinkMade())
        {
            qr = await SharedQr(ana);
            anaBefore = await ana.ReadBalance();
        }
        using (var maria = await OnPaymentPage("maria@miterex.test", "Maria#12345"))
        {
            decimal before = await maria.ReadBalance();
            // The gallery picker returns this file; clearing it in finally keeps other pickers
            // from getting it.
            Phone.PickFile = qr;
            try
            {
                await maria.Press("Escolher imagem da galeria");
                await maria.WaitForPageAsync<PaymentDetailPage>();
            }
            finally { Phone.PickFile = null; }
            // The requester's name, the amount and the description must appear on consecutive
            // lines.
            await maria.WaitForText("Ana Tavares\n125,50 ECV\nJantar de sábado");

            await maria.Press("Pagar agora");
            await maria.WaitForText("Pagamento efectuado com sucesso.");
            // A second Pagar agora must be refused with the already-paid message, and the balance
            // must drop by 125.5 only once.
            await maria.Press("Pagar agora");
            await maria.WaitForText("Este pagamento já foi efectuado.");
            Assert.Equal(before - 125.5m, await maria.ReadBalance());
        }

        // A fresh sign-in reads the requester's balance anew, and it must have risen by exactly
        // 125.5.
        using var again = await Drive.SignedIn("ana@miterex.test", "Ana#12345");
        Assert.Equal(anaBefore + 125.5m, await again.ReadBalance());
    }

    [Fact]
    public async Task PaymentLinkReadByCameraShowsItsDetails()
    {
        string text;
        using (var ana = await LinkMade())
            text = new QrCodeService().ReadQr(File.OpenRead(await SharedQr(ana)));

        using var maria = await OnPaymentPage("maria@miterex.test", "Maria#12345");
        await maria.Press("Ler código QR");
        await maria.Scan(text);
        await maria.WaitForPageAsync<PaymentDetailPage>();
        await maria.WaitForText("Ana Tavares\n125,50 ECV\nJantar de sábado");
        Assert.Empty(maria.Errors);
    }
}
