/*
 * Confirms a registration with a user id and a numeric one-time code.
 */
namespace Miterex.Shared.Dtos;

public class RequestValidarRegisto
{
    public string UserId { get; set; } =  string.Empty;
    public int Otp { get; set; }
}
