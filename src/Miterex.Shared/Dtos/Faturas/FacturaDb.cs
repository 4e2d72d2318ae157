/*
 * Row shape for an invoice, with typed fields: decimal amount, DateTime creation time, and int
 * state and type. It also carries both user and entity names and photos. FacturaDto is its
 * string-only display counterpart, and that class has no Message or Estado field.
 */
namespace Miterex.Shared.Dtos.Faturas;

public class FacturaDb
{
    public int Id { get; set; }
    public decimal Montante { get; set; }
    public DateTime CreatedAt { get; set; }
    public string Message { get; set; } = string.Empty;
    public string NomeUser { get; set; } = string.Empty;
    public string FotoUser { get; set; } = string.Empty; 
    public string NomeEntidade { get; set; } = string.Empty;
    /// <summary>
    /// Integer state code. The enums shown don't define its meanings.
    /// </summary>
    public int Estado { get; set; }
    public string TransactionId { get; set; } = string.Empty;
    public string FotoEntidade { get; set; } = string.Empty;
    public string Description { get; set; } = string.Empty;
    public string Referencia { get; set; } = string.Empty;
    /// <summary>
    /// Integer type code. FacturaDto carries it as a string.
    /// </summary>
    public int Tipo { get; set; }
}
