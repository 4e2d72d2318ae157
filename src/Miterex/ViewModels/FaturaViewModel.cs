/*
 * Backs the invoice payment screens: it loads merchants to choose from, fills entity, reference
 * and amount from that choice or from a scanned code, and sends them to IFaturaService for
 * validation and then payment. The shared IsLoading flag stops a second service call from starting
 * while one is running. IsErrorVisible and ErrorMessage carry any failure back to the view. A
 * successful validation stores the returned Id, name and photo, and payment later sends that Id
 * with the same fields.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using System.Collections.ObjectModel;
using Miterex.Models;
using Miterex.Services;

namespace Miterex.ViewModels;

public partial class FaturaViewModel : ObservableObject
{
    private readonly IFaturaService faturaService;

    /// <summary>
    /// Id returned by the last successful validation or payment; PagarAsync sends it back to the
    /// service.
    /// </summary>
    [ObservableProperty] int id;

    [ObservableProperty] bool isLoading;
    [ObservableProperty] int entidade;
    [ObservableProperty] decimal montante;
    [ObservableProperty] string referencia;
    [ObservableProperty] string descricao;
    [ObservableProperty] string nome;
    [ObservableProperty] ImageSource foto;
    [ObservableProperty] string message;

    [ObservableProperty] string errorMessage;
    [ObservableProperty] bool isErrorVisible;

    [ObservableProperty]
    public ChoiceItem selectedItem;

    public FaturaViewModel(IFaturaService _fatura)
    {
        faturaService = _fatura;
        referencia = string.Empty;
        descricao = string.Empty;
        nome = string.Empty;
        message = string.Empty;
        errorMessage = string.Empty;
        Items = new ObservableCollection<ChoiceItem>();
    }

    /// <summary>
    /// Merchant list for the selection view, rebuilt in place by InitializeAsync so bindings keep
    /// the same collection instance.
    /// </summary>
    public ObservableCollection<ChoiceItem> Items { get; }

    [RelayCommand]
    public async Task InitializeAsync()
    {
        // A repeated call while loading is dropped rather than queued.
        if(IsLoading)
            return;

        IsLoading = true;

        var entidades = await faturaService.GetComerciantesAsync();

        // The flag is cleared before the list is rebuilt, so the old entries stay visible until
        // the service returns.
        IsLoading = false;

        Items.Clear();
        foreach(var item in entidades)
        {
            // Each entry takes the key as Id and the value as display name, and every entry gets
            // the same fixed image.
            Items.Add(new ChoiceItem { 
                Id = item.Key, 
                Name = item.Value,
                Image = "https://images.example/imagens/foto/miterex.png"                
            });
        }
    }

    [RelayCommand]
    void ToggleSelection(ChoiceItem item)
    {
        if (item is null)
            return;

        // Selection is matched by Name, not by reference, so two entries with the same name are
        // both marked selected, while only the tapped item's Id becomes Entidade.
        foreach (var each in Items)
            each.IsSelected = each.Name == item.Name;

        SelectedItem = item;
        Entidade = item.Id;
    }

    [RelayCommand]
    public async Task GetDetalhesFaturaAsync(string code)
    {
        if (string.IsNullOrEmpty(code))
            return;              

        // A code must name all three keys, as in "Entidade:123;Reference:456;Montante:10.50".
        if (!code.Contains("Entidade:") || !code.Contains("Reference:") || !code.Contains("Montante:"))
            return;        

        // Fields are read by position, not by key: for the example, part 0 gives Entidade 123,
        // part 1 Referencia "456" and part 2 Montante 10.50.
        string[] parts = code.Split(';');
        if (parts.Length < 3)
            return;

        // Only the text between the first and second colon of each part is kept.
        string[] entidadeParts = parts[0].Split(':');
        string[] referenciaParts = parts[1].Split(':');
        string[] montanteParts = parts[2].Split(':');
        
        if (entidadeParts.Length > 1 && referenciaParts.Length > 1 && montanteParts.Length > 1
            && int.TryParse(entidadeParts[1], out int entidadeLida) && decimal.TryParse(montanteParts[1], out decimal montanteLido))
        {
            Entidade = entidadeLida;
            Referencia = referenciaParts[1];
            Montante = montanteLido;
            Descricao = string.Empty;
        }
        else
            // Like a code without the three keys, one whose fields don't parse is ignored.
            return;

        // The fields above are updated even while another call is running; only the validation is
        // skipped.
        if (IsLoading)
            return;

        IsLoading = true;
        IsErrorVisible = false;

        var resposta = await faturaService.ValidarAsync(entidade, referencia, montante, descricao);

        IsLoading = false;

        // Unlike ValidarAsync, success here stays on the current page.
        if (resposta.Success)
        {                      
            Id = resposta.Id;
            Nome = resposta.Nome;
            var caminho = $"https://images.example/imagens/foto/{resposta.Foto}";
            Foto = ImageSource.FromUri(new Uri(caminho));
            return;
        }

        IsErrorVisible = true;
        ErrorMessage = resposta.Message;
    }

    [RelayCommand]
    async Task ValidarAsync()
    {
        if (IsLoading)
            return;

        // The amount is checked before any call, so a zero or negative value never reaches the
        // service.
        if (Montante <= 0)
        {
            IsErrorVisible = true;
            ErrorMessage = "O montante deve ser superior a zero.";
            return;
        }

        IsLoading = true;
        IsErrorVisible = false;

        var resposta = await faturaService.ValidarAsync(entidade, referencia, montante, descricao);        

        IsLoading = false;

        if (resposta.Success)
        {                      
            Id = resposta.Id;
            Nome = resposta.Nome;            
            var caminho = $"https://images.example/imagens/foto/{resposta.Foto}";
            Foto = ImageSource.FromUri(new Uri(caminho));
            // Navigation happens only after Id, name and photo are set, so the detail page binds
            // to the validated data.
            await Shell.Current.GoToAsync(nameof(Views.DetalheFaturaPage));
            return;
        }

        IsErrorVisible = true;
        ErrorMessage = resposta.Message;
    }

    [RelayCommand]
    async Task PagarAsync()
    {
        if (IsLoading)
            return;

        if (Montante <= 0)
        {
            IsErrorVisible = true;
            ErrorMessage = "O montante deve ser superior a zero.";
            return;
        }

        IsLoading = true;
        IsErrorVisible = false;

        // Sends the Id from the last successful validation together with the current fields.
        var resposta = await faturaService.PagarAsync(id, entidade, referencia, montante, descricao);

        IsLoading = false;

        if (resposta.Success)
        {
            Id = resposta.Id;
            Message = resposta.Message;
            await Shell.Current.GoToAsync(nameof(Views.SucessoPaymentFaturaPage));
            return;
        }

        IsErrorVisible = true;
        ErrorMessage = resposta.Message;
    }

    [RelayCommand]
    async Task ReadQrCodeAsync() => await Shell.Current.GoToAsync("ReadQrCode?pagina=DetalheFaturaPage");    

    /// <summary>
    /// The leading slashes make this an absolute route, resetting the navigation stack to the main
    /// page.
    /// </summary>
    [RelayCommand]
    async Task AnularAsync() => await Shell.Current.GoToAsync("//MainPage");

    [RelayCommand]
    async Task GoBackAsync() => await Shell.Current.GoToAsync(nameof(Views.PaymentPage));    
}
