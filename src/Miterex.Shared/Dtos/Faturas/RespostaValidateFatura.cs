/*
 * Bill validation answer: success flag, message, a numeric id, and a name and photo.
 */
namespace Miterex.Shared.Dtos.Faturas;

public class RespostaValidateFatura
{
    public bool Success { get; set; }
    public string Message { get; set; } = string.Empty;
    public int Id { get; set; }
    public string Nome { get; set; } = string.Empty;
    public string Foto { get; set; } = string.Empty;
}
