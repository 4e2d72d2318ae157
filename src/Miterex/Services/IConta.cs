/*
 * Reads the balance, the account types and the extra user info, and saves extra user info. Also
 * changes the photo and pages through transactions.
 */
using Miterex.Shared.Dtos;

namespace Miterex.Services;

public interface IConta
{
    Task<BalancePayload> GetContaInfoAsync();
    Task<IList<ContaNameDto>> GetAllUserAccountTypeAsync();
    Task<string> MudarFotoAsync();
    Task<UserAdicionalInfo> GetUserInformationAsync();
    Task<RespostaStatus> AddInfoComplemetarAsync(UserAdicionalInfo adicionalInfo);
    /// <summary>
    /// pageNumber and pageSize pick out one page of transactions, returned inside a PagedResult.
    /// </summary>
    Task<PagedResult<TransationDto>> GetTransationsAsync(int pageNumber, int pageSize);
}
