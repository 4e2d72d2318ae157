/*
 * Display form of a mobile package. It keeps the int Id but also has a Hash string, and its
 * creation time is text.
 */
namespace Miterex.Shared.Dtos.Pacotes;

public class PacoteMovelDto
{
    public int Id { get; set; }
    /// <summary>
    /// A string identifier kept alongside the numeric Id.
    /// </summary>
    public string Hash { get; set; } = string.Empty;
    public string NomePacote { get; set; } =  string.Empty;
    public string CreatedAt { get; set; } =  string.Empty;
    public bool Status { get; set; }
    public string NomeEntidade { get; set; } = string.Empty;
    public string Foto { get; set; } = string.Empty;
}
