/*
 * Lists user states with the same names and values 1 to 5 as StatusConta; only the Inativo label
 * is spelled differently.
 */
using System.ComponentModel;

namespace Miterex.Shared
{
    public enum StatusUtilizador
    {
        [Description("Activo")]
        Activo = 1,

        [Description("Inactivo")]
        Inativo = 2,

        [Description("Bloqueado")]
        Bloqueado = 3,

        [Description("Banido")]
        Banido = 4,

        [Description("Pendente")]
        Pendente = 5,
    }
}
