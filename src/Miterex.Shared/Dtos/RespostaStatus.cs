/*
 * General answer: success flag, message, e-mail validation flag, a hash and a numeric id.
 */
namespace Miterex.Shared.Dtos;

public class RespostaStatus
{
    public bool Success { get; set; }
    public string Message { get; set; } = string.Empty;
    public bool IsEmailValidated { get; set; }
    public string Hash { get; set; } = string.Empty;
    public int Id { get; set; }
}
