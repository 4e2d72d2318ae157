namespace Miterex;

/// <summary>
/// The server addresses. Each default is the production host; an environment variable replaces it
/// (MITEREX_API_URL, MITEREX_UPLOAD_URL).
/// </summary>
public static class ApiSettings
{
    public static string ApiBaseAddress =>
        Environment.GetEnvironmentVariable("MITEREX_API_URL") ?? "https://wallet-api.example/";

    public static string UploadBaseAddress =>
        Environment.GetEnvironmentVariable("MITEREX_UPLOAD_URL") ?? "https://uploads.example/";

    /// <summary>
    /// Every API client gets the API address and the bearer-token handler.
    /// </summary>
    public static IHttpClientBuilder AddApiConfiguration(this IHttpClientBuilder builder) =>
        builder.ConfigureHttpClient(client => client.BaseAddress = new Uri(ApiBaseAddress))
               .AddHttpMessageHandler<Handlers.AuthHeaderHandler>();
}
