/*
 * Binds the page to the EnviarDinheiroViewModel its constructor receives; no other code.
 */
using Miterex.ViewModels;

namespace Miterex.Views;

public partial class EnviarDinheiroPage : ContentPage
{
    public EnviarDinheiroPage(EnviarDinheiroViewModel viewModel)
    {
        InitializeComponent();
        BindingContext = viewModel;
    }
}
