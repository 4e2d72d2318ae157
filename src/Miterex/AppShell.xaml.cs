/*
 * Sets up shell navigation by registering page routes by name, so other code can navigate with
 * strings such as "LoginPage". Navigation events are routed to a handler that is hooked up in the
 * constructor.
 */
using Miterex.Views;
using Miterex.Views.Help;

namespace Miterex;

public partial class AppShell : Shell
{
    public AppShell()
    {
        InitializeComponent();

        // Subscribing here means every shell navigation, including the start-up redirect in App,
        // raises OnShellNavigating before it happens.
        Navigating += OnShellNavigating;

        // Registar rotas para navegação programática
        Routing.RegisterRoute(nameof(MainPage), typeof(MainPage));
        // nameof makes each route string equal to the class name, so renaming a page class also
        // renames its route and breaks any GoToAsync call still using the old string. Each name
        // must stay unique, because registering the same route twice throws.
        Routing.RegisterRoute(nameof(TransactionsPage), typeof(TransactionsPage));
        Routing.RegisterRoute(nameof(ReadQrCode), typeof(ReadQrCode));
        Routing.RegisterRoute(nameof(LoginPage), typeof(LoginPage));
        Routing.RegisterRoute(nameof(SuccessPage), typeof(SuccessPage));
        Routing.RegisterRoute(nameof(RegisterPage), typeof(RegisterPage));
        Routing.RegisterRoute(nameof(EnviarDetalhePage), typeof(EnviarDetalhePage));
        Routing.RegisterRoute(nameof(EnviarDinheiroPage), typeof(EnviarDinheiroPage));
        Routing.RegisterRoute(nameof(CarregadorPage), typeof(CarregadorPage));
        Routing.RegisterRoute(nameof(ReembolsoPage), typeof(ReembolsoPage));
        Routing.RegisterRoute(nameof(CarregarWithEmailAddress), typeof(CarregarWithEmailAddress));
        Routing.RegisterRoute(nameof(CarregarWithQrCode), typeof(CarregarWithQrCode));
        Routing.RegisterRoute(nameof(TransferirWithEmailAddress), typeof(TransferirWithEmailAddress));
        Routing.RegisterRoute(nameof(TransferirWithQrCodePage), typeof(TransferirWithQrCodePage));
        Routing.RegisterRoute(nameof(FundoPage), typeof(FundoPage));
        Routing.RegisterRoute(nameof(WebViewPage), typeof(WebViewPage));
        Routing.RegisterRoute(nameof(ChangePasswordPage), typeof(ChangePasswordPage));
        Routing.RegisterRoute(nameof(ResetPasswordPage), typeof(ResetPasswordPage));
        Routing.RegisterRoute(nameof(EditarInfoPage), typeof(EditarInfoPage));
        Routing.RegisterRoute(nameof(PerfilPage), typeof(PerfilPage));
        Routing.RegisterRoute(nameof(ConfirmarEmailPage), typeof(ConfirmarEmailPage));
        Routing.RegisterRoute(nameof(ConfirmarLoginPage), typeof(ConfirmarLoginPage));
        Routing.RegisterRoute(nameof(PaymentPage), typeof(PaymentPage));
        Routing.RegisterRoute(nameof(PaymentDetailPage), typeof(PaymentDetailPage));
        Routing.RegisterRoute(nameof(SucessoPaymentLinkPage), typeof(SucessoPaymentLinkPage));
        Routing.RegisterRoute(nameof(FaturaPage), typeof(FaturaPage));
        Routing.RegisterRoute(nameof(DetalheFaturaPage), typeof(DetalheFaturaPage));
        Routing.RegisterRoute(nameof(SucessoPaymentFaturaPage), typeof(SucessoPaymentFaturaPage));
        Routing.RegisterRoute(nameof(CarregarMovelPage), typeof(CarregarMovelPage));
        Routing.RegisterRoute(nameof(CarregarMovelDetalhePage), typeof(CarregarMovelDetalhePage));
        Routing.RegisterRoute(nameof(MenuPage), typeof(MenuPage));
        // The Views.Help qualification picks the help page type from that namespace, while the
        // route string stays the plain name "HelpPage".
        Routing.RegisterRoute(nameof(HelpPage), typeof(Views.Help.HelpPage));
        Routing.RegisterRoute(nameof(MultiChoiceImageButton), typeof(MultiChoiceImageButton));
    }

    /// <summary>
    /// async void is the only form that fits the event signature, so any exception thrown in this
    /// handler cannot be caught by the code that raised the event.
    /// </summary>
    private async void OnShellNavigating(object? sender, ShellNavigatingEventArgs e)
    {
    }
}
