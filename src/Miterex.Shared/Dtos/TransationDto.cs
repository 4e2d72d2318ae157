/*
 * Display form of one transaction in which every field except Credito is text.
 */
namespace Miterex.Shared.Dtos;

public class TransationDto
{
    /// <summary>
    /// Marks the entry as a credit when true.
    /// </summary>
    public bool Credito { get; set; }
    public string Montante { get; set; } = string.Empty;
    public string NovoMontante { get; set; } = string.Empty;
    public string CreatedAt { get; set; } = string.Empty;
    /// <summary>
    /// A second, longer text form of the creation time, kept next to CreatedAt.
    /// </summary>
    public string CreatedAtLong { get; set; } = string.Empty;
    public string NomeSender { get; set; } = string.Empty;
    public string FotoSender { get; set; } = string.Empty;
    public string FotoReceiver { get; set; } = string.Empty;
    public string NomeReceiver { get; set; } = string.Empty;
    public string Descricao { get; set; } = string.Empty;
    public string TransactionId { get; set; } = string.Empty;
    public string Tipo { get; set; } = string.Empty;
}
