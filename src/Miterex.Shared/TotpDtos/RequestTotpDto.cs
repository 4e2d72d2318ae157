/*
 * Sends a code together with an id, both text, empty by default.
 */
namespace Miterex.Shared.TotpDtos;

public class RequestTotpDto
{
    public string Code { get; set; } = string.Empty;
    public string Id { get; set; } = string.Empty;
}
