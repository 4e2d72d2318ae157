/*
 * Refresh outcome with a new access token and refresh token, empty by default.
 */
namespace Miterex.Shared.Dtos.Logins;

public class RefreshTokenResponse
{
    public bool Success { get; set; }
    public string AccessToken { get; set; } = string.Empty;
    public string RefreshToken { get; set; } = string.Empty;
}
