/*
 * Row shape for a mobile package, with an int Id, a DateTime creation time, and the owning
 * entity's name and photo.
 */
namespace Miterex.Shared.Dtos.Pacotes;

public class PacoteMovelDb
{
    public int Id { get; set; }
    public DateTime CreatedAt { get; set; }
    public string NomePacote { get; set; }  = string.Empty;
    public bool Status { get; set; }
    public string NomeEntidade { get; set; } = string.Empty;
    public string Foto { get; set; } =  string.Empty;
}
