/*
 * Pairs a numeric Id with a display Name. An unset item has Id 0 and an empty name.
 */
namespace Miterex.Shared.Dtos;

public class ConcelhoItem
{
    public int Id { get; set; }
    public string Name { get; set; } = string.Empty;
}
