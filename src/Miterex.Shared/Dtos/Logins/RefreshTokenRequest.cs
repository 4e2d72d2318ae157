/*
 * Carries only the refresh token string being exchanged.
 */
namespace Miterex.Shared.Dtos.Logins;

public class RefreshTokenRequest
{
    public string RefreshToken { get; set; } =  string.Empty;
}
