using System.Net.Http.Json;
using Miterex.Shared.Dtos;


namespace Miterex.Services;

public class ContaService : IConta
{
    private readonly HttpClient _httpClient;



    public ContaService(HttpClient _httpClient)
    {
        this._httpClient = _httpClient;
    }



    /// <summary>
    /// Sends the active account number from conta_activa (default "1") as c. Returns the empty list
    /// on failure.
    /// </summary>
    public async Task<IList<ContaNameDto>> GetAllUserAccountTypeAsync()
    {
        string url = "api/conta/getContasByUser";
        List<ContaNameDto> payload = new List<ContaNameDto>();

        try
        {

            string? conta = await SecureStorage.Default.GetAsync("conta_activa") ?? "1";

            var response = await _httpClient.GetAsync(url + "?c=" + conta);

            if (!response.IsSuccessStatusCode)
            {
                return payload;
            }

            payload = await response.Content.ReadFromJsonAsync<List<ContaNameDto>>();

            return payload;
        }
        catch (Exception)
        {

            return payload;
        }
    }



    /// <summary>
    /// Same account lookup as above, sent as t. Non-success returns a fresh BalancePayload.
    /// </summary>
    public async Task<BalancePayload> GetContaInfoAsync()
    {
        BalancePayload payload = new BalancePayload();
        const string url = "api/conta/balance";

        try
        {
            string? conta = await SecureStorage.Default.GetAsync("conta_activa") ?? "1";

            var response = await _httpClient.GetAsync(url + "?t=" + conta);

            if (!response.IsSuccessStatusCode)
            {
                return new BalancePayload();
            }

            payload = await response.Content.ReadFromJsonAsync<BalancePayload>();

            return payload;

        }
        catch (Exception)
        {

            return payload;
        }

    }


    /// <summary>
    /// Returns null when the picker is cancelled, the upload fails or its body is empty, or the
    /// server does not record the name. Otherwise the upload body is recorded as the file name and
    /// returned.
    /// </summary>
    public async Task<string?> MudarFotoAsync()
    {
        string response = await UploadfotoAsync();

        if (string.IsNullOrEmpty(response))
            return null;

        if (!(await UpdateFotoInDatabaseAsync(response)).Success)
            return null;
        return response;
    }

    /// <summary>
    /// Has no try block, so picker, file and network exceptions reach the caller. The absolute URL
    /// bypasses the HttpClient base address.
    /// </summary>
    private async Task<string?> UploadfotoAsync()
    {
        FileResult? uploadFile = await FilePicker.PickAsync(new PickOptions
        {
            PickerTitle = "Selecionar Foto",
#if ANDROID
            FileTypes = FilePickerFileType.Images
#endif
        });

        if (uploadFile == null)
            return null;

        using var httpContent = new MultipartFormDataContent();

        // The image is sent under form field "file" with its original file name.
        httpContent.Add(new StreamContent(File.OpenRead(uploadFile.FullPath)), "file", uploadFile.FileName);

        var responseMessage = await _httpClient.PostAsync(ApiSettings.UploadBaseAddress + "api/upload/foto", httpContent);

        // An error body is the server's message, not a file name.
        if (!responseMessage.IsSuccessStatusCode)
            return null;

        return await responseMessage.Content.ReadAsStringAsync();
    }

    private async Task<RespostaStatus> UpdateFotoInDatabaseAsync(string filename)
    {
        const string url = "api/utilizador/updateFoto";

        RespostaStatus resposta = new RespostaStatus();

        resposta.Message = "Error ao processar o seu pedido.";

        try
        {
            var payload = new UpdateFotoDto
            {
                FileName = filename               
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



    /// <summary>
    /// Any failure, including an exception, returns null.
    /// </summary>
    public async Task<UserAdicionalInfo?> GetUserInformationAsync()
    {
        const string url = "api/utilizador/getUserInfo";

        try
        {

            var response = await _httpClient.GetAsync(url);

            if (!response.IsSuccessStatusCode)
            {
                return null;
            }

            var userInfo = await response.Content.ReadFromJsonAsync<UserAdicionalInfo>();

            return userInfo;

        }
        catch (Exception ex)
        {

            return null;
        }
    }


    /// <summary>
    /// Failures return the preset message. Otherwise the parsed reply, possibly null, is returned.
    /// </summary>
    public async Task<RespostaStatus?> AddInfoComplemetarAsync(UserAdicionalInfo adicionalInfo)
    {
        const string url = "api/utilizador/addAdicionalInfo";

        RespostaStatus resposta = new RespostaStatus();

        resposta.Message = "Error ao processar o seu pedido.";

        try
        {

            var response = await _httpClient.PostAsJsonAsync(url, adicionalInfo);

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
    /// Reads conta_activa_id, not conta_activa, with a default of "0". With no try block, a
    /// non-numeric stored value or a network error reaches the caller.
    /// </summary>
    public async Task<PagedResult<TransationDto>> GetTransationsAsync(int pageNumber, int pageSize)
    {
        const string url = "api/conta/transactions";

        string? conta = await SecureStorage.Default.GetAsync("conta_activa_id") ?? "0";

        // e.g. account 5, page 2, size 20 gives "api/conta/transactions?c=5&p=2&s=20".
        var response = await _httpClient.GetAsync($"{url}?c={int.Parse(conta)}&p={pageNumber}&s={pageSize}");

        if (!response.IsSuccessStatusCode)
        {
            return new PagedResult<TransationDto>();
        }

        return await response.Content.ReadFromJsonAsync<PagedResult<TransationDto>>();
    }
}
