/*
 * Home page that shows one panel or button according to the active account type kept in secure
 * storage, and loads the view model's data when that type changes. Each visit first hides all
 * three, then reveals the one matching the account. The buttons open bottom sheets or navigate
 * through Shell routes.
 */
using Miterex.ViewModels;

namespace Miterex.Views;

public partial class MainPage : ContentPage
{
    private readonly HomeViewModel _vm;
    /// <summary>
    /// Account type whose data was last loaded; it starts at 0, so the first visit loads unless the
    /// stored type is 0.
    /// </summary>
    private int _contaCarregada;
    public MainPage(HomeViewModel viewModel)
    {
        InitializeComponent();
        BindingContext = _vm = viewModel;
    }

    protected override async void OnAppearing()
    {
        base.OnAppearing();
        // Hiding everything first keeps a previous account's panel from staying visible after
        // switching accounts.
        GridCarregador.IsVisible = false;
        GridContaCorrente.IsVisible = false;
        ButtonCarregamentoCarregadores.IsVisible = false;
        // A missing key falls back to "1".
        int tipoConta = int.Parse(await SecureStorage.Default.GetAsync("conta_activa") ?? "1");
        if (tipoConta == (int)Shared.TipoConta.Carregador)
            GridCarregador.IsVisible = true;
        else if (tipoConta == (int)Shared.TipoConta.Corrente)
            GridContaCorrente.IsVisible = true;
        else if (tipoConta == (int)Shared.TipoConta.CarregadorMaster)
            ButtonCarregamentoCarregadores.IsVisible = true;

        // Panels update on every visit, but data loads only when the active account changed.
        if (_contaCarregada == tipoConta) return;
        _contaCarregada = tipoConta;
        await _vm.InitializeAsync();
        // Shown only after the data has loaded.
        MoreTransactionButton.IsVisible = true;
    }
    private async void ButtonTransaferencia_Clicked(object sender, EventArgs e)
    {
        var bottomSheet = new TranferirMoneyBottomSheet
        {
          
            HasHandle = true 
        };

        await bottomSheet.ShowAsync(true);
    }

    private async void ButtonPagamento_Clicked(object sender, EventArgs e)
    {
        await Shell.Current.GoToAsync(nameof(MultiChoiceImageButton));
    }

    private async void ButtonCarregamento_Clicked(object sender, EventArgs e)
    {
        var bottomSheet = new CarregarClienteBottomSheet
        {
            HasHandle = true 
        };

        await bottomSheet.ShowAsync(true);
    }

    private async void ButtonReembolso_Clicked(object sender, EventArgs e)
    {
        // The query passes the refund transaction type and the page to open after the QR code is
        // read.
        await Shell.Current.GoToAsync($"{nameof(ReadQrCode)}?tipo={(int)Shared.TransactionType.Reembolso}&pagina=ReembolsoPage");
    }
}
