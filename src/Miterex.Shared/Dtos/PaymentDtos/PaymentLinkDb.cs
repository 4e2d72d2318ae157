/*
 * Row shape for a payment link, with sender and payer names and photos, amount, and timing. PaidAt
 * is nullable, so an unpaid link can lack a payment time. Expiration and Expired are two separate
 * non-nullable DateTime fields.
 */
namespace Miterex.Shared.Dtos.PaymentDtos;

public class PaymentLinkDb
{
    public int Id { get; set; }
    public bool IsPaid { get; set; }
    public string Message { get; set; } = string.Empty;
    /// <summary>
    /// Null when no payment time is recorded.
    /// </summary>
    public DateTime? PaidAt { get; set; }
    /// <summary>
    /// A second DateTime, Expired, appears below. The class does not relate the two.
    /// </summary>
    public DateTime Expiration { get; set; }
    public string NomeSender { get; set; } = string.Empty;
    public string FotoSender { get; set; } = string.Empty;
    public string NomePayer { get; set; } =  string.Empty;
    public string FotoPayer { get; set; } =  string.Empty;
    public DateTime CreatedAt { get; set; }
    public decimal Montante { get; set; }
    public string? Email { get; set; }
    public DateTime Expired { get; set; }
    public int PayerId { get; set; }
}
