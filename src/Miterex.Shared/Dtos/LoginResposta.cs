/*
 * Sign-in answer: outcome, e-mail validation flag, hash, access and refresh tokens, name, photo,
 * e-mail address and accounts; the account list starts empty rather than null.
 */
namespace Miterex.Shared.Dtos;

public class LoginResposta
{
    public bool Success { get; set; }
    public string Message { get; set; } = string.Empty;
    public bool IsEmailValidated { get; set; }
    public string Hash { get; set; } = string.Empty;
    public string AccessToken { get; set; } = string.Empty;
    public string RefreshToken { get; set; } = string.Empty;
    public string Nome { get; set; } = string.Empty;
    public string Foto { get; set; } = string.Empty;
    public string EnderecoEmail { get; set; } = string.Empty;
    public List<ContaInfo> Contas { get; set; } = new();
}
