/*
 * Backs a change-password form. It checks that the current and new passwords are filled in, sends
 * all three fields to the password service, and on success shows the service's message in an alert
 * before returning to the profile page. On failure it shows that message through ErrorMessage
 * instead.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using System;
using Miterex.Services;

namespace Miterex.ViewModels
{
    public partial class ChangePasswordViewModel : ObservableObject
    {
        IChangePassword changePasswordService;
        public ChangePasswordViewModel(IChangePassword _service)
        {
            changePasswordService = _service;
            CurrentPassword = string.Empty;
            NewPassword = string.Empty;
            ConfirmarPassword = string.Empty;
            // Fields start as empty strings rather than null, so bindings and the whitespace
            // checks begin from "".
            ErrorMessage = string.Empty;
        }
        [ObservableProperty]
        string currentPassword;

        [ObservableProperty]
        string newPassword;

        [ObservableProperty]
        string confirmarPassword;

        [ObservableProperty]
        string errorMessage;

        [ObservableProperty]
        bool isErrorVisible;

        [ObservableProperty]
        bool isLoading;

        [RelayCommand]
        public async Task MudarPalavraPasseAsync()
        {
            // Only the current and new passwords are required here; the confirmation is passed to
            // the service exactly as entered.
            if (string.IsNullOrWhiteSpace(CurrentPassword) || string.IsNullOrWhiteSpace(NewPassword))
            {
                IsErrorVisible = true;
                ErrorMessage = "Por favor, preencha todos os campos.";
                return;
            }

            IsLoading = true;
            IsErrorVisible = false;

            var response = await changePasswordService.MudarPalavraPasseAsync(CurrentPassword, NewPassword, ConfirmarPassword);

            IsLoading = false;

            if (response.Success)
            {
                // The alert is awaited before navigating, so the user dismisses it while still on
                // this page.
                await Application.Current.MainPage.DisplayAlertAsync("Miterex", response.Message, "OK");
                await Shell.Current.GoToAsync("//PerfilPage");
            }
            else
            {
                IsErrorVisible = true;
                ErrorMessage = response.Message;
            }
        }

        [RelayCommand]
        public async Task AnularAsync() 
        {
            // Cancelling navigates away without calling the service, and the entered values stay
            // in this view model.
            await Shell.Current.GoToAsync("//PerfilPage");
        }
    }
}
