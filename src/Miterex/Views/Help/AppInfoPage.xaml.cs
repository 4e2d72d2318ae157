/*
 * Code-behind for a page whose constructor only loads its XAML layout.
 */
using Microsoft.Maui.Controls;

namespace Miterex.Views.Help
{
	public partial class AppInfoPage : ContentPage
	{
		public AppInfoPage()
		{
			InitializeComponent();
		}
	}
}
