/*
 * Names three kinds of reference number, valued 1 to 3; the member Fundo carries the external
 * transaction number label.
 */
using System.ComponentModel;

namespace Miterex.Shared
{
    public enum Numero
    {
        [Description("Número de Conta")]
        Conta = 1,
        [Description("Número de Transação")]
        Transacao = 2,
        [Description("Número de Transação Externa")]
        Fundo = 3
    }
}
