/*
 * Transaction request made through a QR code. Method and type are int codes, and Totp carries a
 * one-time code string.
 */
namespace Miterex.Shared.Dtos;

public class RequestTransactionWithQrCode
{
    public int MetodoUsado { get; set; }
    public int TipoTransaction { get; set; }
    public decimal Montante { get; set; }
    /// <summary>
    /// Declared nullable but starts as empty, so it is null only if set to null.
    /// </summary>
    public string? QrCode { get; set; }= string.Empty;
    public string Descricao { get; set; } = string.Empty;
    public string Totp { get; set; } = string.Empty;
}
