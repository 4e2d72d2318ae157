/*
 * Names a user and an account type, both as strings.
 */
namespace Miterex.Shared.Dtos;

public class ContaRequest
{
    public string UserId { get; set; } = string.Empty;
    public string TipoConta { get; set; } = string.Empty;
}
