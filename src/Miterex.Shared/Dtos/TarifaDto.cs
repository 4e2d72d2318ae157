/*
 * Tariff settings in which all numeric values are strings, including the value, minimum, maximum,
 * type and currency. Estado is the one boolean.
 */
namespace Miterex.Shared.Dtos;

public class TarifaDto
{
    public bool Estado { get; set; }
    public string Hash { get; set; } = string.Empty;
    public string Valor { get; set; } = string.Empty;
    public string Minimo { get; set; } = string.Empty;
    public string Maximo { get; set; } = string.Empty;
    public string Tipo { get; set; } = string.Empty;
    public string Moeda { get; set; } = string.Empty;
    public string Descricao { get; set; } = string.Empty;
    public string Operacao { get; set; } = string.Empty;
}
