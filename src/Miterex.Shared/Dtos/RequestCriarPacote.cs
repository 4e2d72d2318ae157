/*
 * Creates a package from a name and an entity id.
 */
namespace Miterex.Shared.Dtos;

public class RequestCriarPacote
{
    public string Nome { get; set; } = string.Empty;
    public int EntidadeId { get; set; }
}
