/*
 * Defines a page whose constructor only builds its markup-declared UI.
 */
using Microsoft.Maui.Controls;
using The49.Maui.BottomSheet;

namespace Miterex.Views.Help;

public partial class HelpPage : ContentPage
{
    public HelpPage()
    {
        InitializeComponent();
    }
}
