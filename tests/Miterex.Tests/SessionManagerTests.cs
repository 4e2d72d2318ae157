/*
 * Tests the process-wide SessionManager: its alert and expiry events, how ExtendSession moves the
 * expiry, and how EndTrackSession stops tracking with no expiry. Each test subscribes handlers,
 * sets the duration and the alert lead, and starts tracking without awaiting it. Each removes its
 * handlers in finally, so later tests on the shared instance do not receive its events.
 */
using Belroto.MAUI.SessionManager;

namespace Miterex.Tests;

/// <summary>
/// SessionManager is one instance for the process, so every test that drives it sits in this
/// collection and runs alone.
/// </summary>
[Collection(nameof(SessionCollection))]
public class SessionManagerTests
{
    private static readonly SessionManager Session = SessionManager.Instance;

    [Fact]
    public async Task AlertComesBeforeExpiryAndExtendPushesExpiryBack()
    {
        var events = new List<(string, DateTime)>();
        // Each event is recorded with its time, so both order and timing can be checked.
        EventHandler onAlert = (s, e) => events.Add(("alert", DateTime.Now));
        EventHandler onExpired = (s, e) => events.Add(("expired", DateTime.Now));
        Session.SessionAlert += onAlert;
        Session.SessionExpired += onExpired;
        try
        {
            Session.SessionDuration = TimeSpan.FromSeconds(4);
            Session.AlertBeforeExpiration = TimeSpan.FromSeconds(3);
            var started = DateTime.Now;
            var tracking = Session.StartTrackSessionAsync();

            // A touch after 2.5 s moves the expiry from 4 s to 6.5 s.
            await Task.Delay(2500);
            Session.ExtendSession();
            // The tracking task ends when the session expires; the 15 s timeout keeps a hang from
            // blocking the run.
            await tracking.WaitAsync(TimeSpan.FromSeconds(15));

            // A 4 s duration with a 3 s lead puts the first alert at 1 s. After the touch at 2.5
            // s, a second alert at 3.5 s and one expiry at 6.5 s are expected.
            Assert.Equal(["alert", "alert", "expired"], events.Select(x => x.Item1));
            Assert.True(events[^1].Item2 - started >= TimeSpan.FromSeconds(6.5));
            Assert.False(Session.IsSessionActive);
        }
        finally
        {
            Session.SessionAlert -= onAlert;
            Session.SessionExpired -= onExpired;
        }
    }

    [Fact]
    public async Task EndTrackSessionStopsWithoutExpiry()
    {
        int expired = 0;
        EventHandler onExpired = (s, e) => expired++;
        Session.SessionExpired += onExpired;
        try
        {
            Session.SessionDuration = TimeSpan.FromSeconds(3);
            Session.AlertBeforeExpiration = TimeSpan.FromSeconds(1);
            var tracking = Session.StartTrackSessionAsync();
            await Task.Delay(1200);
            // Ends at 1.2 s, before the alert due at 2 s and the expiry due at 3 s.
            Session.EndTrackSession();

            await tracking.WaitAsync(TimeSpan.FromSeconds(5));
            // The extra 3 s wait passes the original expiry time, so a late expiry event would be
            // counted.
            await Task.Delay(3000);
            Assert.Equal(0, expired);
            Assert.False(Session.IsSessionActive);

            // Activity after the end starts nothing.
            Session.ExtendSession();
            Assert.False(Session.IsSessionActive);
        }
        finally
        {
            Session.SessionExpired -= onExpired;
        }
    }
}

/// <summary>
/// Tests in this collection do not run in parallel with other collections.
/// </summary>
[CollectionDefinition(nameof(SessionCollection), DisableParallelization = true)]
public class SessionCollection;
