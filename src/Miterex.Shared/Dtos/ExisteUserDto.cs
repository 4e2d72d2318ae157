/*
 * Answer to a user lookup: whether found, a message, optional name and photo, and an amount as
 * text.
 */
namespace Miterex.Shared.Dtos;

public class ExisteUserDto
{
    public bool Existe { get; set; }
    public string Message { get; set; } = string.Empty;
    public string? Nome { get; set; }
    public string? Foto { get; set; }
    public string Montante { get; set; } = string.Empty;
}
