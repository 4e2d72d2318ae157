/*
 * Binds the sign-in page to the LoginViewModel passed in.
 */
using Miterex.ViewModels;

namespace Miterex.Views;

public partial class LoginPage : ContentPage
{
    public LoginPage(LoginViewModel viewModel)
    {
        InitializeComponent();
        BindingContext = viewModel;
    }
}
