/*
 * Fetches merchants as int-string pairs, validates a bill by entity, reference and amount, and
 * pays it. PagarAsync also takes a separate int id.
 */
using Miterex.Shared.Dtos;
using Miterex.Shared.Dtos.Faturas;
namespace Miterex.Services
{
    public interface IFaturaService
    {
        Task<IList<KeyValuePair<int, string>>> GetComerciantesAsync();
        Task<RespostaValidateFatura> ValidarAsync(int entidade, string referencia, decimal montante, string descricao);
        Task<RespostaStatus> PagarAsync(int id, int entidadeId, string referencia, decimal montante, string descricao);
    }
}
