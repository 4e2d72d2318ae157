/*
 * Answer to creating a payment link: success flag, message, the link itself, and the payment and
 * session ids.
 */
namespace Miterex.Shared.Dtos.PaymentDtos;

public class ResponsePaymentLink
{
    public bool Success { get; set; }
    public string Message { get; set; } = string.Empty;
    public string Link { get; set; } = string.Empty;
    public string PaymentId { get; set; } = string.Empty;
    public string SessionId { get; set; } = string.Empty;
}
