using Plugin.Maui.Audio;
using QRCoder;

namespace Miterex.Helpers;

public static class Utilitario
{
    /// <summary>
    /// Writes the QR code of the text as a PNG in the cache folder and returns its path.
    /// </summary>
    public static async Task<string> GenerateQrFileAsync(string text)
    {
        using QRCodeGenerator generator = new QRCodeGenerator();
        using QRCodeData data = generator.CreateQrCode(text, QRCodeGenerator.ECCLevel.Q);
        using PngByteQRCode qrCode = new PngByteQRCode(data);
        byte[] png = qrCode.GetGraphic(20, true);

        string path = Path.Combine(FileSystem.CacheDirectory, $"qr_{Guid.NewGuid():N}.png");
        await File.WriteAllBytesAsync(path, png);
        return path;
    }

    /// <summary>
    /// Plays the scan sound when asked to.
    /// </summary>
    public static async void PlayAudio(bool play)
    {
        if (!play)
            return;

        var player = AudioManager.Current.CreatePlayer(await FileSystem.OpenAppPackageFileAsync("beep.wav"));
        player.Play();
    }
}
