/*
 * Code-behind for a MAUI resource dictionary whose entries come from XAML.
 */
namespace Miterex.Resources.Styles
{
    public partial class ModernButtonStyles : Microsoft.Maui.Controls.ResourceDictionary
    {
        public ModernButtonStyles()
        {
            // Fills this dictionary from its XAML; without it, the dictionary stays empty.
            InitializeComponent();
        }
    }
}
