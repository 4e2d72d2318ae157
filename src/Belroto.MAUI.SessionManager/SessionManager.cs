/*
 * Tracks one app-wide session with an inactivity deadline. StartTrackSessionAsync marks the
 * session active, sets the deadline, then polls once per second until the deadline passes or
 * tracking ends. ExtendSession moves the deadline and alert time forward and re-arms the alert,
 * which the loop raises at most once per extension. SessionExpired fires only when the deadline
 * passes while still active. Handlers are held through weak event managers.
 */
using System;
using System.Diagnostics;
using System.Threading.Tasks;

namespace Belroto.MAUI.SessionManager
{
    public sealed class SessionManager
    {
        private static readonly Lazy<SessionManager> lazy = new Lazy<SessionManager>(() => new SessionManager());
        public static SessionManager Instance => lazy.Value;
        public TimeSpan AlertBeforeExpiration { get; set; } = TimeSpan.FromMinutes(1);
        private DateTime _sessionExpirationTime;
        private DateTime _sessionAlertTime;
        public event EventHandler SessionExpired
        {
            add => _sessionExpiredEvent.AddEventHandler(value, nameof(SessionExpired));
            remove => _sessionExpiredEvent.RemoveEventHandler(value, nameof(SessionExpired));
        }
        public event EventHandler SessionAlert
        {
            add => _alertSessionEvent.AddEventHandler(value, nameof(SessionAlert));
            remove => _alertSessionEvent.RemoveEventHandler(value, nameof(SessionAlert));
        }
        public bool HasShownAlert { get; private set; }
        public TimeSpan SessionDuration { get; set; }
        public bool IsSessionActive { get; private set; }
        private readonly Microsoft.Maui.WeakEventManager _sessionExpiredEvent = new Microsoft.Maui.WeakEventManager();
        private readonly Microsoft.Maui.WeakEventManager _alertSessionEvent = new Microsoft.Maui.WeakEventManager();

        private SessionManager()
        {
            // With the default one-minute AlertBeforeExpiration, 1.3 minutes (78 seconds) puts the
            // alert about 18 seconds after each extension.
            SessionDuration = TimeSpan.FromMinutes(1.3);
            _sessionExpirationTime = DateTime.MinValue;
            HasShownAlert = false;
        }

        public async Task StartTrackSessionAsync() {
            IsSessionActive = true;
            // Must follow setting IsSessionActive, because ExtendSession returns early when
            // inactive and the loop would then end at once against the MinValue deadline.
            ExtendSession();
            await StartSessionTimerAsync();
        }

        public void EndTrackSession()
        {
            IsSessionActive = false;
            // The running loop stops at its next check and, since IsSessionActive is already
            // false, raises no SessionExpired.
            _sessionExpirationTime = DateTime.MinValue;
        }

        public void ExtendSession() {
            if (!IsSessionActive) return;
            Debug.WriteLine("Session extended");
            _sessionExpirationTime = DateTime.Now.Add(SessionDuration);
            // If AlertBeforeExpiration exceeds SessionDuration, this time is already past and the
            // alert fires on the first tick.
            _sessionAlertTime = _sessionExpirationTime - AlertBeforeExpiration;
            HasShownAlert = false;
        }

        private async Task StartSessionTimerAsync()
        {
            while (IsSessionActive && DateTime.Now < _sessionExpirationTime)
            {
                // Checks run once per second, so either event can fire up to about a second late.
                await Task.Delay(1000);
                if (DateTime.Now >= _sessionAlertTime && !HasShownAlert) {
                    HasShownAlert = true;
                    RaiseSessionAlert();
                }
            }

            // Skipped after EndTrackSession, so a manual end raises no expiry.
            if (IsSessionActive)
            {
                IsSessionActive = false;
                RaiseSessionExpired();
            }
        }

        private void RaiseSessionExpired() { 
            _sessionExpiredEvent.HandleEvent(this, EventArgs.Empty, nameof(SessionExpired));
        }

        private void RaiseSessionAlert() {
            _alertSessionEvent.HandleEvent(this, EventArgs.Empty, nameof(SessionAlert));
        }
    }
}
