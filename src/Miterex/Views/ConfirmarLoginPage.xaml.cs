using Miterex.ViewModels;

namespace Miterex.Views;

/// <summary>
/// Pantalla de confirmación de login con TOTP
/// </summary>
[QueryProperty(nameof(Hash), "hash")]
public partial class ConfirmarLoginPage : ContentPage
{
    private readonly TotpViewModel _vm;
    
    /// <summary>
    /// Hash de la sesión pendiente
    /// </summary>
    public string Hash { get; set; } = string.Empty;
    
    public ConfirmarLoginPage(TotpViewModel viewModel)
    {
        InitializeComponent();
        BindingContext = _vm = viewModel;
    }
    
    protected override async void OnAppearing()
    {
        base.OnAppearing();
        
        // Without a navigation hash the view model keeps its old hash and the boxes stay as they
        // were.
        if (string.IsNullOrWhiteSpace(Hash))
            return;
        
        _vm.Hash = Hash;
        // ClearValue below empties the entries but not the view model's boxes, whose old code
        // would be validated as soon as the first new digit is typed.
        _vm.ClearCommand.Execute(null);

        // Queued on the UI thread so every appearance starts with empty boxes and the cursor in
        // the first.
        Dispatcher.Dispatch(async () =>
        {
            await Task.Delay(50); // da tiempo al layout
        
            Box1.ClearValue(Entry.TextProperty);
            Box2.ClearValue(Entry.TextProperty);
            Box3.ClearValue(Entry.TextProperty);
            Box4.ClearValue(Entry.TextProperty);
            Box5.ClearValue(Entry.TextProperty);
            Box6.ClearValue(Entry.TextProperty);

            Box1.Focus();
        });
    }
}
