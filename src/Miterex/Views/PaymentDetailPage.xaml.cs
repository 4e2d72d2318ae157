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
            string[] listStr1 = Code.Split(';');
            if (listStr1.Length == 2) 
            {
                // Parts are read by position, not by their labels; a value containing ':' fails
                // the length check and is ignored.
                string[] listStr2 = listStr1[0].Split(':');
                string[] listStr3 = listStr1[1].Split(':');

                if (listStr2.Length == 2 && listStr3.Length == 2)
                {
                    (BindingContext as PaymentViewModel).PaymentId = listStr2[1];
                   (BindingContext as PaymentViewModel).SessionId = listStr3[1];
                }
            }
        }

        // Runs even when the code is rejected, loading with whatever ids the view model already
        // holds.
        await (BindingContext as PaymentViewModel).GetPaymentLinkDetailAsync();
    }
}
