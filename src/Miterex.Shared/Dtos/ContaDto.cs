/*
 * Sends a balance and an available balance, both as formatted strings.
 */
namespace Miterex.Shared.Dtos;

public class ContaDto
{
    public string Balance { get; set; } = string.Empty;
    public string AvailableBalance { get; set; } = string.Empty;
}
