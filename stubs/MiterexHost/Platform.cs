// Stand-in for the Android host (the platform's part), not the app: the handlers that put the
// app's services on the Window and on each Shell (Shell resolves routed pages and tab pages from
// its handler's MauiContext), the named font sizes, and the service provider that answers the alert hook as a user would.
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Handlers;

namespace MiterexHost;

internal sealed class HostWindowHandler() : ElementHandler<IWindow, object>(new PropertyMapper<IWindow, HostWindowHandler>())
{
    protected override object CreatePlatformElement() => new();
}

internal sealed class HostShellHandler() : ViewHandler<Shell, object>(new PropertyMapper<Shell, HostShellHandler>())
{
    protected override object CreatePlatformView() => new();
}

/// <summary>Android's named font sizes (FontSize="Medium" in XAML), a platform dependency service.</summary>
internal sealed class HostFontNamedSizeService : IFontNamedSizeService
{
    public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => size switch
    {
        NamedSize.Micro => 10, NamedSize.Small => 14, NamedSize.Medium => 17, NamedSize.Large => 22,
        NamedSize.Body => 16, NamedSize.Caption => 12, NamedSize.Header => 96, NamedSize.Subtitle => 16,
        NamedSize.Title => 24, _ => 14,
    };
}

/// <summary>The app's services, plus the platform's answer to DisplayAlertAsync.</summary>
internal sealed class HostServices(IServiceProvider app, Phone phone) : IServiceProvider, IKeyedServiceProvider
{
    private const string AlertKey = "Microsoft.Maui.Controls.DisplayAlert";

    public object? GetService(Type serviceType) => app.GetService(serviceType);

    public object? GetKeyedService(Type serviceType, object? serviceKey) =>
        AlertKey.Equals(serviceKey) && serviceType == typeof(Func<Page, AlertArguments, Task<bool>>)
            ? new Func<Page, AlertArguments, Task<bool>>(phone.Alert)
            : (app as IKeyedServiceProvider)?.GetKeyedService(serviceType, serviceKey);

    public object GetRequiredKeyedService(Type serviceType, object? serviceKey) =>
        GetKeyedService(serviceType, serviceKey)
            ?? throw new InvalidOperationException($"No service for type '{serviceType}' and key '{serviceKey}'.");
}
