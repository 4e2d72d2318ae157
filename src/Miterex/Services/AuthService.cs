/*
 * Client-side account authentication. Each request method posts JSON to a path relative to the
 * injected HttpClient's base address and reads a RespostaStatus or LoginResposta back. Every
 * failure (non-success status, empty body or exception) comes back as a RespostaStatus holding a
 * preset message. Among the request methods, only SignInAsync writes credentials: on an accepted
 * login it passes the reply to SaveCredentials, which fills SecureStorage, and
 * IsAuthenticatedAsync later reads that storage. SignOutAsync ends session tracking and clears
 * SecureStorage. GetLocalIpAddress and GetDeviceInformation are static helpers that supply the
 * device fields of the sign-in body.
 */
using Microsoft.Maui.Networking;
using Belroto.MAUI.SessionManager;
using System.Net.Http.Json;
using System.Net.NetworkInformation;
using System.Text.Json;
using Miterex.Shared;
using Miterex.Shared.Dtos;
using TotpDtos = Miterex.Shared.TotpDtos;


namespace Miterex.Services;



public class AuthService : IAuthService
{
    /// <summary>
    /// Every URL in this class is relative, so it resolves against this client's BaseAddress.
    /// </summary>
    private readonly HttpClient _httpClient;

    public AuthService(HttpClient _httpClient)
    {
        this._httpClient = _httpClient;

    }

    /// <summary>
    /// Returns true only when both access_token and totp_key are stored. The token must also not be
    /// whitespace, while the key only has to be non-empty.
    /// </summary>
    public async Task<bool> IsAuthenticatedAsync()
    {
        var token = await SecureStorage.GetAsync("access_token");
        var key = await SecureStorage.GetAsync("totp_key");

        if (string.IsNullOrWhiteSpace(token) || string.IsNullOrEmpty(key))
            return false;

        return true;
    }

    public async Task<RespostaStatus?> SignInAsync(string email, string password)
    {
        RespostaStatus returnValue = new RespostaStatus();

        const string url = "api/utilizador/auth";

        // The message is preset before the try so that every early return and the catch carry it.
        // Only the server's reply replaces it.
        returnValue.Message = "Não foi possível estabelecer conexão.";

        try
        {

            // Any platform other than iOS is reported as Android.
            int tipoOs = DeviceInfo.Platform == DevicePlatform.iOS ? (int)TipoDevice.iOS : (int)TipoDevice.Android;

            // ipAddress can be null when no IPv4 address is found, and it is sent as is.
            var requestInformation = new
            {
                email = email,
                password = password,
                ipAddress = GetLocalIpAddress(),
                deviceInformation = GetDeviceInformation(),
                tipoOsDevice = tipoOs
            };

            var content = JsonContent.Create(requestInformation);

            var response = await _httpClient.PostAsync(url, content);

            // On a non-success status the preset object is returned, with Success left at the
            // default of a new RespostaStatus.
            if (!response.IsSuccessStatusCode)
            {
                return returnValue;
            }

            // got the response, get the token and save it
            LoginResposta? resposta = await response.Content.ReadFromJsonAsync<LoginResposta?>();

            if (resposta == null)
            {
                return returnValue;
            }

            // When the server rejects the login, its IsEmailValidated, Hash and Message are copied
            // out. The caller can then tell an unconfirmed email apart from other rejections and
            // already holds the hash without another request.
            if (!resposta.Success)
            {
                returnValue.IsEmailValidated = resposta.IsEmailValidated;
                returnValue.Hash = resposta.Hash;
                returnValue.Message = resposta.Message;

                return returnValue;
            }

            // Credentials are written before Success is set. If a SecureStorage write throws, the
            // catch returns the preset message with Success unset, even though some keys may
            // already be stored.
            await SaveCredentials(resposta);
            returnValue.Success = true;
            return returnValue;

        }
        catch (Exception)
        {

            return returnValue;
        }
    }


