/*
 * MAUI page code-behind that receives its view model through the constructor and binds to it.
 */
using Miterex.ViewModels;
using Microsoft.Maui.Controls;
using Microsoft.Maui.ApplicationModel.DataTransfer;

namespace Miterex.Views;

public partial class CarregarMovelDetalhePage : ContentPage
{
    private readonly CarregarMovelViewModel _vm;

    public CarregarMovelDetalhePage(CarregarMovelViewModel vm)
    {
        InitializeComponent();
        // One instance serves both the XAML bindings and code-behind access through _vm.
        BindingContext = _vm = vm;
    }
}
