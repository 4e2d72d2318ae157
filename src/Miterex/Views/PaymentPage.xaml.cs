/*
 * Page whose only code binds it to the PaymentViewModel it receives.
 */
using Miterex.ViewModels;

namespace Miterex.Views;

public partial class PaymentPage : ContentPage
{
    public PaymentPage(PaymentViewModel viewModel)
    {
        InitializeComponent();
        BindingContext = viewModel;
    }
}
