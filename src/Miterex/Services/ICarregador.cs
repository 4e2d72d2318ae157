/*
 * Fetches a list of user views and loads a decimal amount, with a description, for a given id.
 */
using Miterex.Shared.Dtos;
namespace Miterex.Services
{
    public interface ICarregador
    {
        Task<IList<UtilizadorViewDto>> GetCarregadoresAsync();
        Task<RespostaStatus> CarregarAsync(string id, decimal montante, string descricao);
    }
}
