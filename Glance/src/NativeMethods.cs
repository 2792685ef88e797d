using System.Diagnostics;

/// <summary>
/// The calls into the native client library. Its members live in the native library; only the
/// wrapper's own failure handling is here.
/// </summary>
internal static partial class NativeMethods
{
    /// <summary>
    /// Reports a failed native call on Trace and returns, so the wrapper method that caught it
    /// goes on with its default result.
    /// </summary>
    internal static void HandleException(System.Exception e)
    {
        Trace.TraceError("Glance: {0}: {1}", e.GetType().Name, e.Message);
    }
}
