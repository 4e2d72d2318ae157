namespace Miterex.Views {
    
    public partial class RegisterPage : global::Microsoft.Maui.Controls.ContentPage {
        
        public RegisterPage(Miterex.ViewModels.LoginViewModel viewModel) {
            this.InitializeComponent();
            this.BindingContext = viewModel;
        }

        protected override void OnAppearing() {
            base.OnAppearing();
            this.Dispatcher.Dispatch(async () => {
                await System.Threading.Tasks.Task.Delay(50);
                NomeInput.Focus();
            });
        }
    }
}
