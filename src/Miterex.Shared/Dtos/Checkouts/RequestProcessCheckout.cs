/*
 * Checkout processing request: a key, domain and reference, plus Amount as text, which the
 * receiver must parse.
 */
namespace Miterex.Shared.Dtos.Checkouts;

public class RequestProcessCheckout
{
    public string Chave { get; set; } =  string.Empty;
    public string Amount { get; set; }  = string.Empty;
    public string Dominio { get; set; }  = string.Empty;
    public string Referencia { get; set; }  = string.Empty;
}
