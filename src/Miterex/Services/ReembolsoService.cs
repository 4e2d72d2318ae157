/*
 * Supports refunds keyed by a QR code. It first looks up whether the code belongs to a user, then
 * posts the refund with amount, description, transaction type and payment method. Both methods
 * return a preset object carrying an error message on HTTP failure or on any exception.
 */
using System;
using System.Net.Http.Json;
using System.Threading.Tasks;
using Miterex.Shared.Dtos;

namespace Miterex.Services
{
    public class ReembolsoService : IReembolso
    {
        private readonly HttpClient _httpClient;
        public ReembolsoService(HttpClient _httpClient)
        {
            this._httpClient = _httpClient;
        }
        public async Task<ExisteUserDto> VerificarExistenciaUtilizadorAsync(string qrCode)
        {
            var payload = new ExisteUserDto();
            var endPoint = $"api/utilizador/verificarUser";
            payload.Message = "Error ao processae o seu pedido.";
            try
            {

            // The QR code is escaped into the c query parameter; a null code makes
            // EscapeDataString throw, which lands in the catch.
            var response = await _httpClient.GetAsync(endPoint + "?c=" + Uri.EscapeDataString(qrCode));

            if (!response.IsSuccessStatusCode)
            {
                return payload;
            }
            var json = await response.Content.ReadFromJsonAsync<ExisteUserDto>();

            payload = json;
            return payload;

            }
            catch (Exception)
            {

                return payload;
            }
        }
        public async Task<RespostaStatus> ReembolsarAsync(string qrCode, decimal montante, string descricao, int tipoTransaction, int metodoUsado)
        {
            var url = "api/trans/reembolso";
            var resposta = new RespostaStatus();
            resposta.Message = "Error ao processar o seu pedido.";
            try
            {
                var result = await SecureStorage.Default.GetAsync("conta_activa");
                // int.Parse throws on a non-numeric stored value, so the call ends with the error
                // response before anything is posted.
                var tipo = int.Parse(result ?? "1");

                // The body is an anonymous object, so its JSON property names come straight from
                // these member names rather than from a shared DTO.
                var payload = JsonContent.Create(new
                {
                    qr = qrCode,
                    montante = montante,
                    descricao = descricao,
                    tipoTransacao = tipoTransaction,
                    metodoUsado = metodoUsado
                });

                var response = await _httpClient.PostAsync(url, payload);

                if (!response.IsSuccessStatusCode)
                {
                    return resposta;
                }

                var returnValue = await response.Content.ReadFromJsonAsync<RespostaStatus>();
                return returnValue;

            }
            catch (Exception ex)
            {

                return resposta;
            }
        }
    }
}
