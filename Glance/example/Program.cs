/*
 * Drives the Glance wrapper through one fixed sequence: settings and driver install, sign-in,
 * display queries, a host session opened on the user then used and ended, logout, then the static
 * visitor and the presence visitor. Results and the events each object raises are written to the
 * console.
 */
using System;
using System.Diagnostics;
using Glance;

// Runs each part of the wrapper once through the native library (here its stand-in) and prints
// what comes back.
Trace.Listeners.Add(new TextWriterTraceListener(Console.Out));

using (Settings settings = new Settings())
{
    Console.WriteLine("driver: " + settings.CheckInstall());
    // CheckInstall runs before and after Install, so the two printed statuses show what Install
    // changed.
    settings.Install();
    Console.WriteLine("driver after Install: " + settings.CheckInstall());
    Console.WriteLine("version: " + settings.Get("version"));
}

using User user = new User();
user.OnEvent += e => { Console.WriteLine("user event: " + e.code + " " + e.message); return true; };
user.Authenticate();
Console.WriteLine("signed in: " + user.Authenticated());

Console.WriteLine("displays: " + Session.GetDisplayCount() + ", main monitor " + Session.GetMainMonitor()
    + ", display 0 is " + Session.GetDisplayType(0));

// The session is built on user's native pointer, so user is created first and, through its using
// declaration, stays undisposed until the program ends.
using (HostSession session = new HostSession(user))
{
    session.OnEvent += e => { Console.WriteLine("session event: " + e.code + " " + e.message + ", reason " + e.GetValue("reason")); return true; };
    Console.WriteLine("can pause: " + session.CanInvokeAction(Glance.Action.Pause));
    session.InvokeAction(Glance.Action.Pause);
    session.InvokeAction(Glance.Action.Resume);
    session.DrawGesture(10, 10, 100, 50, true);
    // End marks the session not live, so CanInvokeAction then answers false and the later Pause is
    // a failing native call.
    session.End();
    Console.WriteLine("can pause after End: " + session.CanInvokeAction(Glance.Action.Pause));
    Console.WriteLine("pausing the ended session:");
    session.InvokeAction(Glance.Action.Pause);
}

user.Logout();
Console.WriteLine("signed in after Logout: " + user.Authenticated());

Visitor.OnEvent += e => { Console.WriteLine("visitor event: " + e.code + " " + e.message + ", reason " + e.GetValue("reason")); return true; };
Visitor.Pause(true);
Visitor.Pause(false);
Visitor.EndSession();

// SignalVisibility fails unless Connect has run and Disconnect has not.
PresenceVisitor.Connect();
PresenceVisitor.SignalVisibility(true);
Console.WriteLine("presence visibility signalled");
PresenceVisitor.Disconnect();
