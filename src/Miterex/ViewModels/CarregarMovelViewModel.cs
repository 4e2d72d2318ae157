/*
 * Drives a mobile top-up screen: it loads the available packages from the service into Items, lets
 * the user pick one, then verifies or pays a top-up for the chosen package, phone number and
 * amount, and navigates with Shell on success. A package should be picked through ToggleSelection
 * before verifying or paying, because that sets the Id that both service calls send. IsLoading is
 * shared by loading, verifying and paying, so a new run is ignored while one is still in progress.
 * Failures appear through IsErrorVisible and ErrorMessage.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using System;
using System.Collections.ObjectModel;
using Miterex.Services;
using Miterex.Shared.Dtos.Pacotes;

namespace Miterex.ViewModels
{
    public partial class CarregarMovelViewModel : ObservableObject
    {
        IPacoteService pacoteService;
        public CarregarMovelViewModel(IPacoteService _pacote)
        {
            pacoteService = _pacote;
            NumeroTelefone = string.Empty;
            ErrorMessage = string.Empty;
            Pacote = string.Empty;
            // Items is get-only and created once here, so the view binds to this one instance and
            // InitializeAsync clears and refills it instead of replacing it.
            Items = new ObservableCollection<Models.ChoiceItem>();
        }

        public  ObservableCollection<Models.ChoiceItem> Items { get; }

        [ObservableProperty]
        bool isLoading;

        [ObservableProperty]
        int id;

        [ObservableProperty]
        decimal montante;

        [ObservableProperty]
        string numeroTelefone;

        [ObservableProperty]
        string errorMessage;

        [ObservableProperty]
        string pacote;

        [ObservableProperty]
        bool isErrorVisible;

        [ObservableProperty]
        public Models.ChoiceItem selectedItem;

        [RelayCommand]
        public async Task InitializeAsync()
        {
            if (IsLoading)
                return;

            IsLoading = true;

            var pacotes = await pacoteService.GetPacotesAsync();

            IsLoading = false;

            // Cleared after the fetch so repeated loads don't pile up entries; three packages
            // loaded twice still leaves three items.
            Items.Clear();

            foreach (var pacote in pacotes)
            {
                // Image is the fixed base address with the package's Foto value appended to it.
                Items.Add(new Models.ChoiceItem
                {
                    Id = pacote.Id,
                    Name = pacote.NomePacote,
                    Image = "https://media.example/imagens/foto/" + pacote.Foto
                });
            }
        }

        [RelayCommand]
        void ToggleSelection(Models.ChoiceItem item)
        {
            if (item == null) return;
            foreach (var i in Items)
            {
                // Matching is by Name, not by Id or reference, so with distinct names exactly one
                // item ends up selected.
                i.IsSelected = i.Name == item.Name;
            }

            SelectedItem = item;
            Id = item.Id;
            Pacote = item.Name;
        }

        [RelayCommand]
        async Task VarificarCarregamentoAsync() 
        {
            if (IsLoading)
                return;

            // A zero or negative amount stops here without calling the service; the phone number
            // and chosen package are not checked in this method.
            if (Montante <= 0)
            {
                IsErrorVisible = true;
                ErrorMessage = "O montante deve ser superior a zero.";
                return;
            }

            IsLoading = true;
            IsErrorVisible = false;

            var response = await pacoteService.VarificarCarregamentoAsync(Id, NumeroTelefone, Montante);

            IsLoading = false;

            if (response.Success)
            {
                await Shell.Current.GoToAsync("CarregarMovelDetalhePage");
            }
            else
            {
                IsErrorVisible = true;
                ErrorMessage = response.Message;
            }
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

            var response = await pacoteService.PagarAsync(Id, NumeroTelefone, Montante);

            IsLoading = false;

            if (response.Success)
            {
                // Id is overwritten with the id from the payment response, so after a successful
                // payment it no longer holds the selected package id.
                Id = response.Id;
                await Shell.Current.GoToAsync("SucessoPaymentFaturaPage");
            }
            else
            {
                IsErrorVisible = true;
                ErrorMessage = response.Message;
            }
            
        }

        [RelayCommand]
        async Task AnularAsync() 
        {
            // Cancelling leaves through an absolute Shell route without calling the service.
            await Shell.Current.GoToAsync("///MainPage");
        }
    }
}
