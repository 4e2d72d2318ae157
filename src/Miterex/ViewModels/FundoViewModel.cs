/*
 * Sends the entered amount to the fund service. On success it navigates to WebViewPage, passing
 * the returned reference and the URL-encoded hash as query parameters. On failure it shows the
 * service's message, and the cancel command returns to MainPage.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Miterex.Services;
using Miterex.Views;
using System.Text.RegularExpressions;

namespace Miterex.ViewModels;

public partial class FundoViewModel : ObservableObject
{
    private readonly IFundo _fundoService;

    [ObservableProperty]
    private decimal montante;

    [ObservableProperty]
    private string errorMessage;

    [ObservableProperty]
    private bool isErrorVisible;

    private static readonly Regex _decimalRegex = new(@"^\d+([.,]\d{0,2})?$");

    public FundoViewModel(IFundo _fundo)
    {
        _fundoService = _fundo;
        ErrorMessage = string.Empty;
    }

    [RelayCommand]
    public async Task ProcessarAdicionarFundoAsync()
    {

        var resposta = await _fundoService.AdicionarFundoAsync(Montante);
        if (resposta.Success)
        {
            // The hash is URL-encoded so that characters such as '&', '=' or '+' cannot break the
            // query string; the reference is inserted as it is.
            var hashCodificado = System.Net.WebUtility.UrlEncode(resposta.Hash);
            await Shell.Current.GoToAsync($"{nameof(WebViewPage)}?referencia={resposta.Referencia}&hash={hashCodificado}");
        }
        else
        {
            IsErrorVisible = true;
            ErrorMessage = resposta.Message;
        }
    }

    [RelayCommand]
    private async Task AnularAsync()
    {
        await Shell.Current.GoToAsync("MainPage");
    }

}
