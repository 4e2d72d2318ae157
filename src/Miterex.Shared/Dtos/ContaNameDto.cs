/*
 * Pairs an account's numeric type with a name, empty by default.
 */
namespace Miterex.Shared.Dtos;

public class ContaNameDto
{
    public int Tipo { get; set; }
    public string Nome { get; set; } = string.Empty;
}
