/*
 * Lists transaction kinds numbered 1 to 15, each with a Portuguese description; zero matches no
 * kind, and several labels say more than the member names.
 */
using System.ComponentModel;

namespace Miterex.Shared
{
    public enum TransactionType
    {
        [Description("Depósito")]
        Deposito = 1,
        [Description("Levantamento")]
        Levantamento = 2,
        [Description("Transferência")]
        Transferencia = 3,
        [Description("Pagamento")]
        Pagamento = 4,
        [Description("Criação de conta")]
        CriacaoConta = 5,
        [Description("Investimento")]
        Investimento = 6,
        [Description("Reembolso")]
        Reembolso = 7,
        [Description("Carregamento")]
        Carregamento = 8,
        /// <summary>
        /// CarregamentoMaster and CarregamentoCarregador are labelled as master and loader balances
        /// rather than as top-ups.
        /// </summary>
        [Description("Saldo master")]
        CarregamentoMaster = 9,
        [Description("Saldo carregador")]
        CarregamentoCarregador = 10,
        [Description("Transferência externa")]
        TransferenciaExterna = 11,
        /// <summary>
        /// Comissao is labelled specifically as a transfer commission.
        /// </summary>
        [Description("Comissão transferência")]
        Comissao = 12,
        /// <summary>
        /// Fatura is labelled as an invoice payment.
        /// </summary>
        [Description("Pagamento fatura")]
        Fatura = 13,
        [Description("Carregamento móvel")]
        CarregamentoMovel = 14,
        [Description("Pagamento online")]
        PagamentoOnline = 15

    }
}
