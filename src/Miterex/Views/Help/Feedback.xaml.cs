/*
 * A MAUI content page that only loads its layout from XAML.
 */
using Microsoft.Maui.Controls;

namespace Miterex.Views.Help
{
	public partial class Feedback : ContentPage
	{
		public Feedback()
		{
			// Builds the controls declared in the paired XAML markup.
			InitializeComponent();
		}
	}
}
