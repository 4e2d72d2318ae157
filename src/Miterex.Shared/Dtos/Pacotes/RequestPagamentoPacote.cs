/*
 * Asks to pay a package by id for an amount and a phone number.
 */
namespace Miterex.Shared.Dtos.Pacotes;

public class RequestPagamentoPacote
{
    public int PacoteId { get; set; }
    public decimal Montante { get; set; }
    public string Telefone { get; set; } = string.Empty;
}
