/*
 * Loads the user's extra profile details into bindable fields, offers a municipality list built
 * from the ConcelhoCaboVerde enum, and saves the edited values through the account service.
 * GetInfoUtilizadorAsync fills the form and GuardarAsync reads the same properties plus the
 * selected item's Id. GuardarAsync then shows the service's message and either returns to the
 * profile route or keeps the form open with the error.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using System.Collections.ObjectModel;
using Miterex.Helpers;
using Miterex.Services;
using Miterex.Shared;
using Miterex.Shared.Dtos;

namespace Miterex.ViewModels
{
    public partial class EditarInfoViewModel : ObservableObject
    {
        private readonly IConta contaService;
        [ObservableProperty] string nome;
        [ObservableProperty] string endereco;
        [ObservableProperty] string cidade;
        [ObservableProperty] string codePostal;
        [ObservableProperty] bool isLoading;
        [ObservableProperty] bool isErrorVisible;
        [ObservableProperty] string errorMessage;
        [ObservableProperty] public ConcelhoItem selectedConcelho;
        public ObservableCollection<ConcelhoItem> Concelhos { get; set; }

        public EditarInfoViewModel(IConta _conta) 
        {
            contaService = _conta;

            Nome = string.Empty;
            Endereco = string.Empty;
            Cidade = string.Empty;
            CodePostal = string.Empty;
            ErrorMessage = string.Empty;

            // Each item's Id is the enum's integer value, which is what the load lookup and the
            // saved Concelho use; the list is ordered by display name, not by value.
            Concelhos = new ObservableCollection<ConcelhoItem>(
                Enum.GetValues(typeof(ConcelhoCaboVerde))
                .Cast<ConcelhoCaboVerde>()
                .OrderBy(e => e.GetDisplayName())
                .Select(e => new ConcelhoItem
                {
                    Id = (int)e,
                    Name = e.GetDisplayName()
                })
            );
        }

        [RelayCommand]
        public async Task GetInfoUtilizadorAsync()
        {

            var user = await contaService.GetUserInformationAsync();

            if (user != null)
            {
                Endereco = user.Endereco;
                Cidade = user.Cidade;
                CodePostal = user.CP;
                Nome = user.Nome;
                // If the stored number matches no enum value, the selection becomes null and
                // saving is refused until the user picks one.
                SelectedConcelho = Concelhos.FirstOrDefault(x => x.Id == user.Concelho);
            }
        }

        [RelayCommand]
        public async Task GuardarAsync()
        {
            // Only the municipality is checked here; the text fields are sent as they are, even
            // when empty.
            if (SelectedConcelho == null)
            {
                IsErrorVisible = true;
                ErrorMessage = "Por favor, preencha todos os campos.";
                return;
            }

            IsLoading = true;
            IsErrorVisible = false;

            UserAdicionalInfo info = new UserAdicionalInfo()
            {
                Cidade = Cidade,
                Concelho = SelectedConcelho.Id,
                CP = CodePostal,
                Endereco = Endereco,
                Nome = Nome
            };

            var result = await contaService.AddInfoComplemetarAsync(info);

            IsLoading = false;

            // The alert appears for both outcomes with the service's message; on failure the same
            // text also stays visible on the form.
            await Application.Current.MainPage.DisplayAlertAsync("Miterex", result.Message, "OK");

            if (result.Success)
            {
                await Shell.Current.GoToAsync("//PerfilPage");
            }
            else
            {
                IsErrorVisible = true;
                ErrorMessage = result.Message;
            }
        }

        [RelayCommand]
        public async Task AnularAsync()
        {
            await Shell.Current.GoToAsync("//PerfilPage");
        }
    }
}
