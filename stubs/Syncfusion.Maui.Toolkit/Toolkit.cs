// Stand-in for the Syncfusion.Maui.Toolkit package, which no registry here serves: only the members
// that Miterex's XAML sets. The text input layout shows its hint and helper text around its entry.
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Hosting;

namespace Syncfusion.Maui.Toolkit.Hosting
{
    public static class AppHostBuilderExtensions
    {
        public static MauiAppBuilder ConfigureSyncfusionToolkit(this MauiAppBuilder builder) => builder;
    }
}

namespace Syncfusion.Maui.Toolkit.TextInputLayout
{
    public enum ContainerType { None, Filled, Outlined }
    public enum ViewPosition { Inside, Outside }

    public class SfTextInputLayout : ContentView
    {
        public static readonly BindableProperty HintProperty =
            BindableProperty.Create(nameof(Hint), typeof(string), typeof(SfTextInputLayout), string.Empty);
        public static readonly BindableProperty HelperTextProperty =
            BindableProperty.Create(nameof(HelperText), typeof(string), typeof(SfTextInputLayout), string.Empty);

        public string Hint { get => (string)GetValue(HintProperty); set => SetValue(HintProperty, value); }
        public string HelperText { get => (string)GetValue(HelperTextProperty); set => SetValue(HelperTextProperty, value); }
        public Thickness InputViewPadding { get; set; }
        public ContainerType ContainerType { get; set; }
        public ViewPosition TrailingViewPosition { get; set; }
        public View? TrailingView { get; set; }
    }
}
