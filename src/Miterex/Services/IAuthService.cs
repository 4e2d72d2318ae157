/*
 * Covers sign-in, sign-out, registration, email confirmation and one-time code checks. Most
 * operations report their outcome as a RespostaStatus.
 */
using Miterex.Shared.Dtos;

namespace Miterex.Services
{
    public interface IAuthService
    {
        Task<bool> IsAuthenticatedAsync();
        Task<RespostaStatus> SignInAsync(string email, string password);
        Task SignOutAsync();
        Task<RespostaStatus> RegisterAsync(string email, string password, string nome, string telefone);
        /// <summary>
        /// Takes the code as an int, while ValidarTotpAsync takes it as a string, so callers
        /// convert it differently for each.
        /// </summary>
        Task<RespostaStatus> ConfirmarEnderecoEmailAsync(int totp, string hash);
        Task<RespostaStatus> ResendCodigoTotpAsync(string hash);
        Task<RespostaStatus> ValidarTotpAsync(string code, string userId);
        Task<RespostaStatus> RequestNewOtpTotpAsync(string userId);
    }
}
