/*
 * Lists the payment methods, numbered 1 to 4, each with a Portuguese display label in a
 * Description attribute.
 */
using System.ComponentModel;

namespace Miterex.Shared
{
    public enum MetodoUsado
    {
        [Description("App Miterex")]
        Miterex = 1,
        [Description("Cartão Miterex")]
        Cartao = 2,
        [Description("Bilhete/Pulseira Vibra")]
        BilhetePulseira = 3,
        [Description("Bancária")]
        Bancaria = 4
    }
}
