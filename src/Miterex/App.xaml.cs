/*
 * Wraps the app in a shell window and, when it starts, sends the user to the main page or the
 * login page depending on whether the token store reports a signed-in user.
 */
using Miterex.Services;
using Miterex.Views;

namespace Miterex;

public partial class App : Application
{
    private readonly ITokenStore _tokenStore;

    public App(ITokenStore tokenStore)
    {
        InitializeComponent();
        _tokenStore = tokenStore;
        UserAppTheme = AppTheme.Light;
    }

    protected override async void OnStart()
    {
        base.OnStart();
        await SetRootPageAsync();
    }

    private async Task SetRootPageAsync()
    {
        var isAuthenticated = await _tokenStore.IsAuthenticatedAsync();
        if (isAuthenticated){
            await Shell.Current.GoToAsync("//MainPage");
        }
        else{
            // This relative route pushes the login page onto the stack and works only because
            // AppShell registers "LoginPage".
            await Shell.Current.GoToAsync("LoginPage");
        }
    }

    protected override Window CreateWindow(IActivationState? activationState) => new(new AppShell());
}
