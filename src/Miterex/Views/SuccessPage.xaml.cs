/*
 * Shows an amount received as the "montante" navigation query, formatted with ToEscudos, and
 * offers a button that returns to the main page.
 */
using Miterex.Helpers;

namespace Miterex.Views;

[QueryProperty(nameof(Montante), "montante")]
public partial class SuccessPage : ContentPage
{
	public string Montante { get; set; } = string.Empty; 

	public SuccessPage()
	{
		InitializeComponent();
	}


	async void ButtonGoToMainPage_Clicked(object sender, EventArgs e) =>
		await Shell.Current.GoToAsync($"//{nameof(MainPage)}");
    protected override async void OnAppearing()
    {
		base.OnAppearing();

		// Without a query value, the label keeps its XAML default.
		if (string.IsNullOrWhiteSpace(Montante))
			return;

		LabelMontante.Text = decimal.Parse(Montante).ToEscudos();


	}
}
