/*
 * Two calls for accounts that act as loaders: one lists the loader users linked to the signed-in
 * master account, and one moves an amount into a chosen loader's account. Failures become an empty
 * list or a RespostaStatus with an error message instead of an exception.
 */
using System.Net.Http.Json;
using Miterex.Shared.Dtos;

namespace Miterex.Services;

public class CarregadorService : ICarregador
{
    private readonly HttpClient _httpClient;
    public CarregadorService(HttpClient _httpClient)
    {
        this._httpClient = _httpClient;
    }

    /// <summary>
    /// Returns the empty list on a non-success status or an exception. On success it returns
    /// whatever the body deserializes to.
    /// </summary>
    public async Task<IList<UtilizadorViewDto>> GetCarregadoresAsync()
    {
        List<UtilizadorViewDto> payload = new List<UtilizadorViewDto>();

        const string url = "api/utilizador/getCarregadoresDeMaster";

        try
        {

            var response = await _httpClient.GetAsync(url);

            if (!response.IsSuccessStatusCode)
            {
                return payload;
            }

            payload = await response.Content.ReadFromJsonAsync<List<UtilizadorViewDto>>();

            return payload;
        }
        catch (Exception)
        {

            return payload;
        }
    }

    /// <summary>
    /// A failed status and an exception set different messages, so the caller can tell a server
    /// refusal from a local or parse error. On success the parsed reply is returned as is.
    /// </summary>
    public async Task<RespostaStatus> CarregarAsync(string id, decimal montante, string descricao)
    {
        const string url = "api/trans/carregarContaCarregador";

        RespostaStatus resposta = new RespostaStatus();

        try
        {
            var content = JsonContent.Create(
                    new
                    {
                        Id = id,
                        Montante = montante,
                        Descricao = descricao
                    }
                );

            var response = await _httpClient.PostAsync(url, content);

            if (!response.IsSuccessStatusCode)
            {
                resposta.Message = "Erro ao tentar processao o seu pedido.";
                return resposta;
            }

            RespostaStatus? respostaStatus = await response.Content.ReadFromJsonAsync<RespostaStatus>();

            return respostaStatus;

        }
        catch (Exception)
        {
            resposta.Message = "Erro no processamento dos dados.";
        }

        return resposta;

    }
}
