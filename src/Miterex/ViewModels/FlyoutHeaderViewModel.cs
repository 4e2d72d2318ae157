/*
 * Fills the flyout header with the user's name, e-mail and photo, reading them from secure storage
 * each time CarregarUserInfoAsync runs.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace Miterex.ViewModels;

public partial class FlyoutHeaderViewModel : ObservableObject
{
    [ObservableProperty] string nome = string.Empty;
    [ObservableProperty] string email = string.Empty;    
    [ObservableProperty] ImageSource foto = string.Empty;
    
    [RelayCommand]
    public async Task CarregarUserInfoAsync()
    {
        // A missing key falls back to an anonymous name, e-mail or default photo file, so the
        // header always shows something.
        Nome = await SecureStorage.Default.GetAsync("nome_utilizador") ?? "Anônimo";
        Email = await SecureStorage.Default.GetAsync("endereco_email") ?? "anonimo@mail.example";
        var user_photo = await SecureStorage.Default.GetAsync("user_photo") ?? "miterex.png";
        // The stored photo name is only a file name, resolved against the same image host the
        // invoice views use.
        var caminho = $"https://images.example/imagens/foto/{user_photo}";
        Foto = ImageSource.FromUri(new Uri(caminho));
    }
}
