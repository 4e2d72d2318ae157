/*
 * Drives the Perfil tab and the Menu's help through a signed-in Phone. The tests check the account
 * list, the active account written to secure storage, saved profile info and photo uploads.
 * OnPerfil waits until the signed-in e-mail shows, and OnEditarInfo waits until the name entry is
 * filled, so tests act on loaded data. MudarFoto sets the static Phone.PickFile for one press and
 * awaits the command's task. FotoOnServer asks the server for the stored photo name, so each photo
 * change is checked both in storage and on the server.
 */
using Miterex.Helpers;
using Miterex.Shared.Dtos;
using Miterex.ViewModels;
using Miterex.Views;
using Miterex.Views.Help;
using MiterexHost;

namespace Miterex.Tests;

/// <summary>The Perfil tab (accounts, editing the info, the photo) and the Menu's help.</summary>
public class ProfileTests
{
    private static async Task<Phone> OnPerfil(string email, string password)
    {
        var phone = await Drive.SignedIn(email, password);
        await phone.GoToAsync("//PerfilPage");
        await phone.WaitForPageAsync<PerfilPage>();
        await phone.WaitForText(email);
        return phone;
    }

    [Fact]
    public async Task ChosenAccountIsActiveAndShownOnHome()
    {
        using var phone = await OnPerfil("master@miterex.test", "Master#12345");
        Assert.Contains("Miterex Master\nmaster@miterex.test", await phone.Read());
        var contas = phone.CurrentPage!.FindByName<CollectionView>("ContasView");
        // Names are joined with |, so order matters: the two accounts must read
        // Corrente|CarregadorMaster. The list is polled because it fills after the page appears.
        await phone.WaitUntilAsync(() => string.Join("|", contas.ItemsSource.Cast<ContaNameDto>().Select(c => c.Nome)) == "Corrente|CarregadorMaster", what: "accounts");

        // Tapping an account returns to MainPage, which shows the account's name in parentheses.
        await phone.Tap("CarregadorMaster");
        var home = await phone.WaitForPageAsync<MainPage>();
        await phone.WaitForText("(CarregadorMaster)");
        // The chosen account is kept under conta_activa, and the test expects the value 4 for this
        // account.
        Assert.Equal("4", await phone.SecureStorage.GetAsync("conta_activa"));
        // The balance on Home must match the Balance that IConta.GetContaInfoAsync returns.
        await phone.WaitForText((await phone.RunAsync(() => phone.Services.GetRequiredService<Miterex.Services.IConta>().GetContaInfoAsync())).Balance);
        Assert.True(await phone.RunAsync(() => home.FindByName<Button>("ButtonCarregamentoCarregadores").IsVisible));
    }

    private static async Task<EditarInfoPage> OnEditarInfo(Phone phone)
    {
        await phone.Press("Editar informações");
        var page = await phone.WaitForPageAsync<EditarInfoPage>();
        // The stored info fills the entries after the page appears, so this polls until NomeInput
        // has text.
        await phone.WaitUntilAsync(() => page.FindByName<Entry>("NomeInput").Text?.Length > 0, what: "stored info");
        return page;
    }

    [Fact]
    public async Task EditedInfoIsSavedAndShownAgain()
    {
        // A new random street on every run keeps the later check from passing on a value saved by
        // an earlier run.
        string rua = $"Rua {Guid.NewGuid():N}";
        using (var phone = await OnPerfil("maria@miterex.test", "Maria#12345"))
        {
            var page = await OnEditarInfo(phone);
            Assert.Equal("Maria Lopes", await phone.RunAsync(() => page.FindByName<Entry>("NomeInput").Text));
            await phone.Type("Endereço", rua);
            await phone.Type("Cidade", "Assomada");
            await phone.Type("Código postal", "7200");
            // Sets the concelho by assigning the picker's SelectedItem; First throws if no item
            // named Santa Catarina is loaded.
            await phone.RunAsync(() => { var picker = page.FindByName<Picker>("ConcelhoPicker"); picker.SelectedItem = picker.ItemsSource.Cast<ConcelhoItem>().First(c => c.Name == "Santa Catarina"); });
            await phone.Press("Guardar");
            await phone.WaitForPageAsync<PerfilPage>();
            Assert.Equal("Miterex: Informação guardada com sucesso.", phone.LastAlert);
        }
        // Opened again on a phone started afresh, so the values come from the server.
        using var again = await OnPerfil("maria@miterex.test", "Maria#12345");
        var shown = await OnEditarInfo(again);
        // Polls until the address matches, then compares city, postal code and concelho as one
        // |-joined string.
        await again.WaitUntilAsync(() => shown.FindByName<Entry>("EnderecoInput").Text == rua, what: "saved address");
        Assert.Equal("Assomada|7200|Santa Catarina", await again.RunAsync(() => $"{shown.FindByName<Entry>("CidadeInput").Text}|"
            + $"{shown.FindByName<Entry>("CodePostalInput").Text}|{(shown.FindByName<Picker>("ConcelhoPicker").SelectedItem as ConcelhoItem)?.Name}"));
    }

