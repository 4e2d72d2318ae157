using Miterex.ViewModels;

namespace Miterex.Views;

[QueryProperty(nameof(Code), "code")]
public partial class DetalheFaturaPage : ContentPage
{
    public string Code { get; set; } = string.Empty;

    public DetalheFaturaPage(FaturaViewModel viewModel)
    {
        InitializeComponent();
        BindingContext = viewModel;
    }

    protected override async void OnAppearing()
    {
        base.OnAppearing();

        // Set only when ReadQrCode sends a scanned code; FaturaPage's Validar arrives here already validated.
        // Cleared once used, so a later appearance does not validate the same code again.
        if (string.IsNullOrEmpty(Code))
            return;

        string code = Code;
        Code = string.Empty;
        await ((FaturaViewModel)BindingContext).GetDetalhesFaturaAsync(code);
    }
}
