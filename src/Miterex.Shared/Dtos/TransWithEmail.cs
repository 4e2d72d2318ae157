/*
 * Transfer request addressed by email, with an int type, an amount, a description and a one-time
 * code.
 */
namespace Miterex.Shared.Dtos;

public class TransWithEmail
{
    public int Tipo { get; set; }
    public decimal Montante { get; set; }
    public string Email { get; set; } = string.Empty;
    public string Descricao { get; set; } = string.Empty;
    public string Totp { get; set; } = string.Empty;
}
