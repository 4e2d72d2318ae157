/*
 * Delivery details tied to a session and reference: amount, contact email and phone, and an int
 * Concelho code.
 */
namespace Miterex.Shared.Dtos;

public class ShippingInfo
{
    public int Id { get; set; }
    public decimal Montante { get; set; }
    public string SessionId { get; set; } =  string.Empty;
    public string Referencia { get; set; } = string.Empty;
    public string Email { get; set; } = string.Empty;
    public string Telefone { get; set; } = string.Empty;
    /// <summary>
    /// The city, address and postal code fields are nullable, so a missing address stays null
    /// rather than empty.
    /// </summary>
    public string? Cidade { get; set; }
    public string? Endereco { get; set; }
    public string? CP { get; set; }
    public int Concelho { get; set; }
}
