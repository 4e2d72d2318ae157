/*
 * Changes the password, given the current one, the new one and its confirmation.
 */
using Miterex.Shared.Dtos;
namespace Miterex.Services
{
    public interface IChangePassword
    {
        Task<RespostaStatus> MudarPalavraPasseAsync(string currentPassword, string newPassword, string confirmarPassword);
    }
}
