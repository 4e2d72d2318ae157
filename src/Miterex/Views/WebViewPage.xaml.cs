namespace Miterex.Views;

[QueryProperty(nameof(Hash), "hash")]
[QueryProperty(nameof(Referencia), "referencia")]
public partial class WebViewPage : ContentPage
{
	public string Hash { get; set; } = string.Empty;
	public string Referencia { get; set; } = string.Empty;


	public WebViewPage()
	{
		InitializeComponent();

		PageWebView.Navigating += (s, e) =>
		{
			if (e.Url.StartsWith("maui://back"))
			{
				e.Cancel = true;

				MainThread.BeginInvokeOnMainThread(async () =>
				{
					Application.Current?.Windows[0].Page = new AppShell();
				});
			}
		};
	}

	protected override async void OnAppearing()
	{
		base.OnAppearing();

		// Without a reference, no source is set on the WebView.
		if (string.IsNullOrWhiteSpace(Referencia))
			return;

		Dispatcher.Dispatch(async () =>
		{
			await Task.Delay(10);
			string baseUrl = "https://wallet.example/";

			var webViewSource = new UrlWebViewSource
			{
				Url = $"{baseUrl}fundo?r={Referencia}&u={Hash}",
			};

			PageWebView.Source = webViewSource;
		});


	}

	protected override bool OnBackButtonPressed()
	{
		// Back steps through the web history first, and the page handles back normally only when
		// that history is empty.
		if (PageWebView.CanGoBack)
		{
			PageWebView.GoBack();
			return true;
		}

		return base.OnBackButtonPressed();
	}
}
