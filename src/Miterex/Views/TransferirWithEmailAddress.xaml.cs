/*
 * Binds the page to the given view model, validates the email once its input loses focus, and
 * focuses that input 50 ms after the page appears.
 */
using Miterex.ViewModels;
namespace Miterex.Views;

public partial class TransferirWithEmailAddress : ContentPage
{
	public TransferirWithEmailAddress(TransferenciaViewModel viewModel)
	{
		InitializeComponent();

		BindingContext = viewModel;
	}

    /// <summary>
    /// If the binding context is not a TransferenciaViewModel, the cast gives null and no
    /// validation runs.
    /// </summary>
    private void EmailInput_Unfocused(object sender, FocusEventArgs e)
    {
        (BindingContext as TransferenciaViewModel)?.ValidateEmailAddressAsync();
    }

    protected override async void OnAppearing()
    {
        base.OnAppearing();

        Dispatcher.Dispatch(async () => {
            await Task.Delay(50);
            EmailInput.Focus();
        });
    }
}
