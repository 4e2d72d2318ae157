/*
 * Shell query values "code" and "tipo" fill the properties, and on appearing the page copies them
 * into the view model and focuses the amount entry.
 */
using System.Threading.Tasks;
using Miterex.ViewModels;

namespace Miterex.Views;

[QueryProperty(nameof(Code), "code")]
[QueryProperty(nameof(Tipo), "tipo")]
public partial class EnviarDetalhePage : ContentPage
{
    public string Code { get; set; } = string.Empty;
    public int Tipo { get; set; }

    public EnviarDetalhePage(EnviarDinheiroViewModel viewModel)
    {
        InitializeComponent();
        BindingContext = viewModel;
    }

    protected override async void OnAppearing()
    {
        base.OnAppearing();
        // Without a code, the view model keeps its values and no focus is requested.
        if (string.IsNullOrWhiteSpace(Code))
        {
            return;
        }
        (BindingContext as EnviarDinheiroViewModel)!.Email = Code.Split(':')[0];
        (BindingContext as EnviarDinheiroViewModel)!.Tipo = Tipo;

        // The focus call is queued and delayed 50 ms, so it runs after OnAppearing returns.
        Dispatcher.Dispatch(async () =>
        {
            await Task.Delay(50);
            montanteEntry.Focus();
        });
    }
}
