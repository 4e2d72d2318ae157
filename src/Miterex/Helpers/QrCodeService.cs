using StbImageSharp;
using ZXing;
using ZXing.Common;

namespace Miterex.Helpers;

/// <summary>
/// Reads the QR code in an image file (PNG, JPEG, BMP).
/// </summary>
public class QrCodeService
{
    /// <summary>
    /// The decoded text, or an empty string when the image holds no readable QR code.
    /// </summary>
    public string ReadQr(Stream stream)
    {
        ImageResult image = ImageResult.FromStream(stream, ColorComponents.RedGreenBlueAlpha);
        var source = new RGBLuminanceSource(image.Data, image.Width, image.Height, RGBLuminanceSource.BitmapFormat.RGBA32);
        var reader = new BarcodeReaderGeneric
        {
            Options = new DecodingOptions { PossibleFormats = [BarcodeFormat.QR_CODE], TryHarder = true }
        };
        return reader.Decode(source)?.Text ?? string.Empty;
    }
}
