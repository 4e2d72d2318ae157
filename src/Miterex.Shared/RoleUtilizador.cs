/*
 * Lists user roles numbered 1 to 5, each with a Portuguese display label; zero matches no role.
 */
using System.ComponentModel;

namespace Miterex.Shared
{
    public enum RoleUtilizador
    {
        [Description("Normal")]
        Normal = 1,
        [Description("Administrador")]
        Admin = 2,
        [Description("Comerciante")]
        Comerciante = 3,
        [Description("Carregador")]
        Carregador = 4,
        /// <summary>
        /// Master carries the label for a manager of Carregador users.
        /// </summary>
        [Description("Gestor de Carregador")]
        Master = 5
    }
}
