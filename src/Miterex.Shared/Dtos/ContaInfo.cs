/*
 * Pairs an account's numeric id with its number, kept as text.
 */
namespace Miterex.Shared.Dtos;

public class ContaInfo
{
    public int Id { get; set; }
    public string Numero { get; set; } = string.Empty;
}
