/*
 * Request to add funds: an amount, a description, provider and reference strings, and TipoConta as
 * an int, which ContaRequest holds as a string.
 */
namespace Miterex.Shared.Dtos;

public class RequestAddFundo
{
    public decimal Montante { get; set; }
    public string Descricao { get; set; } = string.Empty;

    public string Provedor { get; set; } = string.Empty;

    public string Referencia { get; set; } = string.Empty;
    public int TipoConta { get; set; }
}