    /// <summary>
    /// Sends the entered code as Otp and the hash as UserId.
    /// </summary>
    public async Task<RespostaStatus> ConfirmarEnderecoEmailAsync(int totp, string hash)
    {
        RespostaStatus returnValue = new RespostaStatus();

        const string url = "api/utilizador/validarRegisto";

        returnValue.Message = "Não foi terminar esta operação.";

        try
        {
            var request = new RequestValidarRegisto
            {
                Otp = totp,
                UserId = hash
            };

            var response = await _httpClient.PostAsJsonAsync(url, request);

            if (!response.IsSuccessStatusCode)
            {
                return returnValue;
            }

            var resposta = await response.Content.ReadFromJsonAsync<RespostaStatus>();

            if (resposta == null)
            {
                return returnValue;
            }

            // Only Success and Message are copied from the reply into the preset object, so any
            // other fields the server sends are dropped.
            returnValue.Success = resposta.Success;
            returnValue.Message = resposta.Message;

            return returnValue;
        }
        catch (Exception ex)
        {

            return returnValue;
        }
    }



    /// <summary>
    /// Unlike the other request methods, this one returns the server's reply object itself, with
    /// all its fields. A null body falls back to the preset message.
    /// </summary>
    public async Task<RespostaStatus> RegisterAsync(string email, string password, string nome, string telefone)
    {
        RespostaStatus returnValue = new RespostaStatus();

        const string url = "api/utilizador/register";

        returnValue.Message = "Error ao fazer o registor.";

        try
        {
            var registo = new
            {
                Email = email,
                Password = password,
                Nome = nome,
                Telefone = telefone
            };

            var content = JsonContent.Create(registo);

            var response = await _httpClient.PostAsync(url, content);

            if (!response.IsSuccessStatusCode)
            {
                return returnValue;
            }

            var resposta = await response.Content.ReadFromJsonAsync<RespostaStatus>();

            return resposta ?? returnValue;
        }
        catch (Exception ex)
        {

            return returnValue;
        }
    }

    /// <summary>
    /// Runs synchronously and returns a completed task. RemoveAll clears every SecureStorage key,
    /// not just those SaveCredentials writes, so IsAuthenticatedAsync returns false afterwards.
    /// </summary>
    public Task SignOutAsync()
    {
        SessionManager.Instance.EndTrackSession();
        SecureStorage.RemoveAll();

        return Task.CompletedTask;
    }



    /// <summary>
    /// Writes the login reply to SecureStorage and always resets the active account to the main
    /// account type. Contas is stored as JSON under numero_conta_miterex.
    /// </summary>
    public async Task SaveCredentials(LoginResposta resposta)
    {
        int contaActiva = (int)TipoConta.Principal;

        await SecureStorage.SetAsync("hash_id_key", resposta.Hash);
        await SecureStorage.SetAsync("access_token", resposta.AccessToken);
        await SecureStorage.SetAsync("nome_utilizador", resposta.Nome);
        await SecureStorage.SetAsync("user_photo", resposta.Foto);
        await SecureStorage.SetAsync("refresh_token", resposta.RefreshToken);
        await SecureStorage.SetAsync("endereco_email", resposta.EnderecoEmail);
        // The accounts are serialized with default JsonSerializer options, so code reading this
        // key must deserialize with compatible settings.
        await SecureStorage.SetAsync("numero_conta_miterex", JsonSerializer.Serialize(resposta.Contas));

        // Numero da conta activa
        await SecureStorage.SetAsync("conta_activa", contaActiva.ToString());

        // Nome da conta activa
        await SecureStorage.SetAsync("nome_conta_activa", Enum.GetName(typeof(TipoConta), contaActiva));
        
    }

