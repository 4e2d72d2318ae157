// Stand-in for the Android host (the platform's part), not the app: the device services that MAUI
// Essentials leaves unimplemented on plain net10.0, installed through Essentials' internal static
// setters. Only what Miterex calls works; the rest throws NotSupportedException.
using System.Reflection;
using System.Text.Json;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.ApplicationModel.DataTransfer;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Storage;

namespace MiterexHost;

internal static class Essentials
{
    public static void Install(Phone phone)
    {
        Set(typeof(SecureStorage), "SetDefault", phone.SecureStorage);
        Set(typeof(DeviceInfo), "SetCurrent", new HostDeviceInfo());
        Set(typeof(FileSystem), "SetCurrent", new HostFileSystem(phone.HostDir));
        Set(typeof(FilePicker), "SetDefault", new HostFilePicker());
        Set(typeof(Clipboard), "SetDefault", new HostClipboard(phone));
        Set(typeof(Share), "SetDefault", new HostShare(phone));
        Set(typeof(Launcher), "SetDefault", new HostLauncher(phone));
        Set(typeof(MainThread), "SetCustomImplementation",
            (Func<bool>)(() => UiDispatcherProvider.Current?.IsCurrent == true),
            (Action<Action>)(action => UiDispatcherProvider.Current?.Dispatch(action)));
    }

    private static void Set(Type type, string setter, params object[] args) =>
        (type.GetMethod(setter, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public)
            ?? throw new MissingMethodException(type.FullName, setter)).Invoke(null, args);
}

/// <summary>SecureStorage kept as a JSON object of strings in one file, read at start.</summary>
public sealed class FileSecureStorage(string file) : ISecureStorage
{
    private readonly Dictionary<string, string> _values = File.Exists(file)
        ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file)) ?? new()
        : new();

    public string FilePath { get; } = file;
    public IReadOnlyDictionary<string, string> Values { get { lock (_values) return new Dictionary<string, string>(_values); } }

    public Task<string?> GetAsync(string key)
    {
        lock (_values) return Task.FromResult(_values.TryGetValue(key, out var v) ? v : null);
    }

    public Task SetAsync(string key, string value)
    {
        ArgumentNullException.ThrowIfNull(value); // as on the device
        lock (_values) { _values[key] = value; Save(); }
        return Task.CompletedTask;
    }

    public bool Remove(string key)
    {
        lock (_values) { var removed = _values.Remove(key); Save(); return removed; }
    }

    public void RemoveAll()
    {
        lock (_values) { _values.Clear(); Save(); }
    }

    private void Save()
    {
        Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FilePath))!);
        File.WriteAllText(FilePath, JsonSerializer.Serialize(_values, new JsonSerializerOptions { WriteIndented = true }));
    }
}

/// <summary>An Android phone with this machine's model, maker and OS version.</summary>
internal sealed class HostDeviceInfo : IDeviceInfo
{
    private static string Read(string path, string fallback)
    {
        try { var s = File.ReadAllText(path).Trim('\0', ' ', '\n'); return s.Length > 0 ? s : fallback; }
        catch { return fallback; }
    }

    public string Model { get; } = Read("/sys/devices/virtual/dmi/id/product_name", Read("/proc/device-tree/model", Environment.MachineName));
    public string Manufacturer { get; } = Read("/sys/devices/virtual/dmi/id/sys_vendor", "unknown");
    public string Name { get; } = Environment.MachineName;
    public string VersionString => Version.ToString();
    public Version Version { get; } = Environment.OSVersion.Version;
    public DevicePlatform Platform => DevicePlatform.Android;
    public DeviceIdiom Idiom => DeviceIdiom.Phone;
    public DeviceType DeviceType => DeviceType.Virtual;
}

/// <summary>App data and cache under the host folder; package files from the app's Resources/Raw.</summary>
internal sealed class HostFileSystem(string hostDir) : IFileSystem
{
    private static readonly string RawDir = Path.Combine(AppContext.BaseDirectory, "Resources", "Raw");

    public string CacheDirectory { get; } = Directory.CreateDirectory(Path.Combine(hostDir, "cache")).FullName;
    public string AppDataDirectory { get; } = Directory.CreateDirectory(Path.Combine(hostDir, "files")).FullName;
    public Task<Stream> OpenAppPackageFileAsync(string filename) =>
        Task.FromResult<Stream>(File.OpenRead(Path.Combine(RawDir, filename)));
    public Task<bool> AppPackageFileExistsAsync(string filename) =>
        Task.FromResult(File.Exists(Path.Combine(RawDir, filename)));
}

/// <summary>Picks the file that Phone.PickFile (or MITEREX_PICK_FILE) names; cancelled when none.</summary>
internal sealed class HostFilePicker : IFilePicker
{
    public Task<FileResult?> PickAsync(PickOptions? options = null) =>
        Task.FromResult(Phone.PickFile is { Length: > 0 } path ? new FileResult(Path.GetFullPath(path)) : null);
    /// <summary>
    /// Throws here, unlike MAUI on Android, which lets the user pick several files.
    /// </summary>
    public Task<IEnumerable<FileResult>?> PickMultipleAsync(PickOptions? options = null) => throw new NotSupportedException();
}

internal sealed class HostClipboard(Phone phone) : IClipboard
{
    private string? _text;
    public bool HasText => !string.IsNullOrEmpty(_text);
    public event EventHandler<EventArgs>? ClipboardContentChanged;
    public Task<string?> GetTextAsync() => Task.FromResult(_text);
    public Task SetTextAsync(string? text)
    {
        _text = text;
        phone.Write($"CLIPBOARD: {text}");
        ClipboardContentChanged?.Invoke(this, EventArgs.Empty);
        return Task.CompletedTask;
    }
}

internal sealed class HostShare(Phone phone) : IShare
{
    public Task RequestAsync(ShareTextRequest request)
    {
        phone.Write($"SHARE: {request.Title}: {string.Join(" ", new[] { request.Subject, request.Text, request.Uri }.Where(s => !string.IsNullOrEmpty(s)))}");
        return Task.CompletedTask;
    }
    public Task RequestAsync(ShareFileRequest request)
    {
        phone.Write($"SHARE: {request.Title}: {request.File?.FullPath}");
        return Task.CompletedTask;
    }
    public Task RequestAsync(ShareMultipleFilesRequest request)
    {
        phone.Write($"SHARE: {request.Title}: {string.Join(" ", request.Files?.Select(f => f.FullPath) ?? [])}");
        return Task.CompletedTask;
    }
}

internal sealed class HostLauncher(Phone phone) : ILauncher
{
    /// <summary>
    /// Returns true for any URI, unlike MAUI on Android, which checks whether an installed app can
    /// open it.
    /// </summary>
    public Task<bool> CanOpenAsync(Uri uri) => Task.FromResult(true);
    /// <summary>
    /// Only writes the URI to the phone output and reports success, where MAUI would open another
    /// app.
    /// </summary>
    public Task<bool> OpenAsync(Uri uri) { phone.Write($"LAUNCH: {uri}"); return Task.FromResult(true); }
    public Task<bool> OpenAsync(OpenFileRequest request) { phone.Write($"LAUNCH: {request.File?.FullPath}"); return Task.FromResult(true); }
    public Task<bool> TryOpenAsync(Uri uri) => OpenAsync(uri);
}
