/*
 * Holds the home screen state that the view binds to: the account name, the balance text, the
 * transaction list and the display flags. InitializeAsync reads the active account name from
 * secure storage, fetches the account info, saves the account id to secure storage and rebuilds
 * the list. RefreshAsync repeats the fetch and rebuild for pull-to-refresh. Both keep the previous
 * data on screen when the fetch reports failure. Tapping a transaction opens a detail bottom
 * sheet, and the other commands navigate through Shell routes.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using System.Collections.ObjectModel;
using Miterex.Services;
using Miterex.Shared.Dtos;
using Miterex.Views;
using Miterex.Views.Componentes;

namespace Miterex.ViewModels;

public partial class HomeViewModel : ObservableObject
{

    private readonly IConta _conta;
    [ObservableProperty]
    private bool isLoading;
    [ObservableProperty]
    private bool isMaster;
    [ObservableProperty]
    private bool isCarregador;
    [ObservableProperty]
    private bool isCorrente;
    [ObservableProperty]
    private bool isConnected;
    [ObservableProperty]
    private string nome = string.Empty;
    [ObservableProperty]
    private string nomeConta = string.Empty;
    [ObservableProperty]
    private string montante = "0,00 ECV";
    public ObservableCollection<TransationDto> Transations { get; } = new();
    [ObservableProperty]
    private bool showEmptyState;
    [ObservableProperty]
    private bool isRefreshing;

    private const string Visibility = "\uE8F4";
    private const string VisibilityOff = "\uE8F5";

    /// <summary>
    /// Both flags notify EyeGlyph, so the icon redraws whichever one changes; they start as visible
    /// true and hidden false.
    /// </summary>
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(EyeGlyph))]
    private bool isMontanteVisible = true;

    public string EyeGlyph => IsMontanteVisible ? Visibility : VisibilityOff;

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(EyeGlyph))]
    private bool isMontanteHidden;

    [RelayCommand]
    private void ToggleMontante()
    {
        // Visible takes the old Hidden value before Hidden flips, so the two stay opposite: from
        // the start state, one tap gives visible false and hidden true.
        IsMontanteVisible = IsMontanteHidden;
        IsMontanteHidden = !IsMontanteHidden;
    }

    /// <summary>
    /// Called after each rebuild of the list, because filling the collection does not itself update
    /// ShowEmptyState.
    /// </summary>
    private void UpdateEmptyState()
    {
        ShowEmptyState = Transations.Count == 0;
    }

    public HomeViewModel(IConta conta)
    {
        _conta = conta;
        // The list is empty at construction, so the empty state shows until data arrives.
        UpdateEmptyState();
    }



    [RelayCommand]
    private async Task ItemTapped(TransationDto? transaction)
    {
        // A null command parameter opens no sheet.
        if (transaction == null) return;

        var sheet = new DetalheTransacaoBottomSheet(transaction)
        {
            HasHandle = true   // set false to hide the drag handle
        };

        await sheet.ShowAsync(true);
    }
    [RelayCommand]
    public async Task ConnectAsync()
    {
    }

    [RelayCommand]
    public async Task InitializeAsync()
    {

        // Stops overlapping runs: a second call made while a fetch is in progress returns at once.
        if (IsLoading)
            return;

        IsLoading = true;
        var nomeConta = await SecureStorage.Default.GetAsync("nome_conta_activa");
        // With no stored name the label reads (Anônimo); with a stored name X it reads (X).
        NomeConta = $"({nomeConta ?? "Anônimo"})";

        var resultado = await _conta.GetContaInfoAsync();

        // Loading is cleared before the success check, so a failed fetch still turns the indicator
        // off.
        IsLoading = false;

        if (!resultado.Success)
            return;

        Montante = resultado.Balance;

        await SecureStorage.SetAsync("conta_activa_id", resultado.ContaId.ToString());

        // The list is cleared and refilled rather than appended to, so each load shows only the
        // latest transactions.
        Transations.Clear();
        foreach (var item in resultado.Transactions)
        {
            item.NomeSender = item.NomeSender + item.NomeReceiver;
            Transations.Add(item);
        }

        UpdateEmptyState();
    }

    [RelayCommand]
    public async Task CarregadorPageAsync()
    {
        await Shell.Current.GoToAsync(nameof(CarregadorPage));
    }

    [RelayCommand]
    private async Task RefreshAsync()
    {
        try
        {
            IsRefreshing = true;

            var resultado = await _conta.GetContaInfoAsync();

            // On failure the previous balance and list stay on screen, as in InitializeAsync.
            if (!resultado.Success)
                return;

            Montante = resultado.Balance;

            Transations.Clear();

            foreach (TransationDto item in resultado.Transactions)
            {
                item.NomeSender = item.NomeSender + item.NomeReceiver;
                Transations.Add(item);
            }
        }
        finally
        {
            // The finally block resets the refresh indicator and recomputes the empty state even
            // when the fetch fails or throws.
            IsRefreshing = false;
            ShowEmptyState = Transations.Count == 0;
        }
    }

    [RelayCommand]
    public async Task GotoTransactionsPageAsync()
    {
        await Shell.Current.GoToAsync(nameof(TransactionsPage));
    }
}
