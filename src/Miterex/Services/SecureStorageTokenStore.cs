/*
 * Keeps the access token in the platform secure storage and renews it through the refresh
 * endpoint. Whether the user counts as authenticated depends on both the access token and a
 * separately stored TOTP key. A successful refresh overwrites both the access and refresh tokens.
 * Every method reads and writes storage directly on each call and caches no token in memory.
 */
using System.Net.Http;
using System.Net.Http.Json;
using Miterex.Shared;
using Miterex.Shared.Dtos.Logins;

namespace Miterex.Services
{
    // MAUI SecureStorage-based token store.
    public sealed class SecureStorageTokenStore : ITokenStore
    {
        private readonly HttpClient _http;
        public SecureStorageTokenStore(HttpClient _http)
        {
            this._http = _http;
        }

        const string TokenKey = "access_token";

        public async Task<string?> GetAccessTokenAsync()
        {
            return await SecureStorage.GetAsync(TokenKey);
        }

        public async Task SaveAccessTokenAsync(string token)
        {
            await SecureStorage.SetAsync(TokenKey, token);
        }

        /// <summary>
        /// Requires a non-blank access token and a non-empty totp_key; a valid token alone still
        /// reports unauthenticated.
        /// </summary>
        public async Task<bool> IsAuthenticatedAsync()
        {
            var token = await SecureStorage.GetAsync(TokenKey);
            var keyTotp = await SecureStorage.GetAsync("totp_key");
            return !string.IsNullOrWhiteSpace(token) && !string.IsNullOrEmpty(keyTotp);
        }

        /// <summary>
        /// Only the access token is removed; the refresh token and the TOTP key stay in storage.
        /// </summary>
        public Task DeleteAccessTokenAsync()
        {
            SecureStorage.Remove(TokenKey);
            return Task.CompletedTask;
        }


        public async Task<bool> RefreshTokenAsync()
        {

            // Sets a base address only when none is configured, so the relative refresh path
            // resolves on a client created without one.
            _http.BaseAddress ??= new Uri(ApiSettings.ApiBaseAddress);
            var refreshToken = await SecureStorage.GetAsync("refresh_token");

            var request = new RefreshTokenRequest
            {
                RefreshToken = refreshToken
            };

            var response = await _http.PostAsJsonAsync("api/auth/refreshToken", request);
            if (!response.IsSuccessStatusCode)
            {
                return false;
            }
            var tokens = await response.Content.ReadFromJsonAsync<RefreshTokenResponse>();
            // A success status with Success false counts as a failed refresh and leaves the stored
            // tokens untouched.
            if (tokens == null || !tokens.Success)
            {
                return false;
            }
            await SecureStorage.SetAsync(TokenKey, tokens.AccessToken);
            await SecureStorage.SetAsync("refresh_token", tokens.RefreshToken);

            return true;
        }
    };
}
