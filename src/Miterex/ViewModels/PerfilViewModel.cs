/*
 * Backs a profile screen that reads the user's photo name, display name and email from secure
 * storage and loads the user's accounts from the account service. GetContasAsync fills the
 * bindable properties and the Contas list. Choosing an account writes its type and name to secure
 * storage before returning to the main page, so other screens can read the active account from
 * there. Logout asks for confirmation, clears secure storage and sends the user to the login page.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Miterex.Services;
using Miterex.Shared.Dtos;

namespace Miterex.ViewModels;

public partial class PerfilViewModel : ObservableObject
{
    IConta contaService;

    public PerfilViewModel(IConta _conta)
    {
        contaService = _conta;

        Nome = string.Empty;
        Email = string.Empty;

        Contas = new ObservableCollection<ContaNameDto>();
    }

    [ObservableProperty]
    public partial bool IsContaActiva { get; set; }

    [ObservableProperty]
    public partial bool IsLoading { get; set; }

    [ObservableProperty]
    public partial string Nome { get; set; }

    [ObservableProperty]
    public partial string Email { get; set; }

    [ObservableProperty]
    public partial ImageSource Foto { get; set; }

    public ObservableCollection<ContaNameDto> Contas { get; set; }

    [RelayCommand]
    public async Task GetContasAsync()
    {
        // When no photo name is stored, "miterex.png" is used instead, so Foto always gets a URI.
        var imagem = await SecureStorage.Default.GetAsync("user_photo") ?? "miterex.png";

        var fotoUri = $"https://media.example/imagens/foto/{imagem}";
        Foto = ImageSource.FromUri(new Uri(fotoUri));

        var nome = await SecureStorage.Default.GetAsync("nome_utilizador");
        Nome = nome ?? string.Empty;

        var email = await SecureStorage.Default.GetAsync("endereco_email");
        Email = email ?? string.Empty;

        var lista = await contaService.GetAllUserAccountTypeAsync();

        // The existing collection is emptied and refilled in place rather than replaced, so bound
        // views keep the same instance and repeated calls don't duplicate entries.
        Contas.Clear();

        foreach (var item in lista)
        {
            Contas.Add(item);
        }
    }

    [RelayCommand]
    public async Task EditImageTappedAsync()
    {
        await Shell.Current.GoToAsync("EditarInfoPage");
    }

    [RelayCommand]
    public async Task ContaSelecionadaAsync(ContaNameDto _conta)
    {
        // The account type is stored as text, so anything reading "conta_activa" has to parse it
        // back.
        await SecureStorage.Default.SetAsync("conta_activa", _conta.Tipo.ToString());
        await SecureStorage.SetAsync("nome_conta_activa", _conta.Nome);
        await Shell.Current.GoToAsync("//MainPage");
    }

    [RelayCommand]
    public async Task LogoutAsync()
    {
        var confirmar = await Shell.Current.DisplayAlertAsync("Confirmar", "Tem a certeza de que deseja sair?", "Sim", "Não");
        if (!confirmar) return;
        // Every stored key is removed, including the photo, name, email and active account, so the
        // next session starts with nothing stored.
        SecureStorage.RemoveAll();
        await Shell.Current.GoToAsync("LoginPage");
    }

    [RelayCommand]
    public async Task ChangePasswordPageAsync()
    {
        await Shell.Current.GoToAsync("ChangePasswordPage");
    }

    [RelayCommand]
    public async Task MudarFotoAsync()
    {
        var imagem = await contaService.MudarFotoAsync();

        // A stored photo name is only replaced when the service returns a non-null name.
        // GetContasAsync reads the new name on its next run.
        if (imagem != null)
        {
            await SecureStorage.SetAsync("user_photo", imagem);
        }
    }
}
