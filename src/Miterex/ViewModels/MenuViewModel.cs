/*
 * Three commands, each opening one page by its Shell route: FaturaPage, CarregarMovelPage and
 * HelpPage.
 */
using CommunityToolkit.Mvvm.Input;

namespace Miterex.ViewModels;

public partial class MenuViewModel
{
    [RelayCommand]
    async Task PagarFaturaAsync() => await Shell.Current.GoToAsync("FaturaPage");

    [RelayCommand]
    async Task CarregarMovelAsync() => await Shell.Current.GoToAsync("CarregarMovelPage");

    [RelayCommand]
    async Task AjudaAsync() => await Shell.Current.GoToAsync("HelpPage");
}
