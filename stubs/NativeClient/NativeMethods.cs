// Stand-in for the native client library that the Glance wrapper calls. The real library can't be
// had here, so this managed replacement is compiled into the wrapper. It keeps the state behind each
// native pointer it hands out and answers each call from the calls made before: the driver is
// installed only between Install and Uninstall, a user is signed in between Authenticate and Logout,
// there is one display, and a session is live until End. Registering a masking callback, for a session
// or the visitor, captures one frame: the callback gets a new window-to-region map, which is dropped
// once it returns, while the regions filled through it stay. Calls on an ended session, an unknown
// pointer or a disconnected presence visitor throw, as a failing native call does.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

internal static unsafe partial class NativeMethods
{
    private sealed class UserState
    {
        public _Glance.EventCallback OnEvent;
        public bool Authenticated;
    }

    private sealed class SettingsState
    {
        public _Glance.EventCallback OnEvent;
        public nint Value;
    }

    private sealed class SessionState
    {
        public _Glance.EventCallback OnEvent;
        public string Kind;
        public bool Live = true;
    }

    private sealed class EventState
    {
        public int Code;
        public int Type;
        public nint Message;
        public List<(nint Name, nint Value)> Properties = new List<(nint, nint)>();
    }

    private static readonly Dictionary<nint, object> objects = new Dictionary<nint, object>();
    private static readonly Dictionary<nint, List<int[]>> regions = new Dictionary<nint, List<int[]>>();
    private static int driverStatus;
    private static bool presenceConnected;

    private static T* New<T>(object state) where T : unmanaged
    {
        T* p = (T*)Marshal.AllocHGlobal(sizeof(T));
        lock (objects)
            objects[(nint)p] = state;
        return p;
    }

    private static S State<S>(void* p)
    {
        lock (objects)
            return (S)objects[(nint)p];
    }

    private static void Delete(void* p)
    {
        lock (objects)
            objects.Remove((nint)p);
        Marshal.FreeHGlobal((nint)p);
    }

    private static SessionState LiveSession(_Glance.GlanceSession* session)
    {
        SessionState state = State<SessionState>(session);
        if (!state.Live)
            throw new InvalidOperationException("The session has ended.");
        return state;
    }

    /// <summary>
    /// Builds a native event, hands it to the callback and frees it once the callback returns.
    /// </summary>
    private static void Raise(_Glance.EventCallback callback, Glance.EventCode code, string message, params (string Name, string Value)[] properties)
    {
        EventState state = new EventState { Code = (int)code, Type = (int)Glance.EventType.Info, Message = Marshal.StringToHGlobalUni(message) };
        foreach ((string name, string value) in properties)
            state.Properties.Add((Marshal.StringToHGlobalUni(name), Marshal.StringToHGlobalUni(value)));
        _Glance.Event* e = New<_Glance.Event>(state);
        try {
            callback(e);
        } finally {
            Delete(e);
            Marshal.FreeHGlobal(state.Message);
            foreach ((nint name, nint value) in state.Properties) {
                Marshal.FreeHGlobal(name);
                Marshal.FreeHGlobal(value);
            }
        }
    }

    // Events
    internal static int Event_GetCode(_Glance.Event* e) => State<EventState>(e).Code;
    internal static int Event_GetType(_Glance.Event* e) => State<EventState>(e).Type;
    internal static char* Event_GetMessage(_Glance.Event* e) => (char*)State<EventState>(e).Message;
    internal static int Event_GetPropertyCount(_Glance.Event* e) => State<EventState>(e).Properties.Count;
    internal static char* Event_GetPropertyName(_Glance.Event* e, int i) => (char*)State<EventState>(e).Properties[i].Name;
    internal static char* Event_GetPropertyValue(_Glance.Event* e, int i) => (char*)State<EventState>(e).Properties[i].Value;

    // Settings
    internal static _Glance.Settings* Settings_New(_Glance.EventCallback onEvent) => New<_Glance.Settings>(new SettingsState { OnEvent = onEvent });

    internal static void Settings_Delete(_Glance.Settings* settings)
    {
        Marshal.FreeHGlobal(State<SettingsState>(settings).Value);
        Delete(settings);
    }

    /// <summary>
    /// The answer stays valid until the next Get on the same settings; a name it doesn't know gives
    /// null.
    /// </summary>
    internal static char* Settings_Get(_Glance.Settings* settings, char* name)
    {
        SettingsState state = State<SettingsState>(settings);
        Marshal.FreeHGlobal(state.Value);
        state.Value = new string(name) == "version"
            ? Marshal.StringToHGlobalUni(typeof(NativeMethods).Assembly.GetName().Version.ToString())
            : 0;
        return (char*)state.Value;
    }

    internal static void Settings_Install(_Glance.Settings* settings)
    {
        State<SettingsState>(settings);
        driverStatus = (int)Glance.Settings.DriverStatus.DriverInstalledOK;
    }

    internal static void Settings_Uninstall(_Glance.Settings* settings)
    {
        State<SettingsState>(settings);
        driverStatus = (int)Glance.Settings.DriverStatus.DriverNotInstalled;
    }

    internal static int Settings_CheckInstall(_Glance.Settings* settings)
    {
        State<SettingsState>(settings);
        return driverStatus;
    }

    // User
    internal static _Glance.User* User_New(_Glance.EventCallback onEvent) => New<_Glance.User>(new UserState { OnEvent = onEvent });
    internal static void User_Delete(_Glance.User* user) => Delete(user);
    internal static bool User_Authenticated(_Glance.User* user) => State<UserState>(user).Authenticated;
    internal static void User_Logout(_Glance.User* user) => State<UserState>(user).Authenticated = false;

