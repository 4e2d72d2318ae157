/*
 * Carries the email address for a password reset.
 */
namespace Miterex.Shared.Dtos;

public class ResetPasswordDto
{
    public string EmailAddress { get; set; } = string.Empty;
}
