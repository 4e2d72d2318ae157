/*
 * Page whose only code binds it to the ResetPasswordViewModel it receives.
 */
using Miterex.ViewModels;

namespace Miterex.Views;

public partial class ResetPasswordPage : ContentPage
{
    public ResetPasswordPage(ResetPasswordViewModel viewModel)
    {
        InitializeComponent();
        BindingContext = viewModel;
    }
}
