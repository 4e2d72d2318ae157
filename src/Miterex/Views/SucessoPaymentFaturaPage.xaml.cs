/*
 * Binds this page to a FaturaViewModel, the same type that DetalheFaturaPage and FaturaPage use.
 */
using Miterex.ViewModels;

namespace Miterex.Views;

public partial class SucessoPaymentFaturaPage : ContentPage
{
    public SucessoPaymentFaturaPage(FaturaViewModel viewModel)
    {
        InitializeComponent();
        BindingContext = viewModel;
    }
}
