/*
 * Checks whether a user exists for a code and refunds by QR code, with the transaction type and
 * method as ints.
 */
using Miterex.Shared.Dtos;
namespace Miterex.Services
{
    public interface IReembolso
    {
        Task<ExisteUserDto> VerificarExistenciaUtilizadorAsync(string code);
        Task<RespostaStatus> ReembolsarAsync(string qrCode, decimal montante, string descricao, int tipoTransaction, int metodoUsado);
    }
}
