/*
 * Page for entering an email address: validates the address through the bound view model when the
 * field loses focus, and on each appearance focuses the email field and clears the description
 * field.
 */
using The49.Maui.BottomSheet;
using Microsoft.Maui.Controls;
using Miterex.ViewModels;

namespace Miterex.Views;

public partial class CarregarWithEmailAddress : ContentPage
{
    public CarregarWithEmailAddress(CarregarClienteViewModel viewModel)
    {
        InitializeComponent();

        BindingContext = viewModel;
    }

    /// <summary>
    /// Does nothing if the binding context is not a CarregarClienteViewModel.
    /// </summary>
    private void EmailInput_Unfocused(object sender, FocusEventArgs e)
    {
        (BindingContext as CarregarClienteViewModel)?.ValidateEmailAddressAsync();
    }

    protected override async void OnAppearing()
    {
        base.OnAppearing();

        // This runs on the dispatcher after a 50 ms delay, so it happens after OnAppearing has
        // returned.
        Dispatcher.Dispatch(async () =>
        {
            await Task.Delay(50);
            EmailInput.Focus();
            InputDescricao.Text = string.Empty;
        });
    }
}
