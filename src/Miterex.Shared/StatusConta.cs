/*
 * Lists account states numbered 1 to 5 with Portuguese labels; names and values match
 * StatusUtilizador member for member, so zero matches no state.
 */
using System.ComponentModel;

namespace Miterex.Shared
{
    public enum StatusConta
    {
        [Description("Activo")]
        Activo = 1,

        [Description("Inativo")]
        Inativo = 2,

        [Description("Bloqueado")]
        Bloqueado = 3,

        [Description("Banido")]
        Banido = 4,

        [Description("Pendente")]
        Pendente = 5,
    }
}
