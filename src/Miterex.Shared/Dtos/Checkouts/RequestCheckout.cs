/*
 * Starts a checkout from a merchant id and a domain.
 */
namespace Miterex.Shared.Dtos.Checkouts;

public class RequestCheckout
{
    public string ComercianteId { get; set; } =  string.Empty;
    public string Dominio { get; set; } = string.Empty;
}
