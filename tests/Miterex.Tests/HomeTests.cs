using Miterex.ViewModels;
using Miterex.Views;
using Miterex.Views.Componentes;

namespace Miterex.Tests;

/// <summary>Home (MainPage) and TransactionsPage, signed in through the pages.</summary>
public class HomeTests
{
    [Fact]
    public async Task HomeShowsBalanceTransactionsEyeRefreshAndDetail()
    {
        // A fresh user starts with no balance and no movements, so the empty state can be checked.
        string email = await Api.NewUser();
        using var phone = await Drive.SignedIn(email, "Novo#12345");
        var vm = (HomeViewModel)phone.CurrentPage!.BindingContext;
        await phone.WaitUntilAsync(() => vm.ShowEmptyState && !vm.IsLoading, what: "empty state");
        // Read joins labels with newlines, so this pins their order: account label, balance, empty
        // message.
        Assert.Contains("(Principal)\n0,00 ECV\nNão há nenhum movimento na sua conta ainda.", await phone.Read());

        await Api.Send("ana@miterex.test", "Ana#12345", email, 12.5m);
        // The RefreshView's command is what a pull to refresh runs.
        await phone.RunAsync(() => Drive.Find<RefreshView>(phone, _ => true, "refresh").Command.Execute(null));
        await phone.WaitUntilAsync(() => vm.Montante == "12,50 ECV" && vm.Transations.Count == 1 && !vm.ShowEmptyState, what: "refreshed");

        // A refresh the server refuses (the session's tokens are gone) leaves what is shown.
        phone.SecureStorage.Remove("access_token");
        phone.SecureStorage.Remove("refresh_token");
        await phone.RunAsync(() => vm.RefreshCommand.ExecuteAsync(null));
        // Amount and count stay as they were after the refused refresh.
        Assert.Equal(("12,50 ECV", 1), (vm.Montante, vm.Transations.Count));

        // The eye is found by the command it is bound to, not by text.
        var eye = await phone.RunAsync(() => Drive.Find<ImageButton>(phone, b => b.Command == vm.ToggleMontanteCommand, "eye"));
        await phone.RunAsync(() => eye.Command.Execute(null));
        // Hidden, the balance is replaced by asterisks and its figure is shown nowhere on the
        // page.
        Assert.Contains("***********", await phone.Read());
        Assert.DoesNotContain("12,50 ECV", await phone.Read());
        await phone.RunAsync(() => eye.Command.Execute(null));
        Assert.Contains("12,50 ECV", await phone.Read());

        // A tap runs the command the item's TapGestureRecognizer binds (headless the list makes no item views).
        await phone.RunAsync(() => vm.ItemTappedCommand.ExecuteAsync(vm.Transations[0]));
        await phone.WaitUntilAsync(() => phone.Window.Page!.Navigation.ModalStack.LastOrDefault() is ContentPage { Content: DetalheTransacaoBottomSheet });
        var detail = await phone.Read();
        // The amount appears twice in the detail, followed by the description Api.Send gave the
        // first transfer.
        Assert.Contains("12,50 ECV\n12,50 ECV\nteste 0\nMTX", detail);
        Assert.Contains("Ana Tavares", detail);
        Assert.Empty(phone.Errors);
    }

    [Theory]
    [InlineData("ana@miterex.test", "Ana#12345", 1, "GridContaCorrente")]
    [InlineData("carlos@miterex.test", "Carlos#12345", 3, "GridCarregador")]
    [InlineData("master@miterex.test", "Master#12345", 4, "ButtonCarregamentoCarregadores")]
    public async Task HomePanelsFollowTheChosenAccountType(string email, string password, int tipo, string panel)
    {
        using var phone = await Drive.SignedIn(email, password);
        await phone.UseAccount(tipo);
        var page = (MainPage)phone.CurrentPage!;
        string[] panels = ["GridContaCorrente", "GridCarregador", "ButtonCarregamentoCarregadores"];
        // Every panel is checked, so the chosen type must show its own panel and hide the other
        // two.
        await phone.WaitUntilAsync(() => panels.All(p => page.FindByName<View>(p).IsVisible == (p == panel)), what: panel);
    }

    [Fact]
    public async Task TransactionsPageLoadsPagesOf20UntilTheLast()
    {
        string email = await Api.NewUser();
        // 25 received transfers plus 1 sent make 26: a full page of 20, then 6 more.
        await Api.Send("ana@miterex.test", "Ana#12345", email, 1m, 25);
        await Api.Send(email, "Novo#12345", "maria@miterex.test", 2m);
        using var phone = await Drive.SignedIn(email, "Novo#12345");
        await phone.WaitUntilAsync(() => Drive.Find<Button>(phone, b => b.Text == "Ver mais transações", "more").IsVisible);
        await phone.Press("Ver mais transações");
        var page = await phone.WaitForPageAsync<TransactionsPage>();
        var vm = (TransactionsViewModel)page.BindingContext;
        await phone.WaitUntilAsync(() => vm.Items.Count == 20 && vm.HasMoreItems && !vm.IsRefreshing, what: "first page");

        // Scrolling near the end runs the list's RemainingItemsThresholdReachedCommand.
        var list = page.FindByName<CollectionView>("collectionView");
        await phone.RunAsync(() => list.RemainingItemsThresholdReachedCommand.Execute(null));
        await phone.WaitUntilAsync(() => vm.Items.Count == 26 && !vm.HasMoreItems && !vm.IsLoadingMore, what: "last page");
        // No transaction may appear on both pages.
        Assert.Equal(26, vm.Items.Select(t => t.TransactionId).Distinct().Count());
        // Each row names the other party: the receiver of a sent transfer, the sender of a received one.
        var rows = await phone.Rows();
        Assert.Single(rows, r => r.StartsWith("Maria Lopes / ") && r.Contains("2,00 ECV"));
        // Received rows name the sender, here Ana for all 25.
        Assert.Equal(25, rows.Count(r => r.StartsWith("Ana Tavares / ")));

        bool asked = false;
        // Any change to IsLoadingMore would mean a further load was started.
        vm.PropertyChanged += (_, e) => asked |= e.PropertyName == nameof(vm.IsLoadingMore);
        await phone.RunAsync(() => list.RemainingItemsThresholdReachedCommand.Execute(null));
        // With HasMoreItems false, a further threshold hit must not load again, and the count
        // stays at 26.
        Assert.False(asked);
        Assert.Equal(26, vm.Items.Count);
    }
}