    internal static void User_Authenticate(_Glance.User* user)
    {
        UserState state = State<UserState>(user);
        state.Authenticated = true;
        Raise(state.OnEvent, Glance.EventCode.LoginSucceeded, "Login succeeded");
    }

    // Sessions
    internal static _Glance.HostSession* HostSession_New(_Glance.User* user, _Glance.EventCallback onEvent)
    {
        State<UserState>(user);
        return New<_Glance.HostSession>(new SessionState { OnEvent = onEvent, Kind = "host" });
    }

    internal static _Glance.GuestSession* GuestSession_New(_Glance.EventCallback onEvent) => New<_Glance.GuestSession>(new SessionState { OnEvent = onEvent, Kind = "guest" });
    internal static void HostSession_Delete(_Glance.HostSession* session) => Delete(session);
    internal static void GuestSession_Delete(_Glance.GuestSession* session) => Delete(session);

    internal static int Session_GetDisplayCount() => 1;
    internal static int Session_GetMainMonitor() => 0;
    internal static void Session_IdentifyMonitors() { }

    internal static _Glance.DisplayType Session_GetDisplayType(int n)
    {
        if (n < 0 || n >= Session_GetDisplayCount())
            throw new ArgumentOutOfRangeException(nameof(n), n, "No such display.");
        return _Glance.DisplayType.Monitor;
    }

    internal static bool Session_CanInvokeAction(_Glance.GlanceSession* session, _Glance.Action action) => State<SessionState>(session).Live;
    internal static void Session_InvokeAction(_Glance.GlanceSession* session, _Glance.Action action) => LiveSession(session);
    internal static void Session_DrawGesture(_Glance.GlanceSession* session, int x, int y, int width, int height, bool fade) => LiveSession(session);
    internal static void Session_DimViewer(_Glance.GlanceSession* session, bool dim) => LiveSession(session);

    internal static void Session_End(_Glance.GlanceSession* session)
    {
        SessionState state = State<SessionState>(session);
        if (!state.Live)
            return;
        state.Live = false;
        Raise(state.OnEvent, Glance.EventCode.SessionEnded, "Session ended", ("reason", state.Kind));
    }

    // Visitor
    internal static void Visitor_Pause(bool pause) { }
    internal static void Visitor_EnableRC(bool enable) { }
    internal static int Visitor_GetDisplayCount() => Session_GetDisplayCount();
    internal static int Visitor_GetMainMonitor() => Session_GetMainMonitor();
    internal static void Visitor_IdentifyMonitors() => Session_IdentifyMonitors();
    internal static _Glance.DisplayType Visitor_GetDisplayType(int n) => Session_GetDisplayType(n);

    internal static void Visitor_EndSession()
    {
        Raise(Glance.Visitor.EventHandler, Glance.EventCode.SessionEnded, "Session ended", ("reason", "visitor"));
    }

    // Presence
    internal static void PresenceVisitor_Connect() => presenceConnected = true;
    internal static void PresenceVisitor_Disconnect() => presenceConnected = false;

    internal static void PresenceVisitor_SignalVisibility(bool visible)
    {
        if (!presenceConnected)
            throw new InvalidOperationException("The presence visitor is not connected.");
    }

    // Masking
    internal static void Session_SetMaskingCallback(_Glance.GlanceSession* session, Glance._MaskingInfo.MaskingCallbackDelegate callback, void* context)
    {
        State<SessionState>(session);
        CaptureFrame(callback, context);
    }

    internal static void Visitor_SetMaskingCallback(Glance._MaskingInfo.MaskingCallbackDelegate callback, void* context)
    {
        CaptureFrame(callback, context);
    }

    /// <summary>
    /// Captures one frame: hands the callback a new window-to-region map and drops the map once it
    /// returns. The regions filled through it stay.
    /// </summary>
    private static void CaptureFrame(Glance._MaskingInfo.MaskingCallbackDelegate callback, void* context)
    {
        if (callback == null)
            return;
        std.HWND* map = New<std.HWND>(new Dictionary<nint, nint>());
        try {
            callback(map, context);
        } finally {
            Delete(map);
        }
    }

    /// <summary>
    /// The region kept for the window in the map, made empty on first use.
    /// </summary>
    internal static nint WindowToRegion_Get(std.HWND* windowToRegion, nint hwnd)
    {
        Dictionary<nint, nint> map = State<Dictionary<nint, nint>>(windowToRegion);
        if (!map.TryGetValue(hwnd, out nint region))
        {
            lock (regions) {
                region = regions.Count + 1;
                regions[region] = new List<int[]>();
            }
            map[hwnd] = region;
        }
        return region;
    }

    internal static void Region_AddRect(nint region, int left, int top, int right, int bottom)
    {
        lock (regions)
            regions[region].Add(new[] { left, top, right, bottom });
    }

    // Memory
    internal static void OperatorDelete(sbyte* p) => Marshal.FreeHGlobal((nint)p);
    internal static void SessionInfo_Initialize(_Glance.SessionInfo* sessionInfo) => *sessionInfo = default;
    internal static void __ExceptionPtrCopy(std.exception_ptr* destination, std.exception_ptr* source) => *destination = *source;
    internal static void __ExceptionPtrDestroy(std.exception_ptr* p) => *p = default;
}
