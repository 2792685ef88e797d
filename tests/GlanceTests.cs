/*
 * Exercises the Glance wrapper's settings, user, display, session, visitor and presence calls,
 * checking return values, raised events and Trace output. Traced records what one action writes to
 * Trace, so a test can show that calls succeeded by tracing nothing, or that a failure was traced.
 * Tests that touch shared state set it first or undo it in a finally.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using Glance;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The wrapper through the native library's stand-in. The driver, visitor and presence state
    /// and Trace are process-wide, so these tests share one class and run one at a time.
    /// </summary>
    public class GlanceTests
    {
        /// <summary>
        /// Collects every Write and WriteLine into one buffer; the lock stops writes from different
        /// threads from corrupting the StringBuilder.
        /// </summary>
        private sealed class TraceRecorder : TraceListener
        {
            public readonly StringBuilder Text = new StringBuilder();
            public override void Write(string message) { lock (Text) Text.Append(message); }
            public override void WriteLine(string message) { lock (Text) Text.AppendLine(message); }
        }

        /// <summary>
        /// Returns what the action traced; the finally detaches the recorder even when the action
        /// throws, so Trace.Listeners does not keep growing.
        /// </summary>
        private static string Traced(System.Action action)
        {
            TraceRecorder recorder = new TraceRecorder();
            Trace.Listeners.Add(recorder);
            try {
                action();
            } finally {
                Trace.Listeners.Remove(recorder);
            }
            return recorder.Text.ToString();
        }

        [Fact]
        public void DriverIsInstalledOnlyBetweenInstallAndUninstall()
        {
            using Settings settings = new Settings();
            // Uninstalling first gives a known starting state, whatever an earlier test or run
            // left installed.
            settings.Uninstall();
            Assert.Equal(Settings.DriverStatus.DriverNotInstalled, settings.CheckInstall());
            settings.Install();
            Assert.Equal(Settings.DriverStatus.DriverInstalledOK, settings.CheckInstall());
            settings.Uninstall();
            Assert.Equal(Settings.DriverStatus.DriverNotInstalled, settings.CheckInstall());
        }

        [Fact]
        public void VersionSettingIsTheLibraryVersion()
        {
            using Settings settings = new Settings();
            // The expected value is read from the Glance assembly by reflection, so the test holds
            // whatever version the assembly carries.
            Assert.Equal(typeof(Settings).Assembly.GetName().Version.ToString(), settings.Get("version"));
        }

        [Fact]
        public void AuthenticateSignsInWithAnEventAndLogoutSignsOut()
        {
            using User user = new User();
            List<Event> events = new List<Event>();
            user.OnEvent += e => { events.Add(e); return true; };

            user.Authenticate();
            Assert.True(user.Authenticated());
            // Assert.Single fails unless exactly one event arrived, so Authenticate must raise
            // LoginSucceeded and nothing else.
            Assert.Equal(EventCode.LoginSucceeded, Assert.Single(events).code);

            user.Logout();
            Assert.False(user.Authenticated());
        }

        [Fact]
        public void DisplaysAreReadFromTheLibrary()
        {
            Assert.Equal(1, Session.GetDisplayCount());
            Assert.Equal(0, Session.GetMainMonitor());
            Assert.Equal(DisplayType.Monitor, Session.GetDisplayType(0));
            Assert.Equal(DisplayType.Monitor, Visitor.GetDisplayType(0));
        }

        [Fact]
        public void FailedNativeCallIsTracedAndGivesTheDefault()
        {
            // Starting from Monitor means a None afterwards proves the call returned the default;
            // display 1 is out of range when only display 0 exists.
            DisplayType type = DisplayType.Monitor;
            string traced = Traced(() => type = Session.GetDisplayType(1));
            Assert.Equal(DisplayType.None, type);
            Assert.Contains("ArgumentOutOfRangeException", traced);
        }

        [Fact]
        public void HostSessionRunsActionsUntilEndedAndReportsActionsAfter()
        {
            using User user = new User();
            using HostSession session = new HostSession(user);
            List<Event> events = new List<Event>();
            session.OnEvent += e => { events.Add(e); return true; };

            Assert.True(session.CanInvokeAction(Action.Pause));
            Assert.Empty(Traced(() => {
                session.InvokeAction(Action.Pause);
                session.DrawGesture(1, 2, 3, 4, true);
                session.DimViewer(true);
            }));

            // Ending as host raises one SessionEnded with reason host, after which Pause is no
            // longer allowed and Resume traces an ended-session error.
            session.End();
            Event ended = Assert.Single(events);
            Assert.Equal(EventCode.SessionEnded, ended.code);
            Assert.Equal("host", ended.GetValue("reason"));
            Assert.False(session.CanInvokeAction(Action.Pause));
            Assert.Contains("The session has ended", Traced(() => session.InvokeAction(Action.Resume)));
        }

        [Fact]
        public void GuestSessionEndRaisesItsOwnEventWithoutOtherValues()
        {
            using GuestSession session = new GuestSession();
            Event ended = null;
            session.OnEvent += e => { ended = e; return true; };
            session.End();
            Assert.Equal("guest", ended.GetValue("reason"));
            // GetValue throws KeyNotFoundException for a key the event lacks, so this proves a
            // guest end carries no session key.
            Assert.Throws<KeyNotFoundException>(() => ended.GetValue("sessionkey"));
        }

        [Fact]
        public void VisitorEndSessionReachesOnEventSubscribers()
        {
            List<Event> events = new List<Event>();
            // Kept in a variable so the same delegate can be removed; a handler left on the static
            // event would collect other tests' events.
            OnGlanceEvent handler = e => { events.Add(e); return true; };
            Visitor.OnEvent += handler;
            try {
                // Pause and EnableRC must raise no events, since Assert.Single below allows only
                // the end event.
                Visitor.Pause(true);
                Visitor.EnableRC(true);
                Visitor.EndSession();
            } finally {
                Visitor.OnEvent -= handler;
            }
            Event ended = Assert.Single(events);
            Assert.Equal(EventCode.SessionEnded, ended.code);
            Assert.Equal("visitor", ended.GetValue("reason"));
        }

        [Fact]
        public void PresenceSignalsVisibilityOnlyWhileConnected()
        {
            PresenceVisitor.Connect();
            // While connected, SignalVisibility traces nothing; after Disconnect the same call
            // traces a not connected message instead of throwing.
            Assert.Empty(Traced(() => PresenceVisitor.SignalVisibility(true)));
            PresenceVisitor.Disconnect();
            Assert.Contains("not connected", Traced(() => PresenceVisitor.SignalVisibility(true)));
        }
    }
}