    /// <summary>
    /// Walks the interfaces in the order the OS lists them and returns the first IPv4 address on
    /// the first interface that is up and has one. IPv6 addresses are skipped, and null is returned
    /// when nothing matches.
    /// </summary>
    public static string? GetLocalIpAddress()
    {
        var networkInterfaces = NetworkInterface.GetAllNetworkInterfaces();

        foreach (NetworkInterface networkInterface in networkInterfaces)
        {
            if (networkInterface.OperationalStatus == OperationalStatus.Up)
            {
                var ipProperties = networkInterface.GetIPProperties();
                foreach (UnicastIPAddressInformation ipAddressInfo in ipProperties.UnicastAddresses)
                {
                    // InterNetwork is the IPv4 address family.
                    if (ipAddressInfo.Address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                    {
                        return ipAddressInfo.Address.ToString();
                    }
                }
            }
        }

        return null;

    }

    /// <summary>
    /// Builds "maker model - platform version". For example, maker M, model X1, platform Android
    /// and version 14 give "M X1 - Android 14".
    /// </summary>
    public static string? GetDeviceInformation()
    {
        string? deviceModel = DeviceInfo.Model;
        string? deviceManufacturer = DeviceInfo.Manufacturer;
        DevicePlatform deviceOperatingSystem = DeviceInfo.Platform;
        string? deviceOperatingSystemVersion = DeviceInfo.VersionString;

        // string.Format writes null arguments as empty text, so the result is never null even if a
        // device field is missing.
        string infoCompleta = string.Format("{0} {1} - {2} {3}",
                                    deviceManufacturer, deviceModel,
                                    deviceOperatingSystem.ToString(), deviceOperatingSystemVersion);

        return infoCompleta;

    }

    /// <summary>
    /// Asks the server to send a new registration code for the given hash.
    /// </summary>
    public async Task<RespostaStatus?> ResendCodigoTotpAsync(string hash)
    {
        RespostaStatus returnValue = new RespostaStatus();

        const string url = "api/utilizador/reenviarOtp";

        returnValue.Message = "Erro ao enviar o novo código OTP.";

        try
        {
            // The confirmation DTO is reused here. Otp is fixed at 0, and only UserId carries the
            // hash.
            var request = new RequestValidarRegisto
            {
                Otp = 0,
                UserId = hash
            };

            var response = await _httpClient.PostAsJsonAsync(url, request);

            if (!response.IsSuccessStatusCode)
            {
                return returnValue;
            }

            var resposta = await response.Content.ReadFromJsonAsync<RespostaStatus>();

            if (resposta == null)
            {
                return returnValue;
            }

            returnValue.Success = resposta.Success;
            returnValue.Message = resposta.Message;

            return returnValue;
        }
        catch (Exception)
        {

            return returnValue;
        }
    }

    /// <summary>
    /// Checks a code against the api/auth route rather than api/utilizador. The code goes as a
    /// string, not as an int like in ConfirmarEnderecoEmailAsync.
    /// </summary>
    public async Task<RespostaStatus> ValidarTotpAsync(string code, string id)
    {
        RespostaStatus returnValue = new RespostaStatus();

        const string url = "api/auth/verifyTotp";

        returnValue.Message = "Não foi possível validar o código. Tente novamente!";

        try
        {
            var requestDto = new
            {
                Code = code,
                Id = id
            };

            var content = JsonContent.Create(requestDto);

            var response = await _httpClient.PostAsync(url, content);

            if (!response.IsSuccessStatusCode)
            {
                return returnValue;
            }

            var resposta = await response.Content.ReadFromJsonAsync<RespostaStatus>();

            if (resposta == null)
            {
                return returnValue;
            }

            returnValue.Success = resposta.Success;
            returnValue.Message = resposta.Message;

            return returnValue;
        }
        catch (Exception)
        {

            return returnValue;
        }
    }

    /// <summary>
    /// Requests a new code for the user id, wrapped in the shared RequestTotpDto.
    /// </summary>
    public async Task<RespostaStatus> RequestNewOtpTotpAsync(string userId)
    {
        RespostaStatus returnValue = new RespostaStatus();

        const string url = "api/auth/requestTotp";

        returnValue.Message = "Erro ao enviar o novo código OTP.";

        try
        {
            TotpDtos.RequestTotpDto requestTotpDto = new()
            {
                Id = userId
            };

            var response = await _httpClient.PostAsJsonAsync(url, requestTotpDto);

            if (!response.IsSuccessStatusCode)
            {
                return returnValue;
            }

            var resposta = await response.Content.ReadFromJsonAsync<RespostaStatus>();

            if (resposta == null)
            {
                return returnValue;
            }

            returnValue.Success = resposta.Success;
            returnValue.Message = resposta.Message;

            return returnValue;
        }
        catch (Exception)
        {
            return returnValue;
        }
    }
}
