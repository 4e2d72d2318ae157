/*
 * Sends money to another user identified by email, from the account stored in conta_activa. It
 * returns the server's RespostaStatus on success, or a preset error message when the status fails,
 * the body cannot be read or the stored account is not a number.
 */
using Microsoft.Maui.Storage;
using System.Net.Http.Json;
using Miterex.Shared.Dtos;

namespace Miterex.Services;

public class EnviarDinheiroService : IEnviarDinheiro
{
    private readonly HttpClient _httpClient;

    public EnviarDinheiroService(HttpClient _httpClient)
    {
        this._httpClient = _httpClient;
    }

    public async Task<RespostaStatus> EnviarDinheiroComEmailAsync(string email, decimal montante, string descricao, int tipoTrans = 1)
    {
        const string url = "api/trans/withEmail";

        RespostaStatus resposta = new RespostaStatus();

        try
        {
            // A missing conta_activa counts as account 1, sent as Tipo.
            int contaActiva = int.Parse(await SecureStorage.Default.GetAsync("conta_activa") ?? "1");

            var content = JsonContent.Create(new
            {
                Email = email,
                Montante = montante,
                Descricao = descricao,
                Tipo = contaActiva
            });

            var response = await _httpClient.PostAsync(url, content);

            if (!response.IsSuccessStatusCode)
            {
                resposta.Message = "Error ao processar o seu pedido.";
                return resposta;
            }

            RespostaStatus? respostaStatus = await response.Content.ReadFromJsonAsync<RespostaStatus>();

            return respostaStatus;

        }
        catch (Exception)
        {

            resposta.Message = "Error ao processar o seu pedido.";
        }

        // The catch falls through to here, so an exception ends with the same message as a failed
        // status.
        resposta.Message = "Error ao processar o seu pedido.";
        return resposta;
    }
}
