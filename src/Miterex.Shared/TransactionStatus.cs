/*
 * Lists transaction states numbered 1 to 5 with Portuguese labels; zero matches no state, so an
 * unset value is not Pendente.
 */
using System.ComponentModel;

namespace Miterex.Shared
{
    public enum TransactionStatus
    {
        [Description("Pendente")]
        Pendente = 1,
        [Description("Terminado")]
        Terminado = 2,
        [Description("Falhou")]
        Falhou = 3,
        [Description("Cancelado")]
        Cancelado = 4,
        [Description("Processando")]
        Processando = 5
    }
}
