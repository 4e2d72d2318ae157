/*
 * Dashboard summary with user and transaction totals, a formatted amount, and two day-by-day
 * series of totals.
 */
namespace Miterex.Shared.Dtos;

public class DashboardDto
{
    public int TotalUtilizador { get; set; }
    public int TotalTransacao { get; set; }
    public IList<MontantePorDiaDto> Comissao { get; set; } = new List<MontantePorDiaDto>();
    public IList<MontantePorDiaDto> TransacaoDiaria { get; set; } = new List<MontantePorDiaDto>();
    public string Montante { get; set; } = string.Empty;
}

/// <summary>
/// One point in a daily series. Dia is a nullable label string, and Total is the decimal sum for
/// it.
/// </summary>
public class MontantePorDiaDto
{
    public string? Dia { get; set; }
    public decimal Total { get; set; }
}
