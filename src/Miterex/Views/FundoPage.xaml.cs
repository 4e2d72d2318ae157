/*
 * Page whose only code binds it to the given FundoViewModel.
 */
using Miterex.ViewModels;

namespace Miterex.Views;

public partial class FundoPage : ContentPage
{
    public FundoPage(FundoViewModel viewModel)
    {
        InitializeComponent();
        BindingContext = viewModel;
    }
}
