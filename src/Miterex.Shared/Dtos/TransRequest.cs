/*
 * Transfer request between two accounts, identified by int account and user ids, with method and
 * type as int codes.
 */
namespace Miterex.Shared.Dtos;

public class TransRequest
{
    public int MetodoUsado { get; set; }
    public int ContaSenderId { get; set; }
    public int ContaReceiverId { get; set; }
    public int TipoTransaction { get; set; }
    public decimal Montante { get; set; }
    /// <summary>
    /// Three amounts are kept separately. This class does not compute or check how they relate.
    /// </summary>
    public decimal MontanteSender { get; set; }
    public decimal MontanteReceiver { get; set; }
    public int SenderId { get; set; }
    public int ReceiverId { get; set; }
    public string Descricao { get; set; } = string.Empty;
    public string ExternalProvider { get; set; } = string.Empty;
    public string ExternalTransactionId { get; set; } = string.Empty;
}
