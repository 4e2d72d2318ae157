using Microsoft.Maui;
using Miterex.Views;
using MiterexHost;

namespace Miterex.Tests;

/// <summary>
/// Drives the shown page as a user does: finds an entry by its placeholder or hint, or a button or
/// link by its text, types into it or presses it. A shown bottom sheet is searched first.
/// </summary>
public static class Drive
{
    public static Task Type(this Phone phone, string field, string text) =>
        phone.RunAsync(() => { Find<Entry>(phone, e => e.Placeholder == field || (e.Parent as Syncfusion.Maui.Toolkit.TextInputLayout.SfTextInputLayout)?.Hint == field, field).Text = text; });

    /// <summary>Presses a button, or taps a label, with that text.</summary>
    public static Task Press(this Phone phone, string text) => phone.RunAsync(() =>
    {
        var view = Find<View>(phone, v => v is Button b ? b.Text == text : v is Label l && l.Text == text && l.GestureRecognizers.Count > 0, text);
        if (view is Button button)
            button.SendClicked();
        else
            foreach (var tap in view.GestureRecognizers.OfType<TapGestureRecognizer>())
                tap.Command?.Execute(tap.CommandParameter);
    });

    /// <summary>The text of every label shown, to read what the page says.</summary>
    public static Task<string> Read(this Phone phone) => phone.RunAsync(() =>
        string.Join("\n", Descendants(Root(phone)).OfType<Label>().Where(l => l.IsVisible).Select(l => l.Text)));

    public static T Find<T>(Phone phone, Func<T, bool> match, string what) where T : Element =>
        Descendants(Root(phone)).OfType<T>().FirstOrDefault(match)
        ?? throw new InvalidOperationException($"No {typeof(T).Name} '{what}' on {phone.CurrentPage?.GetType().Name}");

    private static Element Root(Phone phone) =>
        (Element?)phone.Window.Page?.Navigation.ModalStack.LastOrDefault() ?? phone.CurrentPage!;

    private static IEnumerable<Element> Descendants(Element root) =>
        new[] { root }.Concat(((IVisualTreeElement)root).GetVisualChildren().OfType<Element>().SelectMany(Descendants));

    /// <summary>Signs in through LoginPage and the login code, as a user does, and lands on MainPage.</summary>
    public static async Task<Phone> SignedIn(string email, string password)
    {
        var phone = Api.NewPhone();
        await phone.WaitForPageAsync<LoginPage>();
        await phone.Type("Endereço de e-mail", email);
        await phone.Type("A sua palavra-passe", password);
        await phone.Press("Entrar");
        await phone.TypeCode(email);
        await phone.WaitForPageAsync<MainPage>();
        return phone;
    }

    /// <summary>Fills the six boxes of ConfirmarLoginPage with the mailed login code.</summary>
    public static async Task TypeCode(this Phone phone, string email, string? code = null)
    {
        var page = await phone.WaitForPageAsync<ConfirmarLoginPage>();
        code ??= Api.LastCode(email);
        for (int i = 0; i < 6; i++)
            await phone.RunAsync(() => page.FindByName<Entry>($"Box{i + 1}").Text = code[i].ToString());
    }

    /// <summary>From LoginPage, fills RegisterPage for a new user and presses Registar.</summary>
    public static async Task Register(this Phone phone, string email, string password)
    {
        await phone.Press("Ainda não tem uma conta Miterex? Registe-se!");
        await phone.WaitForPageAsync<RegisterPage>();
        await phone.Type("O seu nome", "Teste");
        await phone.Type("Telefone", "9912345");
        await phone.Type("Endereço de e-mail", email);
        await phone.Type("A sua palavra-passe", password);
        await phone.Press("Registar");
    }

    /// <summary>Moves the focus into and out of an entry, as a user leaving the field (its Unfocused runs).</summary>
    public static Task Leave(this Phone phone, string placeholder) => phone.RunAsync(() =>
    {
        IView entry = Find<Entry>(phone, e => e.Placeholder == placeholder, placeholder);
        entry.IsFocused = true;
        entry.IsFocused = false;
    });

    /// <summary>Opens the Perfil tab and picks the account of that type, as a tap on it does; back on MainPage.</summary>
    public static async Task UseAccount(this Phone phone, int tipo)
    {
        await phone.GoToAsync("//PerfilPage");
        var vm = (Miterex.ViewModels.PerfilViewModel)(await phone.WaitForPageAsync<PerfilPage>()).BindingContext;
        await phone.WaitUntilAsync(() => vm.Contas.Any(c => c.Tipo == tipo), what: $"account type {tipo}");
        await phone.RunAsync(() => vm.ContaSelecionadaCommand.ExecuteAsync(vm.Contas.First(c => c.Tipo == tipo)));
        await phone.WaitForPageAsync<MainPage>();
    }

    /// <summary>Taps the list item that shows that text (the view with a tap gesture around its
    /// label). A CollectionView's items are drawn from its template, as the platform draws them.</summary>
    public static Task Tap(this Phone phone, string text) => phone.RunAsync(() =>
    {
        Element? view = new[] { Root(phone) }.Concat(Drawn(phone)).SelectMany(Descendants).OfType<Label>().FirstOrDefault(l => l.Text == text)
            ?? throw new InvalidOperationException($"No item '{text}' on {phone.CurrentPage?.GetType().Name}");
        while (view is not (null or View { GestureRecognizers.Count: > 0 }))
            view = view.Parent;
        foreach (var tap in (view as View)?.GestureRecognizers.OfType<TapGestureRecognizer>() ?? [])
            tap.Command?.Execute(tap.CommandParameter);
    });

    /// <summary>Each list row as drawn from its template: the texts of its labels, spans joined, split by " / ".</summary>
    public static Task<List<string>> Rows(this Phone phone) => phone.RunAsync(() => Drawn(phone)
        .Select(row => string.Join(" / ", Descendants(row).OfType<Label>().Select(l => l.Text ?? l.FormattedText?.ToString()))).ToList());

    private static IEnumerable<Element> Drawn(Phone phone) =>
        Descendants(Root(phone)).OfType<CollectionView>().SelectMany(list => list.ItemsSource?.Cast<object>()
            .Select(item => { var v = (View)list.ItemTemplate.CreateContent(); v.BindingContext = item; return (Element)v; }) ?? []);

    /// <summary>The active account's balance, as the app's account service reads it.</summary>
    public static async Task<decimal> ReadBalance(this Phone phone) =>
        decimal.Parse((await phone.RunAsync(() => phone.Services.GetRequiredService<Miterex.Services.IConta>().GetContaInfoAsync())).Balance.Replace(" ECV", ""),
            new System.Globalization.CultureInfo("pt-CV"));

    /// <summary>Waits until the shown labels, read as Read() reads them, hold that text.</summary>
    public static Task WaitForText(this Phone phone, string text) => phone.WaitUntilAsync(() =>
        string.Join("\n", Descendants(Root(phone)).OfType<Label>().Where(l => l.IsVisible).Select(l => l.Text)).Contains(text), what: $"text '{text}'");

    /// <summary>Hands the camera of the shown ReadQrCode the text it reads.</summary>
    public static async Task Scan(this Phone phone, string text)
    {
        var reader = await phone.WaitForPageAsync<ReadQrCode>();
        await phone.RunAsync(() => reader.FindByName<ZXing.Net.Maui.Controls.CameraBarcodeReaderView>("BarcodeReaderView").Read(text));
    }
}
