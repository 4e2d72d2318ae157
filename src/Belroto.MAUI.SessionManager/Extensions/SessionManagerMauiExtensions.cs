/*
 * Provides a MauiAppBuilder extension method that returns the same builder unchanged, allowing
 * chaining.
 */
using Microsoft.Maui.Hosting;

namespace Belroto.MAUI.SessionManager.Extensions
{
    public static class SessionManagerMauiExtensions
    {
        public static MauiAppBuilder UseSessionManagerLifecycle(this MauiAppBuilder builder)
        {
            return builder;
        }
    }
}
