/*
 * Tops up a client's account either by email or by QR code, and checks whether an email is
 * registered. Both top-up methods post a transaction DTO that includes the user's TOTP code and
 * return the server's RespostaStatus. Any non-success status or exception returns the preset error
 * message instead.
 */
using System.Net.Http.Json;
using Miterex.Shared.Dtos;
namespace Miterex.Services;

public class CarregarClienteService : ICarregarCliente
{
    private readonly HttpClient _httpClient;

    public CarregarClienteService(HttpClient _httpClient)
    {
        this._httpClient = _httpClient;
    }

    /// <summary>
    /// The active account from conta_activa is sent as Tipo, so the server knows which of the
    /// user's accounts pays.
    /// </summary>
    public async Task<RespostaStatus> CarregarClienteWithEmailAsync(string email, decimal montante, string descricao, string totp)
    {
        string url = "api/trans/carregarClienteWithEmail";

        RespostaStatus resposta = new RespostaStatus();

        resposta.Message = "Error ao processar o seu pedido.";

        try
        {

            // A missing conta_activa counts as account 1. A non-numeric stored value makes
            // int.Parse throw, which the catch turns into the preset message.
            int contaActiva = int.Parse(await SecureStorage.Default.GetAsync("conta_activa") ?? "1");


            var transObj = new TransWithEmail
            {
                Descricao = descricao,
                Email = email,
                Montante = montante,
                Tipo = contaActiva,
                Totp = totp

            };

            var response = await _httpClient.PostAsJsonAsync<TransWithEmail>(url, transObj);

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

    public async Task<RespostaStatus> CarregarWithQrCodeAsync(string qrCode, decimal montante, string descricao, string totp)
    {
        string url = "api/trans/carregarClienteWithQrCode";

        RespostaStatus resposta = new RespostaStatus();

        resposta.Message = "Error ao processar o seu pedido.";

        try
        {

            int contaActiva = int.Parse(await SecureStorage.Default.GetAsync("conta_activa") ?? "1");


            // The method is fixed to Miterex and the transaction type to Carregamento, so this
            // call always records a top-up paid by QR code.
            var transObj = new RequestTransactionWithQrCode
            {
                Descricao = descricao,
                QrCode = qrCode,
                Montante = montante,
                MetodoUsado = (int)Shared.MetodoUsado.Miterex,
                TipoTransaction = (int)Shared.TransactionType.Carregamento,
                Totp = totp

            };

            var response = await _httpClient.PostAsJsonAsync<RequestTransactionWithQrCode>(url, transObj);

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

    /// <summary>
    /// Any failure returns a new RespostaStatus carrying only its default values.
    /// </summary>
    public async Task<RespostaStatus> VerificarEmailAddress(string email)
    {
        RespostaStatus payload = new RespostaStatus();

        const string url = "api/utilizador/checkEmail";

        try
        {
            var response = await _httpClient.GetAsync(url + "?e=" + Uri.EscapeDataString(email ?? string.Empty));

            if (!response.IsSuccessStatusCode)
            {
                return payload;
            }

            payload = await response.Content.ReadFromJsonAsync<RespostaStatus>();

            return payload;
        }
        catch (Exception)
        {

            return payload;
        }
    }
}
