using Miterex.ViewModels;

namespace Miterex.Views;

public partial class SucessoPaymentLinkPage : ContentPage
{
    public SucessoPaymentLinkPage(PaymentViewModel viewModel)
    {
        InitializeComponent();
        BindingContext = viewModel;
    }
}
