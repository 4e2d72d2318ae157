/*
 * Requests a password reset for the given email address.
 */
using Miterex.Shared.Dtos;
namespace Miterex.Services;

public interface IResetPassword
{
    Task<RespostaStatus> ResetPasswordAsync(string email);
}
