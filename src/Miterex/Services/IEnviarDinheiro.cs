/*
 * Sends money to an email address. When tipo is omitted, it defaults to 1.
 */
using Miterex.Shared.Dtos;
namespace Miterex.Services
{
    public interface IEnviarDinheiro
    {
        Task<RespostaStatus> EnviarDinheiroComEmailAsync(string email, decimal montante, string descricao, int tipo = 1);
    }
}
