/*
 * Binds to a LoginViewModel and, each time the page appears, queues a focus on NomeInput after a
 * 50 ms wait on the dispatcher.
 */
using Miterex.ViewModels;

namespace Miterex.Views;

public partial class RegisterPage : ContentPage
{
    public RegisterPage(LoginViewModel viewModel)
    {
        InitializeComponent();
        BindingContext = viewModel;
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
        Dispatcher.Dispatch(async () =>
        {
            await Task.Delay(50);
            NomeInput.Focus();
        });
    }
}
