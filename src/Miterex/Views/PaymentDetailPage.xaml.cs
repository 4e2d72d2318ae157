/*
 * On appearing, reads payment and session ids from the navigation code into the view model, then
 * loads the payment link detail.
 */
using Miterex.ViewModels;

namespace Miterex.Views;

[QueryProperty(nameof(Code), "code")]
public partial class PaymentDetailPage : ContentPage{
    public string Code { get; set; }
    
    public PaymentDetailPage(PaymentViewModel viewModel){
        InitializeComponent();
        BindingContext = viewModel;
    }

    protected override async void OnAppearing(){
        base.OnAppearing();

        if(!string.IsNullOrEmpty(Code) && Code.Contains("V0:") && Code.Contains("V1:"))
        {
            // A code like "V0:abc;V1:xyz" yields PaymentId "abc" and SessionId "xyz"; extra
            // separators or colons skip the assignment.
            string[] partes = Code.Split(';');
            if (partes.Length == 2) 
            {
                string[] paymentIdParte = partes[0].Split(':');
                string[] sessionIdParte = partes[1].Split(':');

                if (paymentIdParte.Length == 2 && sessionIdParte.Length == 2)
                {
                    (BindingContext as PaymentViewModel).PaymentId = paymentIdParte[1];
                   (BindingContext as PaymentViewModel).SessionId = sessionIdParte[1];
                }
            }
        }

        // Runs even when parsing fails, using whatever ids the view model already holds.
        await (BindingContext as PaymentViewModel).GetPaymentLinkDetailAsync();
    }
}
