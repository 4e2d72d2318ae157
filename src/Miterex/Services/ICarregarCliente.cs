/*
 * Loads money onto a client found by QR code or by email address, and checks an email address on
 * its own. Both load methods require a security code.
 */
using Miterex.Shared.Dtos;
namespace Miterex.Services
{
    public interface ICarregarCliente
    {
        Task<RespostaStatus> VerificarEmailAddress(string email);
        Task<RespostaStatus> CarregarWithQrCodeAsync(string qrCode, decimal montante, string descricao, string codigoSeguranca);
        Task<RespostaStatus> CarregarClienteWithEmailAsync(string emailAddress, decimal montante, string descricao, string codigoSeguranca);
    }
}
