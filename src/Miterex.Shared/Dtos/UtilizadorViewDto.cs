/*
 * A user as listed: hash, name, photo and an amount carried as text.
 */
namespace Miterex.Shared.Dtos;

public class UtilizadorViewDto
{
    public string Hash { get; set; } = string.Empty;
    public string Nome { get; set; } = string.Empty;
    public string Foto { get; set; } = string.Empty;
    public string Montante { get; set; } = string.Empty;
}
