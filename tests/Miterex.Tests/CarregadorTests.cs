using System.Globalization;
using Miterex.Services;
using Miterex.ViewModels;
using Miterex.Views;
using MiterexHost;

namespace Miterex.Tests;

/// <summary>
/// A carregador tops up a client (by e-mail or QR) and pays one out
/// (Levantamento); a master loads his carregadores. Balances are checked on both sides.
/// </summary>
public class CarregadorTests
{
    /// <summary>
    /// The text the scanner is handed: Ana's e-mail and account number joined by a colon, the same
    /// form FundoQrTests reads back from the QR tab.
    /// </summary>
    const string AnaQr = "ana@miterex.test:1000000101";

    /// <summary>Signs in, taps the account of that type on PerfilPage and waits for its panel on MainPage.</summary>
    static async Task<Phone> WithAccount(string email, string password, int tipo, string panel)
    {
        var phone = await Drive.SignedIn(email, password);
        await phone.UseAccount(tipo);
        // UseAccount only brings MainPage back; the wait on the panel's IsVisible makes sure the
        // home has switched to the chosen account before the test presses anything.
        await phone.WaitUntilAsync(() => phone.CurrentPage is MainPage p && ((VisualElement)p.FindByName(panel)).IsVisible, what: panel);
        return phone;
    }

    /// <summary>
    /// Turns the app's money text into a decimal, e.g. "12,50 ECV" → "12,50" → 12.50, with the
    /// comma read as the pt-CV decimal mark.
    /// </summary>
    static decimal Ecv(string text) => decimal.Parse(text.Replace(" ECV", ""), NumberStyles.Number, new CultureInfo("pt-CV"));
    /// <summary>Ana's balance, read through the API as ReembolsoPage reads it.</summary>
    static async Task<decimal> Ana(Phone phone) => Ecv((await phone.Services.GetRequiredService<IReembolso>().VerificarExistenciaUtilizadorAsync(AnaQr)).Montante);

    /// <summary>
    /// The bottom sheet is pushed as a modal, and Drive searches the newest modal first, so the
    /// next Press reaches the sheet's buttons.
    /// </summary>
    static Task SheetShown(Phone phone) => phone.WaitUntilAsync(() => phone.Window.Navigation.ModalStack.Count > 0, what: "bottom sheet");

    /// <summary>Carlos presses Carregar on the shown page and waits for the new AppShell (success).</summary>
    static async Task CarregarAndWaitForHome(Phone phone)
    {
        // The shell is captured before the press because success swaps in a new AppShell; waiting
        // only for MainPage could match the old shell.
        var shell = phone.Shell;
        await phone.Press("Carregar");
        await phone.WaitUntilAsync(() => phone.Shell != shell && phone.CurrentPage is MainPage, what: "new AppShell");
    }

    [Fact]
    public async Task CarregamentoByEmailMovesTheAmountToTheClient()
    {
        // Account type 3 is the one whose home shows GridCarregador.
        using var phone = await WithAccount("carlos@miterex.test", "Carlos#12345", 3, "GridCarregador");
        // Both balances are taken first because other tests in the run also move money to and from
        // Ana and Carlos.
        decimal ana = await Ana(phone), carlos = await phone.ReadBalance();
        await phone.Press("Carregamento");
        await SheetShown(phone);
        await phone.Press("Carregar com endereço de e-mail");
        await phone.WaitForPageAsync<CarregarWithEmailAddress>();
        await phone.Type("Endereço de e-mail", "ana@miterex.test");
        // "12,5" is typed with a comma, as a user in this culture types it, and must arrive as
        // 12.5.
        await phone.Type("Montante", "12,5");
        await phone.Type("Código de segurança", "4321");
        await CarregarAndWaitForHome(phone);
        // A carregamento goes from the carregador to the client: Ana gains exactly what Carlos
        // loses.
        Assert.Equal(ana + 12.5m, await Ana(phone));
        Assert.Equal(carlos - 12.5m, await phone.ReadBalance());
    }

    [Fact]
    public async Task CarregamentoByQrShowsTheClientAndMovesTheAmount()
    {
        using var phone = await WithAccount("carlos@miterex.test", "Carlos#12345", 3, "GridCarregador");
        decimal ana = await Ana(phone), carlos = await phone.ReadBalance();
        await phone.Press("Carregamento");
        await SheetShown(phone);
        await phone.Press("Carregar com código QR");
        await phone.Scan(AnaQr);
        await phone.WaitForPageAsync<CarregarWithQrCode>();
        // The page has looked the scanned code up and shows the client's name before any amount is
        // entered.
        await phone.WaitForText("Ana Tavares");
        await phone.Type("Montante", "30");
        await phone.Type("Código de segurança", "4321");
        await CarregarAndWaitForHome(phone);
        Assert.Equal(ana + 30, await Ana(phone));
        Assert.Equal(carlos - 30, await phone.ReadBalance());
    }

    [Fact]
    public async Task CarregamentoRefusesZeroAmountEmptyCodeAndWrongCode()
    {
        using var phone = await WithAccount("carlos@miterex.test", "Carlos#12345", 3, "GridCarregador");
        decimal ana = await Ana(phone);
        await phone.Press("Carregamento");
        await SheetShown(phone);
        await phone.Press("Carregar com código QR");
        await phone.Scan(AnaQr);
        await phone.WaitForPageAsync<CarregarWithQrCode>();
        await phone.WaitForText("Ana Tavares");
        await phone.Type("Montante", "0");
        await phone.Type("Código de segurança", "4321");
        await phone.Press("Carregar");
        await phone.WaitForText("O montante deve ser superior a zero.");
        // The amount is set back to a valid 30 so that only the code is at fault in the next two
        // presses.
        await phone.Type("Montante", "30");
        await phone.Type("Código de segurança", "");
        await phone.Press("Carregar");
        await phone.WaitForText("Código de segurança é obrigatório.");
        await phone.Type("Código de segurança", "9999");
        await phone.Press("Carregar");
        await phone.WaitForText("Código de segurança inválido.");
        // None of the refused attempts may move money.
        Assert.Equal(ana, await Ana(phone));
    }

