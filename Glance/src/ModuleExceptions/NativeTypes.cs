using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace _Glance
{
    /// <summary>
    /// The native objects behind the wrapper's classes. Like SessionInfo they are opaque: the
    /// fixed Size only reserves space, and they are only handled through NativeMethods.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 16)]
    [NativeCppClass]
    public struct Settings
    {
        private long _data;
    }

    [StructLayout(LayoutKind.Sequential, Size = 16)]
    [NativeCppClass]
    public struct User
    {
        private long _data;
    }

    /// <summary>
    /// The shared base of HostSession and GuestSession; the wrapper views either pointer as this.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 16)]
    [NativeCppClass]
    public struct GlanceSession
    {
        private long _data;
    }

    [StructLayout(LayoutKind.Sequential, Size = 16)]
    [NativeCppClass]
    public struct HostSession
    {
        private long _data;
    }

    [StructLayout(LayoutKind.Sequential, Size = 16)]
    [NativeCppClass]
    public struct GuestSession
    {
        private long _data;
    }

    [StructLayout(LayoutKind.Sequential, Size = 16)]
    [NativeCppClass]
    public struct Event
    {
        private long _data;
    }

    /// <summary>
    /// Called by the native library with each event it raises on an object.
    /// </summary>
    public unsafe delegate void EventCallback(Event* nativeEvent);

    public enum DisplayType
    {
        None = 0,
        Monitor = 1
    }

    public enum Action
    {
        Pause = 0,
        Resume = 1
    }
}

namespace std
{
    /// <summary>
    /// The native map from a window handle to the screen region masked in it, handed to the
    /// masking callback.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 16)]
    [NativeCppClass]
    public struct HWND
    {
        private long _data;
    }
}

namespace msclr.interop
{
    internal partial class UnicodeStringMarshaler
    {
        private void FinalizeCore()
        {
            Marshal.FreeHGlobal(_ip);
            _ip = 0;
        }
    }
}
