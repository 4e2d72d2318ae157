/*
 * Code-behind for a settings page whose content comes entirely from its XAML.
 */
using Microsoft.Maui.Controls;

namespace Miterex.Views
{
    public partial class SettingsPage : ContentPage
    {
        public SettingsPage()
        {
            InitializeComponent();
        }
    }
}
