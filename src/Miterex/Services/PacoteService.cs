/*
 * Fetches the mobile top-up packages, then posts either a purchase or a purchase check for a
 * chosen package and phone number. PagarAsync and VarificarCarregamentoAsync send the identical
 * RequestPagamentoPacote body and differ only in endpoint and fallback message, so a check takes
 * the same three values used to pay. Each method returns its fallback on a non-success status.
 * None of them catches exceptions, so connection or JSON errors propagate to the caller.
 */
using System;
using System.Collections.Generic;
using System.Net.Http.Json;
using System.Threading.Tasks;
using Miterex.Shared.Dtos;
using Miterex.Shared.Dtos.Pacotes;

namespace Miterex.Services
{
    public class PacoteService : IPacoteService
    {
        private readonly HttpClient _httpClient;
        public PacoteService(HttpClient _httpClient)
        {
            this._httpClient = _httpClient;
        }

        #region Buscar Pacotes    
        public async Task<IList<PacoteMovelDto>>GetPacotesAsync()
        {
            var payload = new List<PacoteMovelDto>();
            var endPoint = $"api/entidade/getPacotes";
            var response = await _httpClient.GetAsync(endPoint);

            // An HTTP error yields an empty list rather than null.
            if (!response.IsSuccessStatusCode)
            {
                return payload;
            }
            var json = await response.Content.ReadFromJsonAsync<List<PacoteMovelDto>>();

            payload = json;
            return payload;
        }
        #endregion

        #region Pagamento
        public async Task<RespostaStatus> PagarAsync(int pacoteId, string telefone, decimal montante)
        {
            var returnValue = new RespostaStatus();
            var endPoint = $"api/entidade/pagarCarregarMovel";
            returnValue.Message = "Error ao processar o seu carregamento.";
            var request = new RequestPagamentoPacote
            {
                Montante = montante,
                PacoteId = pacoteId,
                Telefone = telefone,
            };

            // The fallback keeps its error message unless the server returns a success status with
            // a non-null body, which then replaces it entirely.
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

        #region vereficar pagamento
        public async Task<RespostaStatus> VarificarCarregamentoAsync(int pacoteId, string telefone, decimal montante)
        {
            var returnValue = new RespostaStatus();
            var endPoint = $"api/entidade/vareficarCarregamento";
            returnValue.Message = "Error ao processar a verificaçaõ do carregamento.";
            var request = new RequestPagamentoPacote
            {
                Montante = montante,
                PacoteId = pacoteId,
                Telefone = telefone,
            };

            var result = await _httpClient.PostAsJsonAsync(endPoint, request);
            if (!result.IsSuccessStatusCode)
            {
                return returnValue;
            }


            // A body of JSON null deserializes to null and is answered with the fallback error
            // message below.
            var json = await result.Content.ReadFromJsonAsync<RespostaStatus>();
            if (json == null)
            {
                return returnValue;
            }

            return json;
        }
        #endregion
    }
}
