/*
 * Drives a payment-link flow against the server: it creates a link for an amount, description and
 * email, reads back the description of a link, and confirms payment of that link. The last two
 * calls take the same payment id and session id pair. All three methods catch every exception and,
 * just as for HTTP errors and null bodies, return the preset fallback object with its message.
 * Callers therefore check the returned status instead of handling exceptions.
 */
using System.Net.Http.Json;
using Miterex.Shared.Dtos;
using Miterex.Shared.Dtos.PaymentDtos;
using Miterex.Shared.TotpDtos;

namespace Miterex.Services
{
    public class PaymentService : IPaymentService
    {
        private readonly HttpClient _httpClient;

        public PaymentService(HttpClient _httpClient)
        {
            this._httpClient = _httpClient;
        }
        #region Criar link de pagamento
        public async Task<ResponsePaymentLink> CriarPaymentRequestAsync(decimal montante, string descricao, string email)
        {
            var returnValue = new ResponsePaymentLink();
            var endPoint = $"api/payment/criarLink";
            returnValue.Message = "Não foi possível gerar o link do pagamento.";
            try
            {
                var request = new RequestPaymentLink
                {
                    Messsage = descricao,
                    Montante = montante,
                    Email = email,
                };

                var result = await _httpClient.PostAsJsonAsync(endPoint, request);
                if (!result.IsSuccessStatusCode)
                {
                    return returnValue;
                }


                var json = await result.Content.ReadFromJsonAsync<ResponsePaymentLink>();
                if (json == null)
                {
                    return returnValue;
                }

                return json;
            }
            catch (Exception)
            {

                return returnValue;
            }
        }
        #endregion

        #region Buscar Dados do link de pagamento
        public async Task<PaymentLinkDescription> GetPaymentLinkDescriptionAsync(string paymentId, string sessionId)
        {
            var returnValue = new PaymentLinkDescription();
            var endPoint = $"api/payment/getLinkDescription";
            returnValue.Message = "Erro ao validar os código QR.";
            try
            {
                // Both ids are escaped before they go into the query string, so reserved
                // characters survive; a payment id "a b&c" is sent as i=a%20b%26c instead of
                // splitting into another parameter. A null id makes EscapeDataString throw, and
                // the catch turns that into the fallback.
                var response = await _httpClient.GetAsync($"{endPoint}?i={Uri.EscapeDataString(paymentId)}&s={Uri.EscapeDataString(sessionId)}");

                if (!response.IsSuccessStatusCode)
                {
                    return returnValue;
                }
                var json = await response.Content.ReadFromJsonAsync<PaymentLinkDescription>();
                if (json == null)
                {
                    return returnValue;
                }
                return json;
            }
            catch (Exception)
            {

                return returnValue;
            }
        }
        #endregion

        #region Confirmar Pagamento
        public async Task<RespostaStatus> MakePaymentAsync(string paymentId, string sessionId)
        {
            var returnValue = new RespostaStatus();
            var endPoint = $"api/payment/make";
            // This is the same fallback text as link creation, and it is what the caller gets when
            // confirmation fails for any reason.
            returnValue.Message = "Não foi possível gerar o link do pagamento.";
            try
            {
                var request = new RequestPayment
                {
                    Id = paymentId,
                    SessionId = sessionId,
                };

                var result = await _httpClient.PostAsJsonAsync(endPoint, request);
                if (!result.IsSuccessStatusCode)
                {
                    return returnValue;
                }


                var json = await result.Content.ReadFromJsonAsync<RespostaStatus>();
                if (json == null)
                {
                    return returnValue;
                }

                return json;
            }
            catch (Exception)
            {

                return returnValue;
            }
        }
        #endregion
    }
}
