/*
 * Binds the page to the ChangePasswordViewModel passed to its constructor; no other logic.
 */
using Miterex.ViewModels;

namespace Miterex.Views;

public partial class ChangePasswordPage : ContentPage
{
    public ChangePasswordPage(ChangePasswordViewModel viewModel)
    {
        InitializeComponent();
        BindingContext = viewModel;
    }
}
