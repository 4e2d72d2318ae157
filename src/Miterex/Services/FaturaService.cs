/*
 * Wraps three server calls for merchant invoices over the injected HttpClient: a merchant list for
 * pickers, a payment request and a validation request. Each method starts from a fallback result
 * and returns it whenever the server answers with a non-success status, so callers get an object
 * rather than an error for HTTP failures. PagarAsync and ValidarAsync post the same
 * RequestValidateFatura shape to different endpoints and differ only in whether a user id is
 * filled in. Only GetComerciantesAsync catches exceptions; the other two let network and
 * deserialization errors reach the caller.
 */
using System;
using System.Collections.Generic;
using System.Net.Http.Json;
using System.Threading.Tasks;
using Miterex.Shared.Dtos;
using Miterex.Shared.Dtos.Faturas;

namespace Miterex.Services
{
    public class FaturaService : IFaturaService
    {

        #region Constructor
        /// <summary>
        /// Every endpoint in this class is a relative path, so requests only resolve if this client
        /// already has a base address.
        /// </summary>
        private readonly HttpClient _httpClient;
        public FaturaService(HttpClient _httpClient)
        {
            this._httpClient = _httpClient;
        }

        #endregion

        #region Guet Comerciantes    
        public async Task<IList<KeyValuePair<int, string>>>GetComerciantesAsync()
        {
            // An empty list is the result for a non-success status or any thrown exception, so in
            // those cases the caller can bind it without a null check.
            var returnValue = new List<KeyValuePair<int, string>>();
            try
            {
                var endPoint = $"api/entidade/getComerciantesItem";
                var response = await _httpClient.GetAsync(endPoint);

                if (!response.IsSuccessStatusCode)
                {
                    return returnValue;
                }
                var json = await response.Content.ReadFromJsonAsync<List<KeyValuePair<int, string>>>();
                returnValue = json;
            }
            catch (Exception)
            {

            }
            return returnValue;
        }
        #endregion

        #region Pagamento
        public async Task<RespostaStatus> PagarAsync(int id, int entidade, string referencia, decimal montante, string descricao)
        {
            var returnValue = new RespostaStatus();
            var endPoint = $"api/fatura/pagar";
            // This message is what the caller sees on a non-success status or a null body; a
            // successful reply replaces the whole object, message included.
            returnValue.Message = "Não foi possível gerar o link do pagamento.";
            var request = new RequestValidateFatura
            {
                UserId = id,
                Descricao = descricao,
                Montante = montante,
                EntidadeId = entidade,
                Referencia = referencia,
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
        #endregion

        #region Verificar Pagamento
        public async Task<RespostaValidateFatura> ValidarAsync(int entidade, string referencia, decimal montante, string descricao)
        {
            var returnValue = new RespostaValidateFatura();
            var endPoint = $"api/fatura/validar";
            returnValue.Message = "Não foi possível gerar o link do pagamento.";
            // UserId is left unset here, unlike in PagarAsync, so the request goes out with that
            // property at its default value.
            var request = new RequestValidateFatura
            {
                Descricao = descricao,
                Montante = montante,
                EntidadeId = entidade,
                Referencia = referencia,
            };

            var result = await _httpClient.PostAsJsonAsync(endPoint, request);
            if (!result.IsSuccessStatusCode)
            {
                return returnValue;
            }
            var json = await result.Content.ReadFromJsonAsync<RespostaValidateFatura>();
            if (json == null)
            {
                return returnValue;
            }

            return json;
        }
        #endregion
    }
}
