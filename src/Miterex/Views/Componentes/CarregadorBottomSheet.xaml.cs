/*
 * Collects a top-up amount and optional description and sends them, with the bound user's hash, to
 * the ICarregador service. The user DTO passed to the constructor becomes the binding context, and
 * Utilizador reads it back. The sheet closes only on success, so failures can be corrected.
 */
using System;
using System.Threading.Tasks;
using The49.Maui.BottomSheet;
using Miterex.Services;
using Miterex.Shared.Dtos;

namespace Miterex.Views.Componentes;

public partial class CarregadorBottomSheet : BottomSheet
{
    readonly ICarregador _carregador;

    /// <summary>
    /// Null when the binding context holds anything other than a UtilizadorViewDto.
    /// </summary>
    public UtilizadorViewDto? Utilizador => BindingContext as UtilizadorViewDto;

    public CarregadorBottomSheet(ICarregador carregador, UtilizadorViewDto _utilizadorDto)
    {
        InitializeComponent();
        _carregador = carregador;

        BindingContext = _utilizadorDto;

        // Focus is requested through the dispatcher after a 50 ms delay instead of directly in the
        // constructor.
        Dispatcher.Dispatch(async () =>
        {
            await Task.Delay(50);
            montanteEntry.Focus();
        });
    }

    private async void Button_Clicked(object sender, EventArgs e)
    {
        var montante = montanteEntry.Text;

        if (string.IsNullOrEmpty(montante))
        {
            await Shell.Current.DisplayAlertAsync("Erro", "Por favor, insira um valor para carregar.", "OK");
            return;
        }

        // Parsing uses the current culture, so under a Portuguese culture "10,5" yields 10.5.
        if (!decimal.TryParse(montante, out var valor))
        {
            await Shell.Current.DisplayAlertAsync("Erro", "Por favor, insira um valor válido.", "OK");
            return;
        }

        var descricao = descricaoEntry.Text;

        // Disabled while the service call is awaited so further taps cannot start another top-up.
        CarregarButton.IsEnabled = false;

        var result = await _carregador.CarregarAsync(Utilizador?.Hash, valor, descricao);

        CarregarButton.IsEnabled = true;

        await Shell.Current.DisplayAlertAsync("Carregamento", result.Message, "OK");

        if (!result.Success)
        {
            // Em caso de erro, manter o bottom sheet aberto para correção
            return;
        }

        // Fecha o bottom sheet após o sucesso do carregamento
        await DismissAsync(true);
    }

    private async void FecharButton_Clicked(object sender, EventArgs e)
    {
        // Limpa os campos
        montanteEntry.Text = string.Empty;
        descricaoEntry.Text = string.Empty;

        // Fecha o bottom sheet
        await DismissAsync(true);
    }
}
