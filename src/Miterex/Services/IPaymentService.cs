/*
 * Creates a payment request that returns a payment link. Reads a link's description and makes the
 * payment, both keyed by payment id and session id.
 */
using Miterex.Shared.Dtos;
using Miterex.Shared.Dtos.PaymentDtos;
using Miterex.Shared.TotpDtos;

namespace Miterex.Services
{
    public interface IPaymentService
    {
        Task<ResponsePaymentLink> CriarPaymentRequestAsync(decimal montante, string descricao, string email);
        Task<PaymentLinkDescription> GetPaymentLinkDescriptionAsync(string paymentId, string sessionId);
        Task<RespostaStatus> MakePaymentAsync(string paymentId, string sessionId);
    }
}
