/*
 * Gets, saves and deletes the access token, checks whether the user is authenticated, and tries a
 * refresh that reports success as a bool.
 */
namespace Miterex.Services;

public interface ITokenStore
{
    Task<string?> GetAccessTokenAsync();
    Task SaveAccessTokenAsync(string token);
    Task DeleteAccessTokenAsync();
    Task<bool> IsAuthenticatedAsync();
    Task<bool> RefreshTokenAsync();
}
