/*
 * Lists operation kinds with implicit values 0 to 4; these values do not line up with
 * TransactionType, where Levantamento is 2 and Carregamento 8.
 */
using System.ComponentModel;
namespace Miterex.Shared
{
    public enum TipoOperacao
    {
        [Description("Transferencia")]
        Transferencia,
        [Description("Pagamento")]
        Pagamento,
        /// <summary>
        /// The label repeats the member name unspaced, unlike the other labels.
        /// </summary>
        [Description("AcrescentarFundo")]
        AcrescentarFundo,
        [Description("Levantamento")]
        Levantamento,
        [Description("Carregamento")]
        Carregamento
    }
}
