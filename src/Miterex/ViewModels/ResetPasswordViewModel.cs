/*
 * Lets the user request a password reset by e-mail. The reset command passes the entered address
 * to the injected IResetPassword service and then shows a fixed status message, while the cancel
 * command goes back to the login page.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Miterex.Services;

namespace Miterex.ViewModels
{
    public partial class ResetPasswordViewModel : ObservableObject
    {
        private readonly IResetPassword resetPasswordService;

        [ObservableProperty]
        string emailAddress;

        [ObservableProperty]
        string statusMessage;

        [ObservableProperty]
        bool isStatusVisible;

        [RelayCommand]
        public async Task ResetPasswordAsync()
        {
            // An empty or null address ends the command silently, with no status message shown.
            if (string.IsNullOrEmpty(EmailAddress))
                return;

            await resetPasswordService.ResetPasswordAsync(EmailAddress);
            IsStatusVisible = true;
            StatusMessage = "Palavra-passe enviado por e-mail.";
        }

        [RelayCommand]
        public async Task AnularAsync()
        {
            await Shell.Current.GoToAsync("LoginPage");
        }

        public ResetPasswordViewModel(IResetPassword _service)
        {
            resetPasswordService = _service;
            emailAddress = string.Empty;
            statusMessage = string.Empty;
        }
    }
}
