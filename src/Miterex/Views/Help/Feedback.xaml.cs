using Microsoft.Maui.Controls;

namespace Miterex.Views.Help
{
	public partial class Feedback : ContentPage
	{
		/// <summary>
		/// x:Class ties this class to FeedbackPage.xaml despite the differing names.
		/// </summary>
		public Feedback()
		{
			InitializeComponent();
		}
	}
}
