/*
 * User profile payload. The empty primary-constructor parentheses take no arguments. Creation time
 * appears both as a DateTime and as the CreatedAtFull string, and address parts are nullable, with
 * Concelho as an int code.
 */
namespace Miterex.Shared.Dtos;

public class UtilizadorDto()
{
    public string Email { get; set; } = string.Empty;
    public string Nome { get; set; } = string.Empty;
    public string Foto { get; set; } = string.Empty;
    public int Estado { get; set; }
    public string Telefone { get; set; } = string.Empty;
    public string CreatedAtFull { get; set; } = string.Empty;
    public DateTime CreatedAt { get; set; }
    public int Id { get; set; }
    public decimal Montante { get; set; }
    public string? Endereco { get; set; }
    public int Concelho { get; set; }
    public string? Cidade { get; set; }
    public string? Cp { get; set; }
}
