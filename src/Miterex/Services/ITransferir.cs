/*
 * Transfers a decimal amount, with a description, to a recipient identified by email or by QR
 * code.
 */
using Miterex.Shared.Dtos;

namespace Miterex.Services
{
    public interface ITransferir
    {
        Task<RespostaStatus> TranferirMoneyWithEmailAsync(string email, decimal montante, string descricao);
        Task<RespostaStatus> TranferirWithQrCodeAsync(string qrCode, decimal montante, string descricao);
    }
}
