/*
 * Hosts the MAUI app as the Android launcher activity. Every user interaction on the activity
 * extends the session through the shared SessionManager instance. A private helper sets the status
 * bar colour and picks light or dark status bar icons, choosing the method by Android API level.
 */
using Android.App;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.Core.OS;
using Microsoft.Maui.Storage;
using Belroto.MAUI.SessionManager;
using System.Runtime;
using Miterex.Services;

namespace Miterex
{
    /// <summary>
    /// The listed configuration changes reach the running activity instead of recreating it, so
    /// rotation, dark-mode or density changes keep the current MAUI page state.
    /// </summary>
    [Activity(
    Theme = "@style/Maui.SplashTheme",
    MainLauncher = true,
    LaunchMode = LaunchMode.SingleTop,
    ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation | ConfigChanges.UiMode | ConfigChanges.ScreenLayout | ConfigChanges.SmallestScreenSize | ConfigChanges.Density,
   WindowSoftInputMode = SoftInput.AdjustResize
    )]
    public class MainActivity : MauiAppCompatActivity
    {
        protected override void OnCreate(Bundle? savedInstanceState)
        {           
            base.OnCreate(savedInstanceState);
        }



        
        /// <summary>
        /// Android calls this for each key, touch or trackball event sent to the activity, before
        /// the event is dispatched.
        /// </summary>
        public override void OnUserInteraction()
        {
            base.OnUserInteraction();
            SessionManager.Instance.ExtendSession();
        }

        /// <summary>
        /// hexColor must be a string Color.ParseColor accepts, such as "#RRGGBB", or the call
        /// throws; lightStatusBar true asks for dark icons on a light bar.
        /// </summary>
        private void SetStatusBarColor(string hexColor, bool lightStatusBar)
        {
            if ((int)Build.VERSION.SdkInt >= 21)
            {
                var window = Window;
                window.SetStatusBarColor(Android.Graphics.Color.ParseColor(hexColor));

                // API 30 and later use the WindowInsetsController; older versions fall back to the
                // SystemUiVisibility flags on the decor view.
                if ((int)Build.VERSION.SdkInt >= (int)BuildVersionCodes.R)
                {
                    var insetsController = window.InsetsController;
                    if (insetsController != null)
                    {
                        // The second argument is a mask: only the LightStatusBars bit changes, so
                        // passing 0 as the value clears it.
                        if (lightStatusBar)
                            insetsController.SetSystemBarsAppearance(
                                (int)WindowInsetsControllerAppearance.LightStatusBars,
                                (int)WindowInsetsControllerAppearance.LightStatusBars);
                        else
                            insetsController.SetSystemBarsAppearance(0, (int)WindowInsetsControllerAppearance.LightStatusBars);
                    }
                }
                else
                {
                    var decorView = window.DecorView;
                    var systemUiFlags = decorView.SystemUiVisibility;

                    // Only the LightStatusBar bit is set or cleared, so the other visibility flags
                    // keep their values.
                    if (lightStatusBar)
                        systemUiFlags |= (StatusBarVisibility)SystemUiFlags.LightStatusBar;
                    else
                        systemUiFlags &= ~(StatusBarVisibility)SystemUiFlags.LightStatusBar;

                    decorView.SystemUiVisibility = systemUiFlags;
                }
            }
        }


    }
}
