/*
 * Requests a password reset for an email address by posting it to the server, then returns the
 * server's status reply. Non-success statuses and exceptions both return a status object with a
 * generic error message.
 */
using System;
using System.Net.Http.Json;
using System.Threading.Tasks;
using Miterex.Shared.Dtos;

namespace Miterex.Services
{
    public class ResetPasswordService : IResetPassword
    {
        private readonly HttpClient _httpClient;
        public ResetPasswordService(HttpClient _httpClient)
        {
            this._httpClient = _httpClient;
        }

        public async Task<RespostaStatus> ResetPasswordAsync(string email)
        {
            var endPoint = $"api/utilizador/resetPassword";
            var resposta = new RespostaStatus();
            resposta.Message = "Error ao processar o seu pedido.";
            try
            {
                // No format check is made on the email before it is sent.
                var reset = new ResetPasswordDto
                {
                    EmailAddress = email,
                };
                var response = await _httpClient.PostAsJsonAsync(endPoint, reset);
                if (!response.IsSuccessStatusCode)
                {
                    return resposta;
                }

                var returnValue = await response.Content.ReadFromJsonAsync<RespostaStatus>();
                return returnValue;

            }
            catch (Exception)
            {
                return resposta;
            }
        }
    }
}
