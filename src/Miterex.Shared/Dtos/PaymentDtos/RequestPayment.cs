/*
 * Identifies a payment by an id and a session id, both text.
 */
namespace Miterex.Shared.Dtos.PaymentDtos;

public class RequestPayment
{
    public string Id { get; set; } = string.Empty;
    public string SessionId { get; set; } = string.Empty;
}
