// Stand-in for the Android host (the platform's part), not the app: starts Miterex as Android does
// (MauiProgram.CreateMauiApp, App.CreateWindow, Window.Created and Activated) on a UI thread of its
// own, and exposes what runs and tests need: the shown page, the services, waits, alerts, outputs.
using System.Collections.Concurrent;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Dispatching;
using Miterex;

namespace MiterexHost;

public sealed class Phone : IDisposable
{
    private static string? _pickFile;
    private readonly ConcurrentQueue<string> _output = new();
    private readonly ConcurrentQueue<Exception> _errors = new();
    private IMauiContext? _context;
    private Page? _lastPage;
    private readonly HashSet<ShellContent> _tabsTried = new(ReferenceEqualityComparer.Instance);

    /// <param name="hostDir">The host's app-data folder (default: MITEREX_HOST_DIR, else ~/.miterex-host).</param>
    /// <param name="output">Where lines (PAGE:, ALERT:, ...) are written (default: standard output; set Out = null to only keep them).</param>
    public Phone(string? hostDir = null, TextWriter? output = null)
    {
        HostDir = Path.GetFullPath(hostDir ?? Environment.GetEnvironmentVariable("MITEREX_HOST_DIR")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".miterex-host"));
        Directory.CreateDirectory(HostDir);
        Out = output ?? Console.Out;
        SecureStorage = new FileSecureStorage(Path.Combine(HostDir, "secure-storage.json"));
    }

    /// <summary>The file FilePicker.PickAsync returns (default: MITEREX_PICK_FILE); none: the user cancels.</summary>
    public static string? PickFile
    {
        get => _pickFile ?? Environment.GetEnvironmentVariable("MITEREX_PICK_FILE");
        set => _pickFile = value;
    }

    public string HostDir { get; }
    public TextWriter? Out { get; set; }
    /// <summary>The phone's SecureStorage ($HostDir/secure-storage.json); may be filled before Start.</summary>
    public FileSecureStorage SecureStorage { get; }
    public UiThread Ui { get; } = new();
    public MauiApp MauiApp { get; private set; } = null!;
    public IServiceProvider Services => MauiApp.Services;
    public App App { get; private set; } = null!;
    public Window Window { get; private set; } = null!;
    public Shell? Shell => Window?.Page as Shell;
    /// <summary>The page the user sees (Shell.Current.CurrentPage).</summary>
    public Page? CurrentPage => Window?.Page is Shell shell ? shell.CurrentPage : Window?.Page;
    /// <summary>How DisplayAlertAsync is answered: true presses accept (when there is one), false cancel.</summary>
    public bool AlertAnswer { get; set; } = true;

    /// <summary>Every line written (PAGE:, ALERT:, CLIPBOARD:, SHARE:, LAUNCH:, ERROR:), oldest first.</summary>
    public IReadOnlyList<string> Output => _output.ToArray();
    public string? LastOutput => _output.LastOrDefault();
    public IReadOnlyList<string> Alerts => Output.Where(l => l.StartsWith("ALERT: ")).Select(l => l["ALERT: ".Length..]).ToArray();
    /// <summary>The last alert as "title: message".</summary>
    public string? LastAlert => Alerts.LastOrDefault();
    /// <summary>Exceptions that escaped app code on the UI thread (async void included): a crash on a phone.</summary>
    public IReadOnlyList<Exception> Errors => _errors.ToArray();
    public event Action<Page?>? PageChanged;

    /// <summary>Installs the platform's part, builds the app, creates and starts its window (App.OnStart runs).</summary>
    public Phone Start()
    {
        UiDispatcherProvider.Current = Ui;
        DispatcherProvider.SetCurrent(new UiDispatcherProvider());
        Essentials.Install(this);
        DependencyService.RegisterSingleton<IFontNamedSizeService>(new HostFontNamedSizeService());
        Ui.Error += e => { _errors.Enqueue(e); Write($"ERROR: {e.GetType().Name}: {e.Message}"); };
        Ui.AfterEach += AfterEach;
        Ui.InvokeAsync(() =>
        {
            MauiApp = MauiProgram.CreateMauiApp();
            _context = new MauiContext(new HostServices(MauiApp.Services, this));
            App = (App)MauiApp.Services.GetRequiredService<IApplication>();
            Window = (Window)((IApplication)App).CreateWindow(new ActivationState(_context));
            var handler = new HostWindowHandler();
            handler.SetMauiContext(_context);
            Window.Handler = handler;
            Window.PropertyChanged += (_, e) => { if (e.PropertyName == nameof(Window.Page)) Show(Window.Page); };
            Show(Window.Page);
            ((IWindow)Window).Created();
            ((IWindow)Window).Activated();
        }).GetAwaiter().GetResult();
        return this;
    }

    /// <summary>Gives a Shell the app's services (Shell resolves routed pages from them).</summary>
    private void Show(Page? page)
    {
        if (page is not Shell shell || shell.Handler != null) return;
        var handler = new HostShellHandler();
        handler.SetMauiContext(_context!);
        shell.Handler = handler;
    }

    /// <summary>After each piece of UI work: the tab the Shell landed on gets its page, as the platform
    /// creates it when it draws the tab; then a change of the shown page is written out.</summary>
    private void AfterEach()
    {
        if (Window?.Page is Shell { CurrentItem.CurrentItem.CurrentItem: ShellContent content }
            && ((IShellContentController)content).Page == null && _tabsTried.Add(content))
            ((IShellContentController)content).GetOrCreateContent();
        var page = CurrentPage;
        if (page == _lastPage) return;
        _lastPage = page;
        Write($"PAGE: {page?.GetType().Name ?? "(none)"}");
        PageChanged?.Invoke(page);
    }

    internal Task<bool> Alert(Page page, AlertArguments alert)
    {
        Write($"ALERT: {alert.Title}: {alert.Message}");
        return Task.FromResult(AlertAnswer && alert.Accept != null);
    }

    internal void Write(string line)
    {
        _output.Enqueue(line);
        lock (_output) Out?.WriteLine(line);
    }

    /// <summary>Runs UI work (navigation, commands, page changes) on the phone's UI thread.</summary>
    public Task RunAsync(Action action) => Ui.InvokeAsync(action);
    public Task RunAsync(Func<Task> action) => Ui.InvokeAsync(action);
    public Task<T> RunAsync<T>(Func<T> func) => Ui.InvokeAsync(func);
    public Task<T> RunAsync<T>(Func<Task<T>> func) => Ui.InvokeAsync(func);

    /// <summary>What MainActivity.OnUserInteraction does on each touch: extends the signed-in session.</summary>
    public void UserInteraction() => Belroto.MAUI.SessionManager.SessionManager.Instance.ExtendSession();

    /// <summary>Shell.Current.GoToAsync on the UI thread.</summary>
    public Task GoToAsync(string route) => RunAsync(() => Shell!.GoToAsync(route));

    /// <summary>Waits (polling on the UI thread) until the condition holds; TimeoutException otherwise.</summary>
    public async Task WaitUntilAsync(Func<bool> condition, TimeSpan? timeout = null, string? what = null)
    {
        var end = DateTime.UtcNow + (timeout ?? TimeSpan.FromSeconds(10));
        while (!await RunAsync(condition))
        {
            if (DateTime.UtcNow > end)
                throw new TimeoutException($"Not reached: {what ?? "condition"}. Page: {CurrentPage?.GetType().Name}; "
                    + $"last output: {LastOutput}; errors: {string.Join(" | ", Errors.Select(e => e.Message))}");
            await Task.Delay(20);
        }
    }

    /// <summary>Waits until the shown page is a T, and returns it.</summary>
    public async Task<T> WaitForPageAsync<T>(TimeSpan? timeout = null) where T : Page
    {
        await WaitUntilAsync(() => CurrentPage is T, timeout, $"page {typeof(T).Name}");
        return (T)CurrentPage!;
    }

    /// <summary>Waits until the UI thread has nothing queued and no async void method (OnStart,
    /// OnAppearing, command handlers...) of the app is still awaiting: the app has settled. Not while
    /// the session timer runs (TotpViewModel's Confirmar awaits SessionManager for 10 minutes).</summary>
    public async Task WaitForIdleAsync(TimeSpan? timeout = null)
    {
        var end = DateTime.UtcNow + (timeout ?? TimeSpan.FromSeconds(30));
        for (int quiet = 0; quiet < 3; quiet = Ui.IsIdle ? quiet + 1 : 0)
        {
            if (DateTime.UtcNow > end) throw new TimeoutException("The app did not settle.");
            await Task.Delay(10);
        }
    }

    public void Dispose() => Ui.Stop();
}
