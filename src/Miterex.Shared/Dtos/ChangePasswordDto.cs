/*
 * Holds the current password and the new one entered twice, each empty by default.
 */
namespace Miterex.Shared.Dtos;

public class ChangePasswordDto
{
    public string CurrentPassword { get; set; } = string.Empty;
    public string NewPassword { get; set; } = string.Empty;
    public string ConfirmPassword { get; set; } = string.Empty;
}
