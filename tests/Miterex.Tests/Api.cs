using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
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
}
