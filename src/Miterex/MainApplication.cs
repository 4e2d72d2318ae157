/*
 * Android application class whose runtime-called constructor precedes CreateMauiApp, which returns
 * the app built by MauiProgram.
 */
using Android.App;
using Android.Runtime;

namespace Miterex
{
    [Application]
    public class MainApplication : MauiApplication
    {
        public MainApplication(IntPtr handle, JniHandleOwnership ownership)
            : base(handle, ownership)
        {
        }

        protected override MauiApp CreateMauiApp() => MauiProgram.CreateMauiApp();
    }
}
