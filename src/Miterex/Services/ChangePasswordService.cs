/*
 * Sends a password change request with the current, new and confirmation passwords, and returns
 * the server's verdict. A failed status or an exception returns a preset error message instead.
 */
using System.Net.Http.Json;
using Miterex.Shared.Dtos;
namespace Miterex.Services;

public class ChangePasswordService : IChangePassword
{
    private readonly HttpClient _httpClient;

    public ChangePasswordService(HttpClient _httpClient)
    {
        this._httpClient = _httpClient;
    }

    public async Task<RespostaStatus> MudarPalavraPasseAsync(string currentPassword, string newPassword, string confirmarPassword)
    {
        const string url = "api/utilizador/changePassword";

        RespostaStatus resposta = new RespostaStatus();

        resposta.Message = "Error ao processar o seu pedido.";

        try
        {
            // No check that the new and confirmation passwords match happens here; all three go to
            // the server unchanged.
            var payload = new ChangePasswordDto
            {
                NewPassword = newPassword,
                CurrentPassword = currentPassword,
                ConfirmPassword = confirmarPassword
            };

            var response = await _httpClient.PostAsJsonAsync(url, payload);

            if (!response.IsSuccessStatusCode)
            {
                return resposta;
            }

            RespostaStatus? respostaStatus = await response.Content.ReadFromJsonAsync<RespostaStatus>();

            return respostaStatus;

        }
        catch (Exception ex)
        {

            return resposta;
        }
    }
}
