/*
 * Backs a money-transfer screen that sends an amount and description to a recipient found either
 * by email or by a scanned QR code. The validate commands look up the recipient, filling in helper
 * text or the recipient's name and photo. The transfer commands share the IsLoading flag, so only
 * one transfer runs at a time. A failed transfer is shown through ErrorMessage and IsErrorVisible,
 * and a successful one navigates to the success page with the amount.
 */
using Microsoft.Maui.Controls;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Miterex.Services;

namespace Miterex.ViewModels
{
    public partial class TransferenciaViewModel : ObservableObject
    {
        /// <summary>
        /// These services are passed in through the constructor and assigned only there.
        /// </summary>
        private ITransferir transferir;
        private ICarregarCliente carregarCliente;
        private IReembolso reembolso;

        [ObservableProperty]
        public partial string Email { get; set; }

        [ObservableProperty]
        public partial string QrCode { get; set; }

        [ObservableProperty]
        public partial string Nome { get; set; }

        [ObservableProperty]
        public partial ImageSource Foto { get; set; }

        [ObservableProperty]
        public partial string HelperTextEmail { get; set; }

        [ObservableProperty]
        public partial decimal Montante {  get; set; }

        [ObservableProperty]
        public partial string ErrorMessage { get; set; }
        [ObservableProperty]
        public partial string Descricao { get; set; }

        [ObservableProperty]
        public partial bool IsLoading { get; set; }

        [ObservableProperty]
        public partial bool IsErrorVisible { get; set; }

        /// <summary>
        /// Sets every string-backed property to empty so bindings never start with null, while
        /// Montante, IsLoading and IsErrorVisible keep their defaults of zero and false.
        /// </summary>
        public TransferenciaViewModel(ITransferir _tranferir, ICarregarCliente _carregar, IReembolso _reembolso)
        {
            transferir = _tranferir;
            carregarCliente = _carregar;
            reembolso = _reembolso;
            Email = string.Empty;
            QrCode = string.Empty;
            Nome = string.Empty;
            // This works because ImageSource can be converted implicitly from a string.
            Foto = string.Empty;
            HelperTextEmail = string.Empty;
            ErrorMessage = string.Empty;
            Descricao = string.Empty;
         
        }

        [RelayCommand]
        public async Task ValidateEmailAddressAsync()
        {
            // Input such as "ab" stops here or at the length check without calling the service,
            // and the previous helper text stays as it was.
            if (string.IsNullOrEmpty(Email))
            {
                return;
            }

            // Mínimo antes de considerar como válido
            if (Email.Length < 3)
            {
                return;
            }

            var existe = await carregarCliente.VerificarEmailAddress(Email);

            HelperTextEmail = string.Empty;

            if (existe.Success)
            {
                HelperTextEmail = "Endereço de email existe.";
            }
            else
            {
                HelperTextEmail = "Este endereço de e-mail não tem uma conta Miterex.";
            }

            return;
        }

        [RelayCommand]
        private async Task TransferirWithEmailAsync()
        {
            // Ignores repeated taps while a transfer is still waiting for its result.
            if (IsLoading) return;

            if (string.IsNullOrWhiteSpace(Email))
            {
                IsErrorVisible = true;

                ErrorMessage = "Por favor, preencha todos os campos.";
                return;
            }
            IsLoading = true;
            IsErrorVisible = false;

            var resultado = await transferir.TranferirMoneyWithEmailAsync(Email, Montante, Descricao);
            // Cleared before branching so the form can be used again whether the transfer
            // succeeded or failed.
            IsLoading = false;
            if (resultado.Success)
            {

                // The amount goes to the success page as a query parameter.
                await Shell.Current.GoToAsync($"/SuccessPage?montante={Montante}");

            }

            else
            {
                IsErrorVisible = true;
                ErrorMessage = resultado.Message;

            }
        }

        [RelayCommand]
        private async Task TransferirWithQrCodeAsync()
        {
            if (IsLoading) return;

            // An amount of 0 or less is rejected before the service is called. This path checks
            // only the amount, while the email path checks only the email.
            if (Montante <= 0)
            {
                IsErrorVisible = true;
                IsLoading = false;
                ErrorMessage = "O montante deve ser superior a zero.";
                return;
            }

            IsLoading = true;
            IsErrorVisible = false;

            var resultado = await transferir.TranferirWithQrCodeAsync(QrCode, Montante, Descricao);
            IsLoading = false;
            if (resultado.Success)
            {

                await Shell.Current.GoToAsync($"/SuccessPage?montante={Montante}");

            }

            else
            {
                IsErrorVisible = true;
                ErrorMessage = resultado.Message;

            }
        }

        [RelayCommand]
        public async Task ValidateQrCodeAsync()
        {
            if (string.IsNullOrEmpty(QrCode))
            {
                return;
            }

            var dados = await reembolso.VerificarExistenciaUtilizadorAsync(QrCode);
            Descricao = string.Empty;
            // Reset on every lookup, whether or not the user exists, so each scan starts from an
            // empty description, a zero amount and no earlier recipient.
            Montante = 0;
            Nome = string.Empty;
            Foto = string.Empty;

            // Name and photo are filled in only for an existing user, and the photo is loaded from
            // a remote address built from the returned file name.
            if (dados.Existe)
            {

                Nome = dados.Nome;
                Foto = ImageSource.FromUri(new Uri($"https://carteira.example/imagens/foto/{dados.Foto}"));

            }

            
        }

        [RelayCommand]
        private async Task AnularAsync()
        {
            // Replaces the first window's page with a new AppShell, which throws away the current
            // navigation stack along with this screen.
            if (Application.Current is not null)
                Application.Current.Windows[0].Page = new AppShell();
        }
    }
}
