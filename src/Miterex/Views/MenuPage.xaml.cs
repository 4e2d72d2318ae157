/*
 * Page that receives its view model through the constructor and binds it as the page's data
 * context.
 */
using Miterex.ViewModels;

namespace Miterex.Views;

public partial class MenuPage : ContentPage
{
    private readonly MenuViewModel viewModel;

    public MenuPage(MenuViewModel vm)
    {
        InitializeComponent();
        BindingContext = viewModel = vm;
    }
}
