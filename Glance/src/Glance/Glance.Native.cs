/*
 * Binds the managed Glance classes to the native library through NativeMethods. Each wrapper
 * constructor creates its native object and passes a lambda that copies each native event into a
 * managed Event and raises it; each DisposeCore deletes that object and clears the pointer.
 * Managed enums take their values from the native ones, so values cast across unchanged. Strings
 * going in are marshalled for one call, and strings coming back are copied into managed strings.
 * The masking code registers one callback per _MaskingInfo, which adds the screen bounds of
 * tracked UI elements to per-window regions when native code calls it.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Threading;

namespace Glance
{
    /// <summary>
    /// Receives the managed copy made by Event's native constructor, never the native event itself.
    /// </summary>
    public delegate bool OnGlanceEvent(Event e);

    public enum EventCode
    {
        LoginSucceeded = 1,
        SessionEnded = 2
    }

    public enum EventType
    {
        Info = 1
    }

    /// <summary>
    /// Same values as the native enums, so the wrapper can cast between the two.
    /// </summary>
    public enum DisplayType
    {
        None = (int)_Glance.DisplayType.None,
        Monitor = (int)_Glance.DisplayType.Monitor
    }

    public enum Action
    {
        Pause = (int)_Glance.Action.Pause,
        Resume = (int)_Glance.Action.Resume
    }

    public partial class Event
    {
        /// <summary>
        /// Copies a native event, so it stays valid after the native one is gone.
        /// </summary>
        internal unsafe Event(_Glance.Event* nativeEvent)
            : this((EventCode)NativeMethods.Event_GetCode(nativeEvent),
                   (EventType)NativeMethods.Event_GetType(nativeEvent),
                   new string(NativeMethods.Event_GetMessage(nativeEvent)))
        {
            // Properties are read by index from 0 to count - 1; a name that repeats keeps its last
            // value, since the indexer overwrites.
            int count = NativeMethods.Event_GetPropertyCount(nativeEvent);
            for (int i = 0; i < count; i++)
            {
                properties[new string(NativeMethods.Event_GetPropertyName(nativeEvent, i))] =
                    new string(NativeMethods.Event_GetPropertyValue(nativeEvent, i));
            }
        }
    }

    public partial class Settings
    {
        public unsafe Settings()
        {
            // Native code calls this lambda with a pointer valid only during the call; Event's
            // constructor copies it first, so handlers may keep the Event.
            nativeSettings = NativeMethods.Settings_New(e => raise_OnEvent(new Event(e)));
        }

        public unsafe string Get(string name)
        {
            string value = null;
            // The marshaler on the context's clean-up list holds the native copy of name; the
            // using block keeps that copy alive across the Settings_Get call.
            using (msclr.interop.marshal_context context = new msclr.interop.marshal_context())
            {
                char* nativeName;
                context._clean_up_list.AddLast(new msclr.interop.UnicodeStringMarshaler(&nativeName, name));
                try {
                    // The answer is copied at once because it stays valid only until the next Get;
                    // a null answer becomes an empty string, so Get("build") gives "", while a
                    // failed call is traced and leaves value null.
                    value = new string(NativeMethods.Settings_Get(nativeSettings, nativeName));
                } catch (System.Exception e) {
                    NativeMethods.HandleException(e);
                }
            }
            return value;
        }

        private unsafe void DisposeCore()
        {
            // The pointer is cleared after the native delete so the object no longer holds the
            // freed address.
            NativeMethods.Settings_Delete(nativeSettings);
            nativeSettings = null;
        }

        private void FinalizeCore()
        {
            DisposeCore();
        }
    }

    public partial class User
    {
        public unsafe User()
        {
            nativeUser = NativeMethods.User_New(e => raise_OnEvent(new Event(e)));
        }

        private unsafe void DisposeCore()
        {
            NativeMethods.User_Delete(nativeUser);
            nativeUser = null;
        }

        private void FinalizeCore()
        {
            DisposeCore();
        }
    }

    public partial class HostSession
    {
        public unsafe HostSession(User u)
        {
            // The User is kept alongside, and HostSession_New needs its native pointer to name a
            // live user.
            user = u;
            nativeHostSession = NativeMethods.HostSession_New(u.nativeUser, e => raise_OnEvent(new Event(e)));
        }

        private unsafe void DisposeCore()
        {
            NativeMethods.HostSession_Delete(nativeHostSession);
            nativeHostSession = null;
        }

        private void FinalizeCore()
        {
            DisposeCore();
        }
    }

    public partial class GuestSession
    {
        public unsafe GuestSession()
        {
            nativeGuestSession = NativeMethods.GuestSession_New(e => raise_OnEvent(new Event(e)));
        }

        private unsafe void DisposeCore()
        {
            NativeMethods.GuestSession_Delete(nativeGuestSession);
            nativeGuestSession = null;
        }

        private void FinalizeCore()
        {
            DisposeCore();
        }
    }

    public abstract partial class Session
    {
        /// <summary>
        /// Adds the element's on-screen bounds to the region of the window that shows it. An
        /// element that is not on screen throws.
        /// </summary>
        public static unsafe void MaskUIElement(std.HWND* windowToRegion, UIElement e)
        {
            // Both corners are mapped to screen pixels, and the casts below drop fractions, so a
            // corner at 10.7 becomes 10.
            Point topLeft = e.PointToScreen(new Point(0, 0));
            Point bottomRight = e.PointToScreen(new Point(e.RenderSize.Width, e.RenderSize.Height));
            // The handle of the window showing the element picks which region in the map the
            // rectangle joins.
            nint hwnd = ((HwndSource)PresentationSource.FromVisual(e)).Handle;
            NativeMethods.Region_AddRect(NativeMethods.WindowToRegion_Get(windowToRegion, hwnd),
                (int)topLeft.X, (int)topLeft.Y, (int)bottomRight.X, (int)bottomRight.Y);
        }
    }

    public partial class _MaskingInfo
    {
        /// <summary>
        /// The mirror of CheckRemoveMaskingCallback: keeps one delegate alive for as long as native
        /// code may call it, and registers it for the session, or for the visitor when there is
        /// none.
        /// </summary>
        public unsafe void InitMaskingCallback()
        {
            // Creating the delegate once and keeping it in a field lets repeated calls register
            // the same instance and keeps it reachable while native code holds it.
            if (maskingCallbackDelegate == null)
                maskingCallbackDelegate = new MaskingCallbackDelegate(MaskingCallback);

            // A set sessioni registers for that session; otherwise the visitor gets it. The
            // context argument is always null.
            if (sessioni != null)
                NativeMethods.Session_SetMaskingCallback(sessioni, maskingCallbackDelegate, null);
            else
                NativeMethods.Visitor_SetMaskingCallback(maskingCallbackDelegate, null);
        }

        /// <summary>
        /// Masks each dispatcher's elements on that dispatcher's thread, then hands the screen
        /// region, the one kept under no window, to the OnMaskRegion subscribers.
        /// </summary>
        private unsafe bool MaskingCallback(std.HWND* windowToRegion, void* context)
        {
            // The map pointer is carried into the dispatcher lambdas as an nint and cast back
            // inside them.
            nint map = (nint)windowToRegion;
            try {
                // maskedElements and onMaskRegion are each read once into a local, so the loop and
                // the call below work on one snapshot.
                Dictionary<Dispatcher, List<UIElement>> elements = maskedElements;
                if (elements != null)
                {
                    // Dispatcher.Invoke runs synchronously on each element's own UI thread, where
                    // its layout can be read; this thread waits for each dispatcher in turn.
                    foreach (KeyValuePair<Dispatcher, List<UIElement>> pair in elements)
                        pair.Key.Invoke(() => Session.MaskUIElements((std.HWND*)map, pair.Value));
                }

                Session.OnMaskRegionHandler handler = onMaskRegion;
                if (handler != null)
                    handler(NativeMethods.WindowToRegion_Get(windowToRegion, 0));
                // true means the masking completed; any exception is traced and false is returned
                // instead of passing into native code.
                return true;
            } catch (System.Exception e) {
                NativeMethods.HandleException(e);
                return false;
            }
        }
    }
}
