/*
 * Deposit answer: success flag, message, hash and reference, strings empty by default.
 */
namespace Miterex.Shared.Dtos;

public class ResposnseAddFundo
{
    public bool Success { get; set; }
    public string Message { get; set; } = string.Empty;
    public string Hash { get; set; } = string.Empty;
    public string Referencia { get; set; } = string.Empty;
}
