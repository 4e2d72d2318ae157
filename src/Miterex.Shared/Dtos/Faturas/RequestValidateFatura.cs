/*
 * Bill lookup request: user and merchant ids, a reference, a decimal amount and a description;
 * text fields start empty.
 */
namespace Miterex.Shared.Dtos.Faturas;

public class RequestValidateFatura
{
    public int UserId { get; set; }
    public int EntidadeId { get; set; }
    public string Referencia { get; set; } = string.Empty;
    public decimal Montante { get; set; }
    public string Descricao { get; set; } = string.Empty;
}
