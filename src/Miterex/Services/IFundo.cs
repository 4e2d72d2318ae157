/*
 * Adds funds of a decimal amount, returning a ResposnseAddFundo rather than a RespostaStatus.
 */
using Miterex.Shared.Dtos;
namespace Miterex.Services
{
    public interface IFundo
    {
       Task<ResposnseAddFundo> AdicionarFundoAsync(decimal montante);
    }
}
