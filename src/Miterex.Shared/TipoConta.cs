/*
 * Lists account types numbered 1 to 8 with Portuguese labels; zero matches no member, so an unset
 * value falls outside the list.
 */
using System.ComponentModel;

namespace Miterex.Shared
{
    public enum TipoConta
    {
        [Description("Corrente")]
        Corrente = 1,
        [Description("Comercial")]
        Comercial = 2,
        [Description("Carregador")]
        Carregador = 3,
        /// <summary>
        /// CarregadorMaster is shown as plain "Master"; it matches the Master role in
        /// RoleUtilizador by label only, as that role is 5, not 4.
        /// </summary>
        [Description("Master")]
        CarregadorMaster = 4,
        [Description("Principal")]
        Principal = 5,
        [Description("Cartão")]
        Cartao = 6,
        [Description("Bilhete")]
        Bilhete = 7,
        [Description("Bancária")]
        Bancaria = 8
    }
}
