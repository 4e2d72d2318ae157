/*
 * Sends money transfers either to an email address or to a QR code, posting to transaction
 * endpoints and returning the server's status reply. Each method starts with an empty status and
 * sets a generic error message only on a non-success status or when an exception is caught.
 * Otherwise it hands back the server's object unchanged. Both methods read the active account type
 * from secure storage, but only the email transfer puts it in the request.
 */
using System;
using System.Net.Http.Json;
using System.Threading.Tasks;
using Miterex.Shared.Dtos;

namespace Miterex.Services
{
    public class TransferirService : ITransferir
    {
        private readonly HttpClient _httpClient;
        public TransferirService(HttpClient _httpClient)
        {
            this._httpClient = _httpClient;
        }
        public async Task<RespostaStatus> TranferirMoneyWithEmailAsync(string email, decimal montante, string descricao)
        {
            var url = "api/trans/transferirWithEmail";
            var resposta = new RespostaStatus();


            try
            {
                var result = await SecureStorage.Default.GetAsync("conta_activa");
                // A missing key defaults to account type 1; a non-numeric value throws and falls
                // to the catch below.
                var tipoConta = int.Parse(result ?? "1");
                var payload = new TransWithEmail
                {
                    Descricao = descricao,
                    Email = email,
                    Montante = montante,
                    Tipo = tipoConta,
                };

                var response = await _httpClient.PostAsJsonAsync(url, payload);


                if (!response.IsSuccessStatusCode)
                {
                    resposta.Message = "Error ao processar o seu pedido.";
                    return resposta;
                }

                var returnValue = await response.Content.ReadFromJsonAsync<RespostaStatus>();
                return returnValue;

            }
            catch (Exception)
            {
                // The catch does not return, so control continues to the shared return after the
                // block.
                resposta.Message = "Error ao processar o seu pedido.";
            }
            resposta.Message = "Error ao processar o seu pedido.";
            return resposta;
        }

        public async Task<RespostaStatus> TranferirWithQrCodeAsync(string qrCode, decimal montante, string descricao)
        {
            var url = "api/trans/transferirWithQrCode";
            var resposta = new RespostaStatus();

            try
            {
                var result = await SecureStorage.Default.GetAsync("conta_activa");
                var tipoConta = int.Parse(result ?? "1");

                // The transaction type and method are fixed to a Miterex transfer rather than
                // passed in, unlike the refund call, which takes them as arguments.
                var payload = new RequestTransactionWithQrCode
                {
                    Descricao = descricao,
                    QrCode = qrCode,
                    Montante = montante,
                    TipoTransaction = (int)Shared.TransactionType.Transferencia,
                    MetodoUsado = (int)Shared.MetodoUsado.Miterex,
                };

                var response = await _httpClient.PostAsJsonAsync(url, payload);
                

                if (!response.IsSuccessStatusCode)
                {
                    resposta.Message = "Error ao processar o seu pedido.";
                    return resposta;
                }

                var returnValue = await response.Content.ReadFromJsonAsync<RespostaStatus>();
                return returnValue;

            }
            catch (Exception)
            {
                resposta.Message = "Error ao processar o seu pedido.";
            }
            resposta.Message = "Error ao processar o seu pedido.";
            return resposta;
        }
    }
}
