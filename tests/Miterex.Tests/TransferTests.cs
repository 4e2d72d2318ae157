/*
 * Moves money between two seeded accounts through the transfer pages and checks both balances
 * through Api.Balance, apart from what the app displays. FromTransferSheet signs in, selects
 * account 1, and presses a Transferência option once the panel is visible. AssertMoved reads both
 * balances, runs the sending steps, and requires the sender to go down and the receiver to go up
 * by the same amount. Other tests open the pages directly by route with query parameters and check
 * their validation messages.
 */
using Miterex.Views;
using MiterexHost;

namespace Miterex.Tests;

/// <summary>Ana sends money to Maria: by e-mail and by QR through Home's Transferência sheet, and
/// through the send-money pages opened by their routes.</summary>
public class TransferTests
{
    const string Ana = "ana@miterex.test", AnaPw = "Ana#12345", Maria = "maria@miterex.test", MariaPw = "Maria#12345";

    /// <summary>Ana signed in, her Corrente account chosen, a button of the Transferência sheet pressed.</summary>
    static async Task<Phone> FromTransferSheet(string button)
    {
        var phone = await Drive.SignedIn(Ana, AnaPw);
        await phone.UseAccount(1);
        var home = (MainPage)phone.CurrentPage!;
        // Transferência is pressed only once the GridContaCorrente panel is visible.
        await phone.WaitUntilAsync(() => home.FindByName<View>("GridContaCorrente").IsVisible, what: "transfer panel");
        await phone.Press("Transferência");
        await phone.Press(button);
        return phone;
    }

    static async Task AssertMoved(decimal montante, Func<Task> send)
    {
        // For example, sender 100 and receiver 50 with 12.5 sent must end at 87.5 and 62.5.
        decimal ana = await Api.Balance(Ana, AnaPw), maria = await Api.Balance(Maria, MariaPw);
        await send();
        Assert.Equal(ana - montante, await Api.Balance(Ana, AnaPw));
        Assert.Equal(maria + montante, await Api.Balance(Maria, MariaPw));
    }

    [Fact]
    public async Task TransferByEmailChecksTheAddressAndSends()
    {
        using var phone = await FromTransferSheet("Usar endereço de e-mail");
        var page = await phone.WaitForPageAsync<TransferirWithEmailAddress>();
        var helper = page.FindByName<Syncfusion.Maui.Toolkit.TextInputLayout.SfTextInputLayout>("EmailInputLayout");
        await phone.Type("Endereço de e-mail", "ninguem@miterex.test");
        // Leaving the field triggers the address check. The helper text is polled for the
        // unknown-address message, then for the found message.
        await phone.Leave("Endereço de e-mail");
        await phone.WaitUntilAsync(() => helper.HelperText == "Este endereço de e-mail não tem uma conta Miterex.");
        await phone.Type("Endereço de e-mail", Maria);
        await phone.Leave("Endereço de e-mail");
        await phone.WaitUntilAsync(() => helper.HelperText == "Endereço de email existe.");

        await AssertMoved(12.5m, async () =>
        {
            // 12,5 typed with a comma becomes 12.5m and shows as 12,50 ECV.
            await phone.Type("Montante", "12,5");
            await phone.Type("Descrição", "almoço");
            await phone.Press("Continuar");
            await phone.WaitForPageAsync<SuccessPage>();
        });
        Assert.Contains("12,50 ECV", await phone.Read());
        await phone.Press("Terminar");
        await phone.WaitForPageAsync<MainPage>();
        Assert.Empty(phone.Errors);
    }

    [Fact]
    public async Task TransferByEmailWithoutAddressOrOverTheBalanceShowsTheMessage()
    {
        using var phone = await FromTransferSheet("Usar endereço de e-mail");
        await phone.WaitForPageAsync<TransferirWithEmailAddress>();
        await phone.Type("Montante", "10");
        await phone.Press("Continuar");
        // With no address the message shows at once; with an address but an amount above the
        // balance, the refusal is awaited and the page stays.
        Assert.Contains("Por favor, preencha todos os campos.", await phone.Read());

        await phone.Type("Endereço de e-mail", Maria);
        await phone.Type("Montante", "99999999");
        await phone.Press("Continuar");
        await phone.WaitForText("Saldo insuficiente.");
        Assert.IsType<TransferirWithEmailAddress>(phone.CurrentPage);
    }

    [Fact]
    public async Task TransferByQrShowsTheReceiverAndSends()
    {
        using var phone = await FromTransferSheet("Leitura de código QR");
        // The camera reads Maria's QrCodePage.
        await phone.Scan($"{Maria}:1000000102");
        await phone.WaitForPageAsync<TransferirWithQrCodePage>();
        await phone.WaitForText("Maria Lopes");

        await AssertMoved(7m, async () =>
        {
            await phone.Type("Montante", "7");
            await phone.Press("Transferir");
            await phone.WaitForPageAsync<SuccessPage>();
        });
        Assert.Contains("7,00 ECV", await phone.Read());
    }

    [Fact]
    public async Task TransferByQrWithZeroAmountShowsTheMessage()
    {
        using var phone = await Drive.SignedIn(Ana, AnaPw);
        // The route passes the scanned text as the code parameter, bypassing the camera.
        await phone.GoToAsync($"TransferirWithQrCodePage?code={Maria}:1000000102");
        await phone.WaitForText("Maria Lopes");
        await phone.Type("Montante", "0");
        await phone.Press("Transferir");
        Assert.Contains("O montante deve ser superior a zero.", await phone.Read());
        Assert.IsType<TransferirWithQrCodePage>(phone.CurrentPage);
    }

    [Fact]
    public async Task SendMoneyFromTheQrCodeRouteSends()
    {
        using var phone = await Drive.SignedIn(Ana, AnaPw);
        await AssertMoved(3m, async () =>
        {
            // The code and tipo=1 go in the route, and the page opened must be EnviarDetalhePage.
            await phone.GoToAsync($"EnviarDetalhePage?code={Maria}:1000000102&tipo=1");
            await phone.WaitForPageAsync<EnviarDetalhePage>();
            await phone.Type("Montante", "3");
            await phone.Type("Descrição", "pão");
            await phone.Press("Enviar");
            await phone.WaitForPageAsync<SuccessPage>();
        });
        Assert.Contains("3,00 ECV", await phone.Read());
    }

    [Fact]
    public async Task SendMoneyWithoutEmailShowsTheMessage()
    {
        using var phone = await Drive.SignedIn(Ana, AnaPw);
        await phone.GoToAsync("EnviarDinheiroPage");
        await phone.WaitForPageAsync<EnviarDinheiroPage>();
        await phone.Type("Montante", "3");
        await phone.Press("Enviar");
        // The message is read right after the press, with no address typed.
        Assert.Contains("Por favor, preencha todos os campos.", await phone.Read());
    }
}
