/*
 * Carries an account's balance check and its transactions together in one response. Balance is
 * preformatted text, not a number.
 */
namespace Miterex.Shared.Dtos;

public class BalancePayload
{
    public bool Success { get; set; }
    public bool IsSaldoValid { get; set; }
    public int ContaId { get; set; }
    public string Balance { get; set; } = string.Empty;
    public IList<TransationDto> Transactions { get; set; } = new List<TransationDto>();
}
