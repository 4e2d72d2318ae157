// Stand-in for the CommunityToolkit.Maui package, which no registry here serves: only the members
// that Miterex calls. The status bar is the phone's, so the behaviour only keeps its settings.
using Microsoft.Maui.Controls;
using Microsoft.Maui.Hosting;
using System.Globalization;

[assembly: XmlnsDefinition("http://schemas.microsoft.com/dotnet/2022/maui/toolkit", "CommunityToolkit.Maui.Converters")]
[assembly: XmlnsDefinition("http://schemas.microsoft.com/dotnet/2022/maui/toolkit", "CommunityToolkit.Maui.Behaviors")]

namespace CommunityToolkit.Maui
{
    public static class AppBuilderExtensions
    {
        public static MauiAppBuilder UseMauiCommunityToolkit(this MauiAppBuilder builder) => builder;
    }
}

namespace CommunityToolkit.Maui.Converters
{
    public class InvertedBoolConverter : IValueConverter
    {
        public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture) => value is not true;
        public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture) => value is not true;
    }
}

namespace CommunityToolkit.Maui.Behaviors
{
    public enum StatusBarStyle { Default, LightContent, DarkContent }

    public class StatusBarBehavior : Behavior<Page>
    {
        public Microsoft.Maui.Graphics.Color? StatusBarColor { get; set; }
        public StatusBarStyle StatusBarStyle { get; set; }
    }
}
