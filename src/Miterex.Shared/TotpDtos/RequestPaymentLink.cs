/*
 * Creates a payment link from an amount, an email and a message. Email has no initializer, so it
 * is null until set.
 */
namespace Miterex.Shared.TotpDtos;

public class RequestPaymentLink
{
    public decimal Montante { get; set; }
    public string Email { get; set; }
    public string Messsage { get; set; } = string.Empty;
}
