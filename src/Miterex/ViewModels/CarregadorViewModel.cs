/*
 * Loads the carregador list for the active account and shows the chosen one in a bottom sheet.
 * GetCarregadoresAsync reads the stored account type and stops unless it is CarregadorMaster. It
 * then fetches the list through ICarregador, turns each photo name into a full URL, and refills
 * the bound collection. IsLoading keeps runs from overlapping.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Miterex.Services;
using Miterex.Shared.Dtos;
using Miterex.Views.Componentes;

namespace Miterex.ViewModels;

public partial class CarregadorViewModel : ObservableObject
{
    public ObservableCollection<UtilizadorViewDto> Carregadores { get; set; }
    private readonly ICarregador _carregador;

    [ObservableProperty]
    bool isLoading;

    public CarregadorViewModel(ICarregador _carregador)
    {
        this._carregador = _carregador;
        Carregadores = new ObservableCollection<UtilizadorViewDto>();
    }

    [RelayCommand]
    public async Task GetCarregadoresAsync()
    {

        // A second call while one is still running returns at once, so the collection is not
        // filled twice.
        if (IsLoading)
        {
            return;
        }

        IsLoading = true;

        // A missing key counts as account type 1.
        int tipoConta = int.Parse(await SecureStorage.Default.GetAsync("conta_activa") ?? "1");

        if (tipoConta != (int)Shared.TipoConta.CarregadorMaster)
        {
            // IsLoading must be reset on this early return, or every later call would stop at the
            // guard above.
            IsLoading = false;
            return;
        }

        var listaCarregadores = await _carregador.GetCarregadoresAsync();

        IsLoading = false;

        Carregadores.Clear();

        foreach (var item in listaCarregadores)
        {
            // The DTO's Foto holds a file name that is replaced in place by a full URL, e.g.
            // abc.jpg becomes .../imagens/foto/abc.jpg.
            item.Foto = $"https://media.example/imagens/foto/{item.Foto}";

            Carregadores.Add(item);
        }

    }

    [RelayCommand]
    public async Task UtilizadorSelecionadoAsync(UtilizadorViewDto _utilizador)
    {


        // The sheet gets the same service and the tapped user, shows a drag handle and can be
        // dismissed.
        var sheet = new CarregadorBottomSheet(_carregador, _utilizador)
        {
            HasHandle = true,
            IsCancelable = true
        };

     

        await sheet.ShowAsync(true);

    }
}
