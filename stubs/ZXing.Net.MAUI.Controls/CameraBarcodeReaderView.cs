// Stand-in for the ZXing.Net.MAUI.Controls package, which no registry here serves. The camera is a
// device: this view has no lens, and Read hands it the text that a lens would have decoded.
using Microsoft.Maui.Controls;
using Microsoft.Maui.Hosting;

namespace ZXing.Net.Maui
{
    [Flags]
    public enum BarcodeFormat { None = 0, QrCode = 1 }

    public class BarcodeReaderOptions
    {
        public BarcodeFormat Formats { get; set; }
        public bool AutoRotate { get; set; }
        public bool Multiple { get; set; }
    }

    public class BarcodeResult
    {
        public string Value { get; init; } = string.Empty;
        public BarcodeFormat Format { get; init; }
    }

    public class BarcodeDetectionEventArgs(BarcodeResult[] results) : EventArgs
    {
        public BarcodeResult[] Results { get; } = results;
    }
}

namespace ZXing.Net.Maui.Controls
{
    public static class AppBuilderExtensions
    {
        public static MauiAppBuilder UseBarcodeReader(this MauiAppBuilder builder) => builder;
    }

    public class CameraBarcodeReaderView : View
    {
        public BarcodeReaderOptions Options { get; set; } = new();
        public bool IsDetecting { get; set; } = true;
        public bool IsTorchOn { get; set; }
        public event EventHandler<BarcodeDetectionEventArgs>? BarcodesDetected;

        /// <summary>What the lens reads: raised as a detection while the view is detecting.</summary>
        public void Read(string value)
        {
            if (IsDetecting)
                BarcodesDetected?.Invoke(this, new BarcodeDetectionEventArgs([new BarcodeResult { Value = value, Format = BarcodeFormat.QrCode }]));
        }
    }
}
