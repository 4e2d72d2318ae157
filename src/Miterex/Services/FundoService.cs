/*
 * Asks the server to add funds of a given amount to the account type currently selected on the
 * device, which is read from secure storage. Any HTTP failure or exception returns a response
 * carrying a generic error message.
 */
using System.Net.Http.Json;
using Miterex.Shared.Dtos;

namespace Miterex.Services
{
    public class FundoService : IFundo
    {
        private readonly HttpClient _httpClient;
        public FundoService(HttpClient _httpClient)
        {
            this._httpClient = _httpClient;
        }

        public async Task<ResposnseAddFundo> AdicionarFundoAsync(decimal montante)
        {
            var url = "api/fundo/adicionar";
            var resposta = new ResposnseAddFundo();
            resposta.Message = "Error ao processar o seu pedido.";
            try
            {
                var result = await SecureStorage.Default.GetAsync("conta_activa");
                // A missing key falls back to account type 1; a non-numeric stored value makes
                // int.Parse throw, and the catch turns that into the error response.
                var tipoConta = int.Parse(result ?? "1");
                var payload = new RequestAddFundo
                {
                    Montante = montante,
                    TipoConta = tipoConta
                };


                var response = await _httpClient.PostAsJsonAsync(url, payload);

                if (!response.IsSuccessStatusCode)
                {
                    return resposta;
                }

                var returnValue = await response.Content.ReadFromJsonAsync<ResposnseAddFundo>();
                return returnValue;

            }
            catch (Exception ex)
            {

                return resposta;
            }
        }
    }
}
