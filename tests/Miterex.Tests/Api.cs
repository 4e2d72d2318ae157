using System.Diagnostics;
using System.Net;
using System.Net.Http.Json;
using System.Net.Sockets;
using System.Text.Json;
using System.Text.RegularExpressions;
using MiterexHost;

namespace Miterex.Tests;

/// <summary>
/// The API stand-in, started once for the test run on a free loopback port, and the app pointed at
/// it. Its mail folder is where the tests read the codes, as a user reads them.
/// </summary>
public static class Api
{
    private static readonly Lazy<string> Url = new(Start);
    public static readonly string MailDir = Directory.CreateTempSubdirectory("miterex-mail").FullName;

    private static string Start()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        string url = $"http://127.0.0.1:{port}/";

        string dll = Path.Combine(AppContext.BaseDirectory.Replace(Path.Combine("tests", "Miterex.Tests"), Path.Combine("stubs", "MiterexApi")), "MiterexApi.dll");
        var info = new ProcessStartInfo("dotnet", [dll, "--urls", url.TrimEnd('/')]) { RedirectStandardOutput = true };
        info.Environment["MITEREX_MAIL_DIR"] = MailDir;
        info.Environment["MITEREX_UPLOAD_DIR"] = Directory.CreateTempSubdirectory("miterex-uploads").FullName;
        var server = Process.Start(info)!;
        AppDomain.CurrentDomain.ProcessExit += (_, _) => server.Kill();
        while (server.StandardOutput.ReadLine() is string line && !line.Contains("Now listening")) { }
        _ = server.StandardOutput.ReadToEndAsync();

        Environment.SetEnvironmentVariable("MITEREX_API_URL", url);
        Environment.SetEnvironmentVariable("MITEREX_UPLOAD_URL", url);
        return url;
    }

    /// <summary>A phone with empty storage, started against the API stand-in.</summary>
    public static Phone NewPhone()
    {
        _ = Url.Value;
        return new Phone(Directory.CreateTempSubdirectory("miterex-phone").FullName, TextWriter.Null).Start();
    }

    /// <summary>The code in the newest mail to that address.</summary>
    public static string LastCode(string email)
    {
        var file = Directory.GetFiles(MailDir, $"*-{email}.txt").Order().Last();
        return Regex.Match(File.ReadAllText(file), @"Código: (\d+)").Groups[1].Value;
    }

    /// <summary>The text of the newest mail to that address.</summary>
    public static string LastMail(string email) =>
        File.ReadAllText(Directory.GetFiles(MailDir, $"*-{email}.txt").Order().Last());

    /// <summary>A new confirmed client (password "Novo#12345", no money), registered through the API.</summary>
    public static async Task<string> NewUser()
    {
        string email = $"u{Guid.NewGuid():N}@miterex.test";
        using var http = new HttpClient { BaseAddress = new Uri(Url.Value) };
        var r = await http.PostAsJsonAsync("api/utilizador/register", new { Email = email, Password = "Novo#12345", Nome = "Novo Cliente", Telefone = "9912345" });
        string hash = (await r.Content.ReadFromJsonAsync<JsonElement>()).GetProperty("hash").GetString()!;
        (await http.PostAsJsonAsync("api/utilizador/validarRegisto", new { UserId = hash, Otp = int.Parse(LastCode(email)) })).EnsureSuccessStatusCode();
        return email;
    }

    /// <summary>An HttpClient on the API signed in as that user (test setup and checks, not the app).</summary>
    public static async Task<HttpClient> As(string email, string password)
    {
        var http = new HttpClient { BaseAddress = new Uri(Url.Value) };
        var login = await (await http.PostAsJsonAsync("api/utilizador/auth", new { Email = email, Password = password })).Content.ReadFromJsonAsync<JsonElement>();
        http.DefaultRequestHeaders.Authorization = new("Bearer", login.GetProperty("accessToken").GetString());
        return http;
    }

    /// <summary>Makes that many transfers of montante from the user to the e-mail, through the API.</summary>
    public static async Task Send(string email, string password, string to, decimal montante, int times = 1)
    {
        using var http = await As(email, password);
        for (int i = 0; i < times; i++)
            Assert.True((await (await http.PostAsJsonAsync("api/trans/transferirWithEmail", new { Email = to, Montante = montante, Descricao = $"teste {i}", Tipo = 1 }))
                .Content.ReadFromJsonAsync<JsonElement>()).GetProperty("success").GetBoolean());
    }

    /// <summary>The balance of the user's Corrente account, as the API tells it ("1 234,50 ECV").</summary>
    public static async Task<decimal> Balance(string email, string password)
    {
        using var http = await As(email, password);
        string text = (await http.GetFromJsonAsync<JsonElement>("api/conta/balance?t=1")).GetProperty("balance").GetString()!;
        return decimal.Parse(text.Replace(" ECV", "").Replace(" ", ""), new System.Globalization.CultureInfo("pt-CV"));
    }
}
