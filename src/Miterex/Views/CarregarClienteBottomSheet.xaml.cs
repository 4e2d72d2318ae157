/*
 * Bottom sheet with three buttons for loading a client: each one first closes the sheet, then the
 * email and QR buttons navigate through Shell routes, and the close button only dismisses.
 */
using System;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using The49.Maui.BottomSheet;

namespace Miterex.Views
{
    public partial class CarregarClienteBottomSheet : BottomSheet
    {
        public CarregarClienteBottomSheet()
        {
            InitializeComponent();
        }

        private async void EnderecoEmailButton_Clicked(object? sender, EventArgs e)
        {
            // Awaiting the dismissal means the sheet has finished closing before the route change
            // starts.
            await DismissAsync();
            await Shell.Current.GoToAsync("CarregarWithEmailAddress");
        }

        private async void CodigoQrButton_Clicked(object? sender, EventArgs e)
        {
            await DismissAsync();
            // The pagina query value is handed to the ReadQrCode route.
            await Shell.Current.GoToAsync("ReadQrCode?pagina=CarregarWithQrCode");
        }

        private async void FecharButton_Clicked(object? sender, EventArgs e)
        {
            await DismissAsync();
        }
    }
}
