/*
 * Request carrying an amount, a string Id and a description.
 */
namespace Miterex.Shared.Dtos;

public class CarregarMaster
{
    public decimal Montante { set; get; }
    public string Id { get; set; } = string.Empty;
    public string Descricao { set; get; } = string.Empty;
}
