using Miterex.ViewModels;

namespace Miterex.Views;

public partial class SucessoPaymentLinkPage : ContentPage
{
    public SucessoPaymentLinkPage(PaymentViewModel viewModel)
    {
        InitializeComponent();
        BindingContext = viewModel;
    }

    protected override async void OnAppearing()
    {
        base.OnAppearing();

        // The QR image carries the PaymentId and SessionId that GerarLink stored before navigating here.
        await ((PaymentViewModel)BindingContext).LoadQrCodeAsync();
    }
}
