// Stand-in for the Android host (the platform's part), not the app: the phone's main (UI) thread.
// One dedicated thread runs a queue of work; it is the SynchronizationContext of that thread (so
// await continuations in app code come back to it, as on Android's main looper) and the MAUI
// IDispatcher. Async void methods (OnStart, OnAppearing, ...) are counted, so a caller can wait
// until the app has settled.
using System.Collections.Concurrent;
using Microsoft.Maui.Dispatching;

namespace MiterexHost;

public sealed class UiThread : SynchronizationContext, IDispatcher
{
    private readonly BlockingCollection<Action> _queue = new();
    private readonly Thread _thread;
    private int _busy, _pendingAsyncVoid, _pendingDelayed;

    /// <summary>Called with every exception that escapes a work item (async void included).</summary>
    public event Action<Exception>? Error;
    /// <summary>Called on the UI thread after each work item.</summary>
    public event Action? AfterEach;

    public UiThread()
    {
        _thread = new Thread(Run) { IsBackground = true, Name = "Miterex UI thread" };
        _thread.Start();
    }

    public bool IsCurrent => Thread.CurrentThread == _thread;

    /// <summary>Nothing queued or running, and no async void method of the app still awaiting.</summary>
    public bool IsIdle => _queue.Count == 0 && Volatile.Read(ref _busy) == 0
        && Volatile.Read(ref _pendingAsyncVoid) == 0 && Volatile.Read(ref _pendingDelayed) == 0;

    private void Run()
    {
        SetSynchronizationContext(this);
        foreach (var work in _queue.GetConsumingEnumerable())
        {
            Volatile.Write(ref _busy, 1);
            try { work(); } catch (Exception e) { Error?.Invoke(e); }
            try { AfterEach?.Invoke(); } catch (Exception e) { Error?.Invoke(e); }
            Volatile.Write(ref _busy, 0);
        }
    }

    private bool Enqueue(Action work)
    {
        try { _queue.Add(work); return true; }
        catch (InvalidOperationException) { return false; } // stopped
    }

    public void Stop()
    {
        _queue.CompleteAdding();
        if (!IsCurrent) _thread.Join(TimeSpan.FromSeconds(5));
    }

    // SynchronizationContext
    public override void Post(SendOrPostCallback d, object? state) => Enqueue(() => d(state));
    public override void Send(SendOrPostCallback d, object? state)
    {
        if (IsCurrent) d(state);
        else InvokeAsync(() => d(state)).GetAwaiter().GetResult();
    }
    public override SynchronizationContext CreateCopy() => this;
    public override void OperationStarted() => Interlocked.Increment(ref _pendingAsyncVoid);
    public override void OperationCompleted() => Interlocked.Decrement(ref _pendingAsyncVoid);

    // IDispatcher
    public bool IsDispatchRequired => !IsCurrent;
    public bool Dispatch(Action action) => Enqueue(action);
    public bool DispatchDelayed(TimeSpan delay, Action action)
    {
        Interlocked.Increment(ref _pendingDelayed);
        Task.Delay(delay).ContinueWith(_ => { Enqueue(action); Interlocked.Decrement(ref _pendingDelayed); });
        return true;
    }
    public IDispatcherTimer CreateTimer() => new Timer(this);

    /// <summary>Runs the function on the UI thread (inline when already on it) and returns its task.</summary>
    public Task<T> InvokeAsync<T>(Func<Task<T>> func)
    {
        if (IsCurrent) return func();
        var done = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
        if (!Enqueue(async () =>
            {
                try { done.SetResult(await func()); } catch (Exception e) { done.SetException(e); }
            }))
            done.SetException(new ObjectDisposedException(nameof(UiThread)));
        return done.Task;
    }
    public Task<T> InvokeAsync<T>(Func<T> func) => InvokeAsync(() => Task.FromResult(func()));
    public Task InvokeAsync(Func<Task> func) => InvokeAsync(async () => { await func(); return true; });
    public Task InvokeAsync(Action action) => InvokeAsync(() => { action(); return true; });

    private sealed class Timer(UiThread ui) : IDispatcherTimer
    {
        private System.Threading.Timer? _timer;
        public TimeSpan Interval { get; set; }
        public bool IsRepeating { get; set; } = true;
        public bool IsRunning => _timer != null;
        public event EventHandler? Tick;

        public void Start()
        {
            Stop();
            var due = Interval > TimeSpan.Zero ? Interval : TimeSpan.FromMilliseconds(1);
            System.Threading.Timer? self = null;
            self = _timer = new System.Threading.Timer(_ => ui.Dispatch(() =>
            {
                if (_timer != self) return;
                if (!IsRepeating) Stop();
                Tick?.Invoke(this, EventArgs.Empty);
            }), null, due, IsRepeating ? due : Timeout.InfiniteTimeSpan);
        }

        public void Stop()
        {
            _timer?.Dispose();
            _timer = null;
        }
    }
}

/// <summary>Every thread gets the UI thread of the phone started last (a phone has one main thread).</summary>
internal sealed class UiDispatcherProvider : IDispatcherProvider
{
    public static UiThread? Current;
    public IDispatcher? GetForCurrentThread() => Current;
}