    [Fact]
    public async Task EditInfoWithoutConcelhoShowsMessage()
    {
        using var phone = await OnPerfil("joana@miterex.test", "Joana#12345");
        var page = await OnEditarInfo(phone);
        // Guardar with no concelho chosen shows the message on the page, raises no alert and
        // leaves the page open.
        await phone.Press("Guardar");
        Assert.Contains("Por favor, preencha todos os campos.", await phone.Read());
        Assert.Empty(phone.Alerts);
        Assert.IsType<EditarInfoPage>(phone.CurrentPage);
    }

    /// <summary>Presses "Mudar foto" with the picker's file and waits until the command ends.</summary>
    private static async Task MudarFoto(Phone phone, string? file)
    {
        Phone.PickFile = file;
        try
        {
            await phone.Press("Mudar foto");
            // ExecutionTask can be null; falling back to a completed task lets the wait end in
            // that case.
            await phone.RunAsync(() => ((PerfilViewModel)phone.CurrentPage!.BindingContext).MudarFotoCommand.ExecutionTask ?? Task.CompletedTask);
        }
        finally { Phone.PickFile = null; }
    }

    /// <summary>The photo name the server gives for Carlos (as a QR reader of his code sees him).</summary>
    private static async Task<string?> FotoOnServer(Phone phone) =>
        (await phone.RunAsync(() => phone.Services.GetRequiredService<Miterex.Services.IReembolso>().VerificarExistenciaUtilizadorAsync("carlos@miterex.test:1000000301"))).Foto;

    [Fact]
    public async Task PickedPhotoIsUploadedAndStored()
    {
        using var phone = await OnPerfil("carlos@miterex.test", "Carlos#12345");
        // A generated QR image file serves as a valid picture to upload.
        string image = await phone.RunAsync(() => Utilitario.GenerateQrFileAsync("foto"));
        await MudarFoto(phone, image);

        string? stored = await phone.SecureStorage.GetAsync("user_photo");
        // The stored name must be lowercase hex digits plus .png, for example a3f0.png, and must
        // equal the name the server gives.
        Assert.Matches(@"^[0-9a-f]+\.png$", stored);
        Assert.Equal(stored, await FotoOnServer(phone));
        Assert.Empty(phone.Errors);
    }

    [Fact]
    public async Task CancelledOrRefusedPhotoChangesNothing()
    {
        using var phone = await OnPerfil("carlos@miterex.test", "Carlos#12345");
        string? before = await phone.SecureStorage.GetAsync("user_photo");
        // A null pick, as when the picker is cancelled, must leave both the stored and the server
        // photo unchanged.
        await MudarFoto(phone, null);
        Assert.Equal(before, await phone.SecureStorage.GetAsync("user_photo"));
        Assert.Equal(before, await FotoOnServer(phone));

        // The upload server refuses a file that is no image, with its message as the body.
        string text = Path.Combine(phone.HostDir, "nota.txt");
        File.WriteAllText(text, "não é uma imagem");
        await MudarFoto(phone, text);
        Assert.Equal(before, await phone.SecureStorage.GetAsync("user_photo"));
        Assert.Equal(before, await FotoOnServer(phone));
        Assert.Empty(phone.Errors);
    }

    [Fact]
    public async Task HelpOpensFromMenu()
    {
        using var phone = await Drive.SignedIn("ana@miterex.test", "Ana#12345");
        await phone.GoToAsync("//MenuPage");
        await phone.WaitForPageAsync<MenuPage>();
        await phone.Press("Ajuda");
        await phone.WaitForPageAsync<HelpPage>();
        // The help page is recognised by its Centro de Ajuda heading.
        Assert.Contains("Centro de Ajuda", await phone.Read());
    }
}