    [Fact]
    public async Task LevantamentoShowsTheClientAndMovesTheAmountToTheCarregador()
    {
        using var phone = await WithAccount("carlos@miterex.test", "Carlos#12345", 3, "GridCarregador");
        decimal ana = await Ana(phone), carlos = await phone.ReadBalance();
        await phone.Press("Levantamento");
        await phone.Scan(AnaQr);
        await phone.WaitForPageAsync<ReembolsoPage>();
        await phone.WaitForText("Ana Tavares");
        // The client's balance is shown as the lookup service formats it, so the expected text
        // comes from that service.
        await phone.WaitForText((await phone.Services.GetRequiredService<IReembolso>().VerificarExistenciaUtilizadorAsync(AnaQr)).Montante);
        await phone.Type("Montante", "20,5");
        await phone.Press("Levantar");
        await phone.WaitForPageAsync<SuccessPage>();
        // The success page shows the amount with two decimals: 20.5 becomes "20,50 ECV".
        await phone.WaitForText("20,50 ECV");
        // A levantamento runs the other way from a carregamento: Ana loses the amount and Carlos
        // gains it.
        Assert.Equal(ana - 20.5m, await Ana(phone));
        Assert.Equal(carlos + 20.5m, await phone.ReadBalance());
    }

    [Fact]
    public async Task LevantamentoRefusesZeroAmount()
    {
        using var phone = await WithAccount("carlos@miterex.test", "Carlos#12345", 3, "GridCarregador");
        await phone.Press("Levantamento");
        await phone.Scan(AnaQr);
        await phone.WaitForPageAsync<ReembolsoPage>();
        await phone.WaitForText("Ana Tavares");
        await phone.Type("Montante", "0");
        await phone.Press("Levantar");
        await phone.WaitForText("O montante deve ser superior a zero.");
        // A refused amount keeps the user on the payout page.
        Assert.IsType<ReembolsoPage>(phone.CurrentPage);
    }

    /// <summary>Master: Carregadores → CarregadorPage lists them; a tap on Carlos opens CarregadorBottomSheet.</summary>
    static async Task<(Phone, CarregadorViewModel)> CarlosSheet()
    {
        // Type 4 is the master account, whose home shows ButtonCarregamentoCarregadores.
        var phone = await WithAccount("master@miterex.test", "Master#12345", 4, "ButtonCarregamentoCarregadores");
        await phone.Press("Carregadores");
        var page = await phone.WaitForPageAsync<CarregadorPage>();
        var vm = (CarregadorViewModel)page.BindingContext;
        // Waiting for both names means the list has loaded, and not just a first item, before the
        // tap.
        await phone.WaitUntilAsync(() => vm.Carregadores.Any(c => c.Nome == "Carlos Semedo") && vm.Carregadores.Any(c => c.Nome == "Joana Fortes"));
        await phone.Tap("Carlos Semedo");
        await SheetShown(phone);
        await phone.WaitForText("Carlos Semedo");
        // The caller receives the phone undisposed and must dispose it itself.
        return (phone, vm);
    }

    [Fact]
    public async Task MasterLoadsACarregadorFromTheList()
    {
        var (phone, vm) = await CarlosSheet();
        // The phone comes from the tuple and not from a using declaration, so it is disposed here.
        using var _ = phone;
        // Carlos's starting balance is read from the list the page already holds.
        decimal master = await phone.ReadBalance(), carlos = Ecv(vm.Carregadores.First(c => c.Nome == "Carlos Semedo").Montante);
        await phone.Type("Montante", "100,5");
        await phone.Press("Carregar");
        // On success the sheet closes, so the modal stack empties.
        await phone.WaitUntilAsync(() => phone.Window.Navigation.ModalStack.Count == 0, what: "sheet closed");
        Assert.Equal("Carregamento: Conta do carregador carregada com sucesso.", phone.LastAlert);
        Assert.Equal(master - 100.5m, await phone.ReadBalance());
        // The list is fetched again from the service, because the view model's copy is from before
        // the load.
        var lista = await phone.Services.GetRequiredService<ICarregador>().GetCarregadoresAsync();
        Assert.Equal(carlos + 100.5m, Ecv(lista.First(c => c.Nome == "Carlos Semedo").Montante));
        Assert.Empty(phone.Errors);
    }

    [Fact]
    public async Task MasterLoadWithEmptyOrUnreadableAmountAlertsAndKeepsTheSheet()
    {
        var (phone, _) = await CarlosSheet();
        using var __ = phone;
        await phone.Press("Carregar");
        // With Montante never filled, the press gives the empty-value alert.
        await phone.WaitUntilAsync(() => phone.LastAlert == "Erro: Por favor, insira um valor para carregar.");
        await phone.Type("Montante", "abc");
        await phone.Press("Carregar");
        // Text that does not parse gives a separate alert, and the sheet stays open on Carlos.
        await phone.WaitUntilAsync(() => phone.LastAlert == "Erro: Por favor, insira um valor válido.");
        await phone.WaitForText("Carlos Semedo");
    }
}
