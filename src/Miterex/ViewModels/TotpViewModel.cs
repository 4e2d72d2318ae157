/*
 * Collects a six-character one-time code, one character per box, and checks it through
 * IAuthService together with Hash. Every box change calls CheckIfComplete, so filling the last box
 * starts validation without a button press. On success it stores a flag in SecureStorage, opens
 * the main page and sets up the shared SessionManager so that expiry signs the user out and
 * returns to login. IsLoading keeps validation and resending a code from overlapping.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Belroto.MAUI.SessionManager;
using System.Text.Json;
using Miterex.Services;
using Miterex.Shared;
using Miterex.Shared.Dtos;

namespace Miterex.ViewModels
{
    public partial class TotpViewModel : ObservableObject
    {
        readonly IAuthService authService;

        // The expiry handler this view model added at its last login; SessionManager keeps its
        // handlers, so a new login replaces it instead of adding another.
        EventHandler? sessionExpiredHandler;

        [ObservableProperty]
        private string box1;

        [ObservableProperty]
        private string box2;

        [ObservableProperty]
        private string box3;

        [ObservableProperty]
        private string box4;

        [ObservableProperty]
        private string box5;

        [ObservableProperty]
        private string box6;

        [ObservableProperty]
        private string hash;

        [ObservableProperty]
        private string errorMessage;

        [ObservableProperty]
        private bool isErrorVisible;

        [ObservableProperty]
        private bool isLoading;

        public TotpViewModel(IAuthService _authService)
        {
            authService = _authService;
            hash = string.Empty;
            errorMessage = string.Empty;
        }

        /// <summary>
        /// Joins the boxes in order: "4","0","7","1","9","2" give "407192".
        /// </summary>
        public string Code =>
        $"{Box1}{Box2}{Box3}{Box4}{Box5}{Box6}";

        /// <summary>
        /// When the value of a box changes, this method gets called
        /// and the code is validated once all boxes are filled
        /// </summary>
        /// <param name="value"></param>
        partial void OnBox1Changed(string value) => CheckIfComplete();
        partial void OnBox2Changed(string value) => CheckIfComplete();
        partial void OnBox3Changed(string value) => CheckIfComplete();
        partial void OnBox4Changed(string value) => CheckIfComplete();
        partial void OnBox5Changed(string value) => CheckIfComplete();
        partial void OnBox6Changed(string value) => CheckIfComplete();

        void CheckIfComplete()
        {
            if (IsComplete())
            {
                // The task is not awaited, so the box setter returns at once while validation runs
                // on.
                ValidarTotpAsync();
            }
        }

        /// <summary>
        /// Each box must hold exactly one character; a box holding "12" fails the Length check, and
        /// no validation starts.
        /// </summary>
        bool IsComplete()
        {
            return
            !string.IsNullOrEmpty(Box1) &&
            !string.IsNullOrEmpty(Box2) &&
            !string.IsNullOrEmpty(Box3) &&
            !string.IsNullOrEmpty(Box4) &&
            !string.IsNullOrEmpty(Box5) &&
            !string.IsNullOrEmpty(Box6) &&
            Box1.Length == 1 &&
            Box2.Length == 1 &&
            Box3.Length == 1 &&
            Box4.Length == 1 &&
            Box5.Length == 1 &&
            Box6.Length == 1;
        }

        [RelayCommand]
        async Task ValidarTotpAsync()
        {
            // Rechecked because the command can also be run directly, not only from a box change.
            if (!IsComplete())
                return;

            // Ignores a call while a request is in flight, such as one from a box change during a
            // button press.
            if (IsLoading)
                return;

            IsLoading = true;
            IsErrorVisible = false;

            RespostaStatus resposta = await authService.ValidarTotpAsync(this.Code, this.Hash);

            IsLoading = false;

            if (resposta.Success)
            {
                await SecureStorage.SetAsync("totp_key", "true");
                await Shell.Current.GoToAsync("//MainPage");

                SessionManager.Instance.SessionDuration = TimeSpan.FromMinutes(10);  // 10 minutes of inactivity
                SessionManager.Instance.AlertBeforeExpiration = TimeSpan.FromMinutes(1);  // Alert at 9 minutes

                SessionManager.Instance.SessionAlert += async (s, e) =>
                {
                };

                if (sessionExpiredHandler != null)
                    SessionManager.Instance.SessionExpired -= sessionExpiredHandler;
                // On expiry, signs out through the same auth service and routes back to the login
                // page.
                sessionExpiredHandler = async (s, e) =>
                {
                    await authService.SignOutAsync();
                    await Shell.Current.GoToAsync("LoginPage");
                };
                SessionManager.Instance.SessionExpired += sessionExpiredHandler;

                // Started last, once the duration, alert lead time and handlers are set.
                await SessionManager.Instance.StartTrackSessionAsync();
            }
            else
            {
                // The typed boxes are kept, so changing one box to a new character retries
                // validation at once.
                IsErrorVisible = true;
                ErrorMessage = resposta.Message!;
            }
        }

        [RelayCommand]
        async Task ResendTotpAsync()
        {
            if (IsLoading)
                return;

            IsLoading = true;
            IsErrorVisible = false;
            RespostaStatus resposta = await authService.RequestNewOtpTotpAsync(this.Hash);

            IsLoading = false;
            // The service's message is shown whether or not the resend succeeded.
            IsErrorVisible = true;
            ErrorMessage = resposta.Message!;
            // Emptying the boxes makes IsComplete false, so these changes start no validation.
            Box1 = Box2 = Box3 = Box4 = Box5 = Box6 = string.Empty;
        }

        [RelayCommand]
        void Clear()
        {
            this.Box1 = this.Box2 = this.Box3 = this.Box4 = this.Box5 = this.Box6 = string.Empty;
        }
    }
}
