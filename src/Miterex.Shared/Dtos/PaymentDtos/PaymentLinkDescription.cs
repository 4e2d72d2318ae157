/*
 * Display form of a payment link for the payer. Montante and DataSent are text, and IsExpired and
 * Success are flags set by the filling code.
 */
namespace Miterex.Shared.Dtos.PaymentDtos;

public class PaymentLinkDescription
{
    public bool IsPaid { get; set; }
    public string Message { get; set; } = string.Empty;
    public string Montante { get; set; } = string.Empty;
    public string NomeSender { get; set; } = string.Empty;
    public string DataSent { get; set; } = string.Empty;
    public string Foto { get; set; }  = string.Empty;
    public bool IsExpired { get; set; }
    public bool Success { get; set; }
}
