// Stand-in for the The49.Maui.BottomSheet package, which no registry here serves: only the members
// that Miterex calls. A shown sheet is presented over the current page as a modal page that holds
// it, and dismissing it removes that page.
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Hosting;

[assembly: XmlnsDefinition("https://schemas.the49.com/dotnet/2023/maui", "The49.Maui.BottomSheet")]

namespace The49.Maui.BottomSheet
{
    public static class AppBuilderExtensions
    {
        public static MauiAppBuilder UseBottomSheet(this MauiAppBuilder builder) => builder;
    }

    public class BottomSheet : ContentView
    {
        private ContentPage? _host;

        public Color? HandleColor { get; set; }
        public bool HasHandle { get; set; }
        public bool IsCancelable { get; set; } = true;

        public Task ShowAsync(bool animated = true)
        {
            var window = Application.Current!.Windows[0];
            _host = new ContentPage { Content = this };
            return window.Page!.Navigation.PushModalAsync(_host, animated);
        }

        public async Task DismissAsync(bool animated = true)
        {
            if (_host == null)
                return;
            // The window's navigation, not the Shell's: a real sheet is no Shell route, and Shell's
            // modal pop re-resolves the route (ambiguous over a pushed page, as MainPage/CarregadorPage).
            var navigation = Application.Current!.Windows[0].Navigation;
            if (navigation.ModalStack.LastOrDefault() == _host)
                await navigation.PopModalAsync(animated);
            _host = null;
        }
    }
}
