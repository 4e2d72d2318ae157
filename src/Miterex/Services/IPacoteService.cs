/*
 * Lists mobile packages, and pays for or checks a top-up given a package id, phone number and
 * amount.
 */
using Miterex.Shared.Dtos;
using Miterex.Shared.Dtos.Pacotes;

namespace Miterex.Services
{
    public interface IPacoteService
    {
        Task<IList<PacoteMovelDto>> GetPacotesAsync();
        Task<RespostaStatus> PagarAsync(int pacoteId, string telefone, decimal montante);
        Task<RespostaStatus> VarificarCarregamentoAsync(int pacoteId, string telefone, decimal montante);
    }
}
