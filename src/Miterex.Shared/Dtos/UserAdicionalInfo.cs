/*
 * A user's extra details: name, address, city and CP as text, and Concelho as an integer.
 */
namespace Miterex.Shared.Dtos;

public class UserAdicionalInfo
{
    public string Nome { get; set; } = string.Empty;
    public string Endereco { get; set; } = string.Empty;
    public string Cidade { get; set; } = string.Empty;
    public string CP { get; set; } = string.Empty;
    public int Concelho { get; set; }
}
