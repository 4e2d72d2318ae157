/*
 * Drives a refund flow keyed by a QR code. VerificarUtilizadorAsync looks up the user behind
 * CodeQr, fills in the name, photo URL and current balance, and resets the description and amount.
 * ReembolsarAsync then checks the amount and sends the refund for the same code. On success it
 * opens the success page; otherwise it shows the service's message. IsLoading blocks a second
 * submission while one is pending. AnularAsync abandons the flow by rebuilding the app shell.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using System;
using Miterex.Services;
using Miterex.Shared.Dtos;

namespace Miterex.ViewModels
{
    public partial class ReembolsoViewModel : ObservableObject
    {
        IReembolso reembolsoService;

        public ReembolsoViewModel(IReembolso _reembolso)
        {
            reembolsoService = _reembolso;
            CodeQr = string.Empty;
            Nome = string.Empty;
            Foto = string.Empty;
            MontanteActual = string.Empty;
            Descricao = string.Empty;
            ErrorMessage = string.Empty;
        }
      
        [ObservableProperty]
        public partial bool IsLoading { get; set; }

        [ObservableProperty]
        public partial string CodeQr { get; set; }

        [ObservableProperty]
        public partial string Nome { get; set; }

        [ObservableProperty]
        public partial string Foto { get; set; }

        [ObservableProperty]
        public partial string MontanteActual { get; set; }

        [ObservableProperty]
        public partial string Descricao { get; set; }

        [ObservableProperty]
        public partial decimal Montante { get; set; }

        [ObservableProperty]
        public partial string ErrorMessage { get; set; }

        [ObservableProperty]
        public partial bool IsErrorVisible { get; set; }

        [RelayCommand]
        public async Task VerificarUtilizadorAsync()
        {
            ExisteUserDto result = await reembolsoService.VerificarExistenciaUtilizadorAsync(CodeQr!);

            // If the user doesn't exist, the method returns and leaves the previously shown fields
            // unchanged, with no error shown.
            if (!result.Existe)
            {
                return;
            }

            Nome = result.Nome!;
            Foto = $"https://media.example/imagens/foto/{result.Foto}";
            MontanteActual = result.Montante;
            Descricao = string.Empty;
            // The amount is reset so a value entered for an earlier user isn't reused. For
            // example, 50.00 becomes 0.00, which ReembolsarAsync rejects until a new amount is
            // entered.
            Montante = 0.00M;
        }

        [RelayCommand]
        async Task ReembolsarAsync()
        {
            if (IsLoading)
                return;

            // A zero or negative amount, such as -5, is rejected before any service call, and
            // IsLoading stays false.
            if(Montante <= 0)
            {
                IsErrorVisible = true;
                ErrorMessage = "O montante deve ser superior a zero.";
                return;
            }
            
            IsLoading = true;
            IsErrorVisible = false;

            // The transaction type and payment method are sent as integer values of the shared
            // enums.
            RespostaStatus status = await reembolsoService.ReembolsarAsync(CodeQr!, Montante, Descricao, (int)Shared.TransactionType.Reembolso, (int)Shared.MetodoUsado.Miterex);

            IsLoading = false;

            if (status.Success)
            {
                // The refunded amount is passed to the success page as a query parameter.
                await Shell.Current.GoToAsync($"/SuccessPage?montante={Montante}");
            }
            else
            {
                IsErrorVisible = true;
                ErrorMessage = status.Message;
            }
        }

        [RelayCommand]
        async Task AnularAsync()
        {
            if (Application.Current != null)
            {
                // Replacing the first window's page with a new AppShell discards the current
                // navigation stack. If Application.Current is null, nothing happens.
                Application.Current.Windows[0].Page = new AppShell();
                return;
            }
        }
       
    }
}
