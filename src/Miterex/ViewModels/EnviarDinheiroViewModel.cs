/*
 * Sends money to a recipient identified by email, using the amount, description and type bound
 * from the view, then opens a success page or shows the service's error. IsLoading serves both as
 * the busy indicator and as a guard against a second send while one is in progress.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Miterex.Services;
using Miterex.Shared.Dtos;

namespace Miterex.ViewModels
{
    public partial class EnviarDinheiroViewModel : ObservableObject
    {
        private readonly IEnviarDinheiro enviarDinheiroService;
        [ObservableProperty] private string email;
        [ObservableProperty] string codeQr;
        [ObservableProperty] string nome;
        [ObservableProperty] string foto;
        [ObservableProperty] string montanteActual;
        [ObservableProperty] string descricao;
        [ObservableProperty] decimal montante;
        [ObservableProperty] string errorMessage;
        [ObservableProperty] private bool isErrorVisible;
        [ObservableProperty] private bool isLoading;
        [ObservableProperty] private int tipo;
        public EnviarDinheiroViewModel(IEnviarDinheiro _service)
        {
            enviarDinheiroService = _service;
            Email = string.Empty;
            CodeQr = string.Empty;
            Nome = string.Empty;
            Foto = string.Empty;
            MontanteActual = string.Empty;
            Descricao = string.Empty;
            ErrorMessage = string.Empty;
        }

        [RelayCommand]
        private async Task EnviarAsync()
        {
            // Ignores repeated taps while a send is running, so one tap cannot start two
            // transfers.
            if (IsLoading) return;

            // Only the email is validated; amount and type go to the service unchecked.
            if (string.IsNullOrWhiteSpace(Email))
            {
                IsErrorVisible = true;
                ErrorMessage = "Por favor, preencha todos os campos.";
                return;
            }

            IsLoading = true;
            IsErrorVisible = false;

            var resposta = await enviarDinheiroService.EnviarDinheiroComEmailAsync(Email, Montante, Descricao, Tipo);

            IsLoading = false;

            if (resposta.Success)
            {
                // The amount is interpolated with the current culture's decimal format, so 12.5
                // may reach the query as 12,5.
                await Shell.Current.GoToAsync($"/SuccessPage?montante={Montante}");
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
            var app = Application.Current;
            if (app != null)
            {
                // Assigning a new AppShell to the first window discards the whole navigation stack
                // instead of popping back one page.
                app.Windows[0].Page = new AppShell();
            }
        }
    }
}
