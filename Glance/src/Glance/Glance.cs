/*
 * Exposes a native library to managed code through thin wrappers: each method calls a
 * NativeMethods entry point, usually passing the native pointer its object holds, and most hand
 * any thrown exception to NativeMethods.HandleException, then return zero, false or a default
 * value. Events reach handlers through multicast delegates, per instance on Base subclasses and
 * through static fields on Visitor. Session and Visitor create a _MaskingInfo on the first masking
 * request. It keeps region handlers and Dispatcher-grouped masked elements, and clears the native
 * masking callback once both are gone. Session subclasses supply their native pointer through
 * glanceSession().
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Threading;

namespace Glance
{
    public partial class Event : IDisposable
    {
        public EventCode code;
        public EventType type;
        public string message;
        /// <summary>
        /// Created empty by the internal constructor; GetValue indexes it directly.
        /// </summary>
        public Dictionary<string, string> properties;

        /// <summary>
        /// Releases properties only if the object it holds implements IDisposable; for any other
        /// object, including null, the as-cast yields null and nothing happens.
        /// </summary>
        private void DisposeCore()
        {
            IDisposable disposable = properties as IDisposable;
            if (disposable != null)
                disposable.Dispose();
        }

        /// <summary>
        /// Same release as DisposeCore, reached through the disposing=false branch of
        /// Dispose(bool).
        /// </summary>
        private void FinalizeCore()
        {
            IDisposable disposable = properties as IDisposable;
            if (disposable != null)
                disposable.Dispose();
        }

        /// <summary>
        /// Indexes the dictionary directly rather than returning null: a name that is not present
        /// throws KeyNotFoundException, and a null name throws ArgumentNullException.
        /// </summary>
        public string GetValue(string name)
        {
            return properties[name];
        }

        /// <summary>
        /// Only code in this assembly can build an Event this way; each one starts with its own
        /// empty property map.
        /// </summary>
        internal Event(EventCode c, EventType t, string m)
        {
            code = c;
            type = t;
            message = m;
            properties = new Dictionary<string, string>();
        }

        /// <summary>
        /// The disposing flag chooses the path: true for an explicit Dispose call, false for the
        /// finalization path; both release the same field.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
                DisposeCore();
            else
                FinalizeCore();
        }

        /// <summary>
        /// Suppressing finalization after the release keeps the GC from running the finalization
        /// path again for an object that is already disposed.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// Holds one multicast handler list per instance and raises it; Settings, User and Session
    /// inherit it, so each wrapper object has its own subscribers.
    /// </summary>
    public class Base
    {
        /// <summary>
        /// Backing delegate for OnEvent; null while nobody is subscribed.
        /// </summary>
        private delOnGlanceEvent onEvent;

        public delegate bool delOnGlanceEvent(Event e);

        public event delOnGlanceEvent OnEvent
        {
            // Synchronized on an instance accessor locks the object itself, so concurrent add and
            // remove calls cannot lose each other's updates to onEvent.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                onEvent = (delOnGlanceEvent)Delegate.Combine(onEvent, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                onEvent = (delOnGlanceEvent)Delegate.Remove(onEvent, value);
            }
        }

        /// <summary>
        /// Reads the field once into a local, so a remove on another thread between the null test
        /// and the call cannot leave a null to invoke. With several handlers, every one runs in
        /// subscription order and the result is that of the last; with none it is false. Example:
        /// handlers returning true and then false yield false.
        /// </summary>
        protected bool raise_OnEvent(Event evt)
        {
            delOnGlanceEvent handler = onEvent;
            if (handler != null)
                return handler(evt);
            return false;
        }

        /// <summary>
        /// Public entry for raising OnEvent; the handlers' bool result is discarded.
        /// </summary>
        public void FireGlanceEvent(Event evt)
        {
            raise_OnEvent(evt);
        }
    }

    public partial class Settings : Base, IDisposable
    {
        /// <summary>
        /// Native object passed to every Settings call; it is not checked for null here.
        /// </summary>
        public unsafe _Glance.Settings* nativeSettings;

        /// <summary>
        /// The numbering must match the int returned by the native install check, because
        /// CheckInstall casts that int directly.
        /// </summary>
        public enum DriverStatus
        {
            DriverNotInstalled = 0,
            DriverInstallInProgress = 1,
            DriverInstalledOK = 2,
            DriverInstallRebootRequired = 3,
            DriverInstallFailed = 4
        }

        /// <summary>
        /// An exception from the native install goes to HandleException instead of to the caller,
        /// and the method returns no result.
        /// </summary>
        public unsafe void Install()
        {
            try {
                NativeMethods.Settings_Install(nativeSettings);
            } catch (System.Exception e) {
                NativeMethods.HandleException(e);
            }
        }

        public unsafe void Uninstall()
        {
            try {
                NativeMethods.Settings_Uninstall(nativeSettings);
            } catch (System.Exception e) {
                NativeMethods.HandleException(e);
            }
        }

        /// <summary>
        /// Starts at DriverNotInstalled, so a failing native call reports not installed if
        /// HandleException returns. The cast does not validate: a native number outside 0 to 4
        /// becomes a DriverStatus with no name.
        /// </summary>
        public unsafe DriverStatus CheckInstall()
        {
            DriverStatus status = DriverStatus.DriverNotInstalled;
            try {
                status = (DriverStatus)NativeMethods.Settings_CheckInstall(nativeSettings);
            } catch (System.Exception e) {
                NativeMethods.HandleException(e);
            }
            return status;
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
                DisposeCore();
            else
                FinalizeCore();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    public partial class User : Base, IDisposable
    {
        /// <summary>
        /// Native user object passed to every User call.
        /// </summary>
        public unsafe _Glance.User* nativeUser;

        /// <summary>
        /// Same exception routing as Settings.Install.
        /// </summary>
        public unsafe void Authenticate()
        {
            try {
                NativeMethods.User_Authenticate(nativeUser);
            } catch (System.Exception e) {
                NativeMethods.HandleException(e);
            }
        }

        /// <summary>
        /// Unlike the other User calls, this one has no try block, so an exception from the native
        /// query reaches the caller.
        /// </summary>
        public unsafe bool Authenticated()
        {
            return NativeMethods.User_Authenticated(nativeUser);
        }

        public unsafe void Logout()
        {
            try {
                NativeMethods.User_Logout(nativeUser);
            } catch (System.Exception e) {
                NativeMethods.HandleException(e);
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
                DisposeCore();
            else
                FinalizeCore();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    public abstract partial class Session : Base
    {
        /// <summary>
        /// Created on the first OnMaskRegion subscription or SetMaskedElements call and never reset
        /// to null here; null until then.
        /// </summary>
        private _MaskingInfo _maskingInfo;

        /// <summary>
        /// Each subclass returns its own native session pointer viewed as the shared base type;
        /// every instance call below passes it to native code.
        /// </summary>
        protected abstract unsafe _Glance.GlanceSession* glanceSession();

        /// <summary>
        /// Static, so it needs no session; returns 0 when the native call throws and
        /// HandleException returns.
        /// </summary>
        public static int GetDisplayCount()
        {
            int count = 0;
            try {
                count = NativeMethods.Session_GetDisplayCount();
            } catch (System.Exception e) {
                NativeMethods.HandleException(e);
            }
            return count;
        }

        /// <summary>
        /// Returns 0 on a handled failure, which cannot be told apart from monitor index 0.
        /// </summary>
        public static int GetMainMonitor()
        {
            int count = 0;
            try {
                count = NativeMethods.Session_GetMainMonitor();
            } catch (System.Exception e) {
                NativeMethods.HandleException(e);
            }
            return count;
        }

        public static void IdentifyMonitors()
        {
            try {
                NativeMethods.Session_IdentifyMonitors();
            } catch (System.Exception e) {
                NativeMethods.HandleException(e);
            }
        }

        /// <summary>
        /// The native enum value is cast by number to the managed DisplayType; on a handled failure
        /// the result is the zero value of the native enum.
        /// </summary>
        public static DisplayType GetDisplayType(int n)
        {
            _Glance.DisplayType t = default;
            try {
                t = NativeMethods.Session_GetDisplayType(n);
            } catch (System.Exception e) {
                NativeMethods.HandleException(e);
            }
            return (DisplayType)t;
        }

        /// <summary>
        /// Reports false when the native check throws, the same as a refused action.
        /// </summary>
        public unsafe bool CanInvokeAction(Action action)
        {
            bool result = false;
            try {
                // The managed Action is cast by number to the native enum, so both enums have to
                // keep the same numbering.
                result = NativeMethods.Session_CanInvokeAction(glanceSession(), (_Glance.Action)action);
            } catch (System.Exception e) {
                NativeMethods.HandleException(e);
            }
            return result;
        }

        public unsafe void InvokeAction(Action action)
        {
            try {
                NativeMethods.Session_InvokeAction(glanceSession(), (_Glance.Action)action);
            } catch (System.Exception e) {
                NativeMethods.HandleException(e);
            }
        }

        /// <summary>
        /// Coordinates and size go to native code unchanged; nothing here checks their range.
        /// </summary>
        public unsafe void DrawGesture(int x, int y, int width, int height, bool fade)
        {
            try {
                NativeMethods.Session_DrawGesture(glanceSession(), x, y, width, height, fade);
            } catch (System.Exception e) {
                NativeMethods.HandleException(e);
            }
        }

        public unsafe void DimViewer(bool dim)
        {
            try {
                NativeMethods.Session_DimViewer(glanceSession(), dim);
            } catch (System.Exception e) {
                NativeMethods.HandleException(e);
            }
        }

        /// <summary>
        /// Ends the native session; the managed object and its _maskingInfo stay as they are.
        /// </summary>
        public unsafe void End()
        {
            try {
                NativeMethods.Session_End(glanceSession());
            } catch (System.Exception e) {
                NativeMethods.HandleException(e);
            }
        }

        // Masking
        public delegate void OnMaskRegionHandler(nint hrgn);

        public unsafe event OnMaskRegionHandler OnMaskRegion
        {
            add
            {
                // The first subscriber creates the masking state bound to this session;
                // glanceSession() is read once here, and _MaskingInfo keeps that pointer.
                if (_maskingInfo == null)
                    _maskingInfo = new _MaskingInfo(this, glanceSession());

                _maskingInfo.onMaskRegion += value;
                // Runs after the handler is stored, so onMaskRegion is already non-null when
                // InitMaskingCallback executes.
                _maskingInfo.InitMaskingCallback();
            }
            remove
            {
                // Removing when nothing was ever subscribed does nothing; otherwise the native
                // callback is cleared only if no handler and no masked elements remain.
                if (_maskingInfo != null)
                {
                    _maskingInfo.onMaskRegion -= value;
                    _maskingInfo.CheckRemoveMaskingCallback();
                }
            }
        }

        /// <summary>
        /// Shares the same lazily created _MaskingInfo as OnMaskRegion, so either one may come
        /// first; a null or empty list clears the masked elements.
        /// </summary>
        public unsafe void SetMaskedElements(List<UIElement> e)
        {
            if (_maskingInfo == null)
            {
                _maskingInfo = new _MaskingInfo(this, glanceSession());
            }

            _maskingInfo.SetMaskedElements(e);
        }

        /// <summary>
        /// Calls MaskUIElement for each element in list order against the same window; a null list
        /// throws at the foreach, and nothing is caught here.
        /// </summary>
        public static unsafe void MaskUIElements(std.HWND* windowToRegion, List<UIElement> elements)
        {
            foreach (UIElement e in elements)
            {
                MaskUIElement(windowToRegion, e);
            }
        }
    }

    public partial class HostSession : Session, IDisposable
    {
        protected User user;
        protected unsafe _Glance.HostSession* nativeHostSession;

        /// <summary>
        /// A pointer cast keeps the address unchanged, so native code has to be able to use a
        /// HostSession address as a GlanceSession.
        /// </summary>
        protected override unsafe _Glance.GlanceSession* glanceSession()
        {
            return (_Glance.GlanceSession*)nativeHostSession;
        }

        /// <summary>
        /// Same disposing/finalizing split as the other wrappers.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
                DisposeCore();
            else
                FinalizeCore();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    public partial class GuestSession : Session, IDisposable
    {
        protected unsafe _Glance.GuestSession* nativeGuestSession;

        /// <summary>
        /// Same reinterpreting cast as HostSession, applied to the guest pointer.
        /// </summary>
        protected override unsafe _Glance.GlanceSession* glanceSession()
        {
            return (_Glance.GlanceSession*)nativeGuestSession;
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
                DisposeCore();
            else
                FinalizeCore();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// Static counterpart of Session: display queries, pausing, events and masking all act on one
    /// native visitor, and no instance is created.
    /// </summary>
    public class Visitor
    {
        /// <summary>
        /// Static, so every subscriber shares it; null while nobody listens.
        /// </summary>
        private static OnGlanceEvent _onGlanceEvent;
        /// <summary>
        /// Built with the parameterless constructor, so its native session pointer is null and it
        /// uses the Visitor masking calls.
        /// </summary>
        private static _MaskingInfo _maskingInfo;

        public static void Pause(bool pause)
        {
            try {
                NativeMethods.Visitor_Pause(pause);
            } catch (System.Exception e) {
                NativeMethods.HandleException(e);
            }
        }

        public static void EnableRC(bool enable)
        {
            try {
                NativeMethods.Visitor_EnableRC(enable);
            } catch (System.Exception e) {
                NativeMethods.HandleException(e);
            }
        }

        /// <summary>
        /// 0 on a handled failure, like Session.GetDisplayCount.
        /// </summary>
        public static int GetDisplayCount()
        {
            int count = 0;
            try {
                count = NativeMethods.Visitor_GetDisplayCount();
            } catch (System.Exception e) {
                NativeMethods.HandleException(e);
            }
            return count;
        }

        public static int GetMainMonitor()
        {
            int count = 0;
            try {
                count = NativeMethods.Visitor_GetMainMonitor();
            } catch (System.Exception e) {
                NativeMethods.HandleException(e);
            }
            return count;
        }

        public static void IdentifyMonitors()
        {
            try {
                NativeMethods.Visitor_IdentifyMonitors();
            } catch (System.Exception e) {
                NativeMethods.HandleException(e);
            }
        }

        public static DisplayType GetDisplayType(int n)
        {
            _Glance.DisplayType t = default;
            try {
                t = NativeMethods.Visitor_GetDisplayType(n);
            } catch (System.Exception e) {
                NativeMethods.HandleException(e);
            }
            return (DisplayType)t;
        }

        // Events
        public static event OnGlanceEvent OnEvent
        {
            // On a static accessor, Synchronized locks the Visitor type, serializing subscriptions
            // from all threads.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                _onGlanceEvent = (OnGlanceEvent)Delegate.Combine(_onGlanceEvent, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                _onGlanceEvent = (OnGlanceEvent)Delegate.Remove(_onGlanceEvent, value);
            }
        }

        /// <summary>
        /// Same local-copy pattern as Base.raise_OnEvent: the last handler's result, or false when
        /// there are none.
        /// </summary>
        protected static bool raise_OnEvent(Event evt)
        {
            OnGlanceEvent onEvent = _onGlanceEvent;
            if (onEvent != null)
                return onEvent(evt);
            return false;
        }

        // Masking
        public static event Session.OnMaskRegionHandler OnMaskRegion
        {
            add
            {
                // Parameterless construction leaves the session fields null;
                // CheckRemoveMaskingCallback relies on that to choose Visitor_SetMaskingCallback.
                if (_maskingInfo == null)
                    _maskingInfo = new _MaskingInfo();

                _maskingInfo.onMaskRegion += value;
                _maskingInfo.InitMaskingCallback();
            }
            remove
            {
                if (_maskingInfo != null)
                {
                    _maskingInfo.onMaskRegion -= value;
                    _maskingInfo.CheckRemoveMaskingCallback();
                }
            }
        }

        /// <summary>
        /// Same lazy creation as OnMaskRegion, so either entry point may come first.
        /// </summary>
        public static void SetMaskedElements(List<UIElement> e)
        {
            if (_maskingInfo == null)
                _maskingInfo = new _MaskingInfo();

            _maskingInfo.SetMaskedElements(e);
        }

        /// <summary>
        /// Delegates to Session.MaskUIElement but routes its exceptions to HandleException.
        /// </summary>
        public static unsafe void MaskUIElement(std.HWND* windowToRegion, UIElement e)
        {
            try {
                Session.MaskUIElement(windowToRegion, e);
            } catch (System.Exception ex) {
                NativeMethods.HandleException(ex);
            }
        }

        /// <summary>
        /// Wrapping the whole loop means an exception from one element skips the rest of the list
        /// before HandleException sees it.
        /// </summary>
        public static unsafe void MaskUIElements(std.HWND* windowToRegion, List<UIElement> elements)
        {
            try {
                Session.MaskUIElements(windowToRegion, elements);
            } catch (System.Exception e) {
                NativeMethods.HandleException(e);
            }
        }

        public static void EndSession()
        {
            try {
                NativeMethods.Visitor_EndSession();
            } catch (System.Exception e) {
                NativeMethods.HandleException(e);
            }
        }

        /// <summary>
        /// Wraps the native event in a managed Event and passes it to the current subscribers;
        /// their bool result is ignored, and the Event is not disposed here.
        /// </summary>
        public static unsafe void EventHandler(_Glance.Event* nativeEvent)
        {
            Event evt = new Event(nativeEvent);

            OnGlanceEvent onEvent;
            // Single read of the field, for the same reason as in raise_OnEvent.
            onEvent = _onGlanceEvent;
            if (onEvent != null)
            {
                onEvent(evt);
            }
        }
    }

    /// <summary>
    /// Static wrappers with the same exception routing; no state is kept on the managed side.
    /// </summary>
    public class PresenceVisitor
    {
        public static void Connect()
        {
            try {
                NativeMethods.PresenceVisitor_Connect();
            } catch (System.Exception e) {
                NativeMethods.HandleException(e);
            }
        }

        public static void Disconnect()
        {
            try {
                NativeMethods.PresenceVisitor_Disconnect();
            } catch (System.Exception e) {
                NativeMethods.HandleException(e);
            }
        }

        public static void SignalVisibility(bool visible)
        {
            try {
                NativeMethods.PresenceVisitor_SignalVisibility(visible);
            } catch (System.Exception e) {
                NativeMethods.HandleException(e);
            }
        }
    }

    public partial class _MaskingInfo
    {
        /// <summary>
        /// Owning Session, or null for the Visitor instance.
        /// </summary>
        public Session session;
        /// <summary>
        /// Native session pointer captured at construction; null makes CheckRemoveMaskingCallback
        /// use the Visitor native calls.
        /// </summary>
        public unsafe _Glance.GlanceSession* sessioni;
        public unsafe delegate bool MaskingCallbackDelegate(std.HWND* windowToRegion, void* context);
        /// <summary>
        /// Masked elements grouped by owning Dispatcher; null means no elements are masked.
        /// </summary>
        public Dictionary<Dispatcher, List<UIElement>> maskedElements;
        /// <summary>
        /// A field reference keeps the delegate from being collected while it is set.
        /// </summary>
        public MaskingCallbackDelegate maskingCallbackDelegate;

        /// <summary>
        /// Multicast list of region handlers; it is null when no handler is subscribed, which
        /// CheckRemoveMaskingCallback tests.
        /// </summary>
        public Session.OnMaskRegionHandler onMaskRegion;

        public unsafe _MaskingInfo()
        {
            session = null;
            sessioni = null;
        }

        public unsafe _MaskingInfo(Session ssn, _Glance.GlanceSession* ssni)
        {
            session = ssn;
            sessioni = ssni;
        }

        /// <summary>
        /// Builds a fresh map keyed by each element's Dispatcher, keeping list order inside each
        /// group. Example: elements A and B from one UI thread and C from another give two keys,
        /// with lists [A, B] and [C]. A duplicate element is added twice, and a null element throws
        /// on el.Dispatcher before the field changes.
        /// </summary>
        public void SetMaskedElements(List<UIElement> elements)
        {
            List<UIElement> list = null;
            if (elements != null && elements.Count > 0)
            {
                // sort them into lists by dispatcher
                Dictionary<Dispatcher, List<UIElement>> maskedElements = new Dictionary<Dispatcher, List<UIElement>>();

                foreach (UIElement el in elements)
                {
                    list = null;
                    if (!maskedElements.TryGetValue(el.Dispatcher, out list))
                    {
                        list = new List<UIElement>();
                        maskedElements[el.Dispatcher] = list;
                    }
                    list.Add(el);
                }

                // The field is replaced only after the map is complete, so a reader never sees it
                // partly filled; the callback is set up afterwards.
                this.maskedElements = maskedElements;
                InitMaskingCallback();
            }
            else
            {
                // Null or empty input drops all masked elements, and the native callback goes too
                // if no handler remains.
                this.maskedElements = null;
                CheckRemoveMaskingCallback();
            }
        }

        public unsafe void CheckRemoveMaskingCallback()
        {
            // Both conditions are needed, because remaining handlers or remaining elements still
            // depend on the callback.
            if (onMaskRegion == null && maskedElements == null)
            {
                // Native code is told to stop calling the delegate before it is dropped; the
                // reverse order could leave native code holding a collected delegate.
                if (sessioni != null)
                    NativeMethods.Session_SetMaskingCallback(sessioni, null, null);
                else
                    NativeMethods.Visitor_SetMaskingCallback(null, null);
                maskingCallbackDelegate = null;
            }
        }
    }
}
