using System.Net;
using System.Net.Http.Headers;
using Miterex.Services;

namespace Miterex.Handlers;

/// <summary>
/// Puts the stored access token on every request. When the server answers 401, the token is
/// refreshed once and the request is sent again with the new one.
/// </summary>
public class AuthHeaderHandler : DelegatingHandler
{
    private readonly ITokenStore _tokenStore;

    public AuthHeaderHandler(ITokenStore tokenStore)
    {
        _tokenStore = tokenStore;
    }

    protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
    {
        // The body is kept so that the retry can send it again.
        byte[]? body = request.Content == null ? null : await request.Content.ReadAsByteArrayAsync(cancellationToken);

        await SetTokenAsync(request);
        var response = await base.SendAsync(request, cancellationToken);

        if (response.StatusCode != HttpStatusCode.Unauthorized || !await _tokenStore.RefreshTokenAsync())
            return response;

        var retry = new HttpRequestMessage(request.Method, request.RequestUri);
        if (body != null)
        {
            retry.Content = new ByteArrayContent(body);
            foreach (var header in request.Content!.Headers)
                retry.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
        }
        response.Dispose();
        await SetTokenAsync(retry);
        return await base.SendAsync(retry, cancellationToken);
    }

    private async Task SetTokenAsync(HttpRequestMessage request)
    {
        var token = await _tokenStore.GetAccessTokenAsync();
        if (!string.IsNullOrWhiteSpace(token))
            request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token);
    }
}
