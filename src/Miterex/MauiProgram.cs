using CommunityToolkit.Maui;
using Microsoft.Extensions.Logging;
using Microsoft.Maui.LifecycleEvents;
using Plugin.Maui.Audio;
using The49.Maui.BottomSheet;
using Miterex.Services;
using Miterex.ViewModels;
using Miterex.Views;
using ZXing.Net.Maui.Controls;
using Syncfusion.Maui.Toolkit.Hosting;

namespace Miterex
{
    public static class MauiProgram
    {
        public static MauiApp CreateMauiApp()
        {

            var culture = new System.Globalization.CultureInfo("pt-CV");

            System.Globalization.CultureInfo.DefaultThreadCurrentCulture = culture;
            System.Globalization.CultureInfo.DefaultThreadCurrentUICulture = culture;


            

            var builder = MauiApp.CreateBuilder();
            builder
                .UseMauiApp<App>()
                .UseMauiCommunityToolkit()
                .ConfigureSyncfusionToolkit()
                .UseBarcodeReader()
                .UseBottomSheet()
                .ConfigureFonts(fonts =>
                {
                    fonts.AddFont("OpenSans-Regular.ttf", "OpenSansRegular");
                    fonts.AddFont("OpenSans-Semibold.ttf", "OpenSansSemibold");
                    fonts.AddFont("MaterialIcons-Regular.ttf", "MaterialIconsRegular");
                    
                });

            

            builder.Services.AddTransient<Handlers.AuthHeaderHandler>();
            builder.Services.AddSingleton<Services.ITokenStore, Services.SecureStorageTokenStore>();

            builder.Services.AddHttpClient<IConta, ContaService>()
                  .AddApiConfiguration();

            builder.Services.AddTransient<MainPage>();
            
            builder.Services.AddSingleton<HomeViewModel>();

            builder.Services.AddSingleton<TransactionsPage>();
            builder.Services.AddSingleton<TransactionsViewModel>();



            builder.Services.AddHttpClient<IAuthService, AuthService>()
                  .AddApiConfiguration();

            builder.Services.AddSingleton<LoginPage>();
            builder.Services.AddSingleton<RegisterPage>();
            builder.Services.AddSingleton<LoginViewModel>();
            builder.Services.AddSingleton<AppShell>();


            builder.Services.AddHttpClient<IEnviarDinheiro, EnviarDinheiroService>()
                  .AddApiConfiguration();
            builder.Services.AddSingleton<EnviarDinheiroPage>();
            builder.Services.AddSingleton<EnviarDinheiroViewModel>();

            


            builder.Services.AddSingleton<PerfilPage>();
            builder.Services.AddSingleton<PerfilViewModel>();

            

            builder.Services.AddHttpClient<ICarregador, CarregadorService>()
                  .AddApiConfiguration();
            builder.Services.AddSingleton<CarregadorPage>();
            builder.Services.AddSingleton<CarregadorViewModel>();


            builder.Services.AddHttpClient<IReembolso, ReembolsoService>()
                   .AddApiConfiguration();
            builder.Services.AddSingleton<ReembolsoPage>();
            builder.Services.AddSingleton<ReembolsoViewModel>();


            //Carregar Cliente
            builder.Services.AddHttpClient<ICarregarCliente, CarregarClienteService>()
                .AddApiConfiguration();
            builder.Services.AddSingleton<CarregarWithEmailAddress>();
            builder.Services.AddSingleton<CarregarWithQrCode>();
            builder.Services.AddSingleton<CarregarClienteViewModel>();


            //Transferir
            builder.Services.AddHttpClient<ITransferir, TransferirService>()
                .AddApiConfiguration();
            builder.Services.AddSingleton<TransferirWithEmailAddress>();
            builder.Services.AddSingleton<TransferirWithQrCodePage>();
            builder.Services.AddSingleton<TransferenciaViewModel>();



            //FuncionalidadesFundo
            builder.Services.AddHttpClient<IFundo, FundoService>()
                   .AddApiConfiguration();
            builder.Services.AddSingleton<FundoPage>();
            builder.Services.AddSingleton<FundoViewModel>();


            //ChangePassword
            builder.Services.AddHttpClient<IChangePassword, ChangePasswordService>()
                .AddApiConfiguration();
            builder.Services.AddSingleton<ChangePasswordPage>();
            builder.Services.AddSingleton<ChangePasswordViewModel>();



            //ResetPassword
            builder.Services.AddHttpClient<IResetPassword, ResetPasswordService>()
                .AddApiConfiguration();
            builder.Services.AddSingleton<ResetPasswordPage>();
            builder.Services.AddSingleton<ResetPasswordViewModel>();


            // Code Verification
            builder.Services.AddSingleton<EditarInfoPage>();
            builder.Services.AddSingleton<EditarInfoViewModel>();


            builder.Services.AddSingleton<ConfirmarEmailPage>();

            builder.Services.AddTransient<TotpViewModel>();
            builder.Services.AddSingleton<ConfirmarLoginPage>();


            //Payments
            builder.Services.AddHttpClient<IPaymentService, PaymentService>()
                .AddApiConfiguration();

            builder.Services.AddSingleton<PaymentPage>();
            builder.Services.AddSingleton<PaymentViewModel>();
            builder.Services.AddSingleton<SucessoPaymentLinkPage>();
            builder.Services.AddSingleton<PaymentDetailPage>();



            //Faturacoes
            builder.Services.AddHttpClient<IFaturaService, FaturaService>()
                .AddApiConfiguration();

            builder.Services.AddSingleton<FaturaPage>();
            builder.Services.AddSingleton<DetalheFaturaPage>();
            builder.Services.AddSingleton<SucessoPaymentFaturaPage>();
            builder.Services.AddSingleton<FaturaViewModel>();


            //Pacotes
            builder.Services.AddHttpClient<IPacoteService, PacoteService>()
                .AddApiConfiguration();

            builder.Services.AddSingleton<CarregarMovelPage>();
            builder.Services.AddSingleton<CarregarMovelDetalhePage>();
            builder.Services.AddSingleton<CarregarMovelViewModel>();


            //Menu
            builder.Services.AddSingleton<MenuPage>();
            builder.Services.AddSingleton<MenuViewModel>();


            builder.Services.AddSingleton<Views.MultiChoiceImageButton>();
            builder.Services.AddSingleton<MuiltiChoiceViewModel>();


            Microsoft.Maui.Handlers.EntryHandler.Mapper.AppendToMapping("Borderless", (handler, view) =>
            {
#if ANDROID
        handler.PlatformView.Background = null;
        handler.PlatformView.SetBackgroundColor(Android.Graphics.Color.Transparent);
#endif
            });

            return builder.Build();
        }
    }
}
