/*
 * Account lookup result with a numeric balance. Existe and Message report whether the account was
 * found.
 */
namespace Miterex.Shared.Dtos;

public class ContaInfoDto
{
    public int Id { get; set; }
    public decimal Balance { get; set; }
    public bool IsSaldoValid { get; set; }
    public bool Existe { get; set; }
    public string Message { get; set; } = string.Empty;
}
