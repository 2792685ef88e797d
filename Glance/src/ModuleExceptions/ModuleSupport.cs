/*
 * Supplies managed support types for the native module: exception classes for load failures,
 * including one that records a nested exception alongside the primary one and serializes it, and a
 * static stack of cleanup handlers run when the AppDomain unloads or the process exits. It also
 * holds marshaling helpers that copy strings into unmanaged memory or dispose queued objects
 * together. The remaining types are fixed-size native struct views whose calls go to
 * NativeMethods, and empty attribute classes that only carry metadata.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;

namespace ModuleExceptions
{
    /// <summary>
    /// Carries no extra data; the protected constructor lets serialization rebuild it.
    /// </summary>
    [Serializable]
    class OpenMPWithMultipleAppdomainsException : System.Exception
    {
        protected OpenMPWithMultipleAppdomainsException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) {}

        public OpenMPWithMultipleAppdomainsException() {}
    }

    /// <summary>
    /// Inside this namespace the bare name Exception resolves to this class, so System.Exception
    /// has to be written out in full wherever the system type is meant.
    /// </summary>
    [Serializable]
    class Exception : System.Exception
    {
        protected Exception(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) {}
        
        public Exception(string message, System.Exception innerException) : base(message, innerException) {}
        
        public Exception(string message) : base(message) {}
    }

    [Serializable]
    class ModuleLoadException : System.Exception
    {
        public const string Nested = "A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n";

        protected ModuleLoadException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) {}

        public ModuleLoadException(string message, System.Exception innerException) : base(message, innerException) {}

        public ModuleLoadException(string message) : base(message) {}
    }

    /// <summary>
    /// Adds a second exception next to InnerException: the primary failure stays in InnerException
    /// and a further one goes in NestedException.
    /// </summary>
    [Serializable]
    class ModuleLoadExceptionHandlerException : ModuleLoadException
    {
        private const string formatString = "\n{0}: {1}\n--- Start of primary exception ---\n{2}\n--- End of primary exception ---\n\n--- Start of nested exception ---\n{3}\n--- End of nested exception ---\n";
        private System.Exception nestedException;

        /// <summary>
        /// Reads back the value GetObjectData stored under the key NestedException; the two key
        /// strings must match, or deserialization throws.
        /// </summary>
        protected ModuleLoadExceptionHandlerException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) {
            this.NestedException = (System.Exception)info.GetValue("NestedException", typeof(System.Exception));
        }

        public ModuleLoadExceptionHandlerException(string message, System.Exception innerException, System.Exception nestedException) : base(message, innerException) {
            this.NestedException = nestedException;
        }

        public System.Exception NestedException
        {
            get
            {
                return this.nestedException;
            }
            set
            {
                this.nestedException = value;
            }
        }

        /// <summary>
        /// A null inner or nested exception prints as an empty section, and a null Message as empty
        /// text. The first field is the runtime type, so a subclass shows its own name. Example:
        /// message "load failed" with inner exception E and no nested one gives the type name, then
        /// load failed, then E between the primary markers and an empty nested section.
        /// </summary>
        public override string ToString() {
            string exceptionString;
            if (this.InnerException != null) {
                exceptionString = this.InnerException.ToString();
            } else {
                exceptionString = string.Empty;
            }
            string nestedExceptionString;
            if (this.NestedException != null) {
                nestedExceptionString = this.NestedException.ToString();
            } else {
                nestedExceptionString = string.Empty;
            }
            object[] args = { base.GetType(), (this.Message != null ? this.Message : string.Empty), exceptionString, nestedExceptionString };
            return string.Format(formatString, args);
        }

        /// <summary>
        /// Writes the base data first, then the nested exception under the key the serialization
        /// constructor reads, with declared type System.Exception.
        /// </summary>
        [System.Security.SecurityCritical]
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
            base.GetObjectData(info, context);
            info.AddValue("NestedException", this.NestedException, typeof(System.Exception));
        }
    }

    /// <summary>
    /// Static stack of cleanup handlers: AddHandler pushes, and the unload callback runs them
    /// newest first.
    /// </summary>
    class ModuleUninitializer : System.Collections.Stack
    {
        /// <summary>
        /// Guards both pushing and running, so another thread cannot add a handler while the list
        /// is being walked.
        /// </summary>
        private static object @lock = new object();
        /// <summary>
        /// The static initializer creates it no later than the first access to this field, which
        /// attaches the unload hooks.
        /// </summary>
        internal static ModuleUninitializer _ModuleUninitializer = new ModuleUninitializer();

        [System.Security.SecuritySafeCritical]
        internal void AddHandler(System.EventHandler handler)
        {
            // lockTaken becomes true only if Monitor.Enter actually acquires the lock, so the
            // finally block releases it only when it is held, even if the enter itself is
            // interrupted.
            bool lockTaken = false;
            RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
                RuntimeHelpers.PrepareConstrainedRegions();
                Monitor.Enter(@lock, ref lockTaken);
                // Prepares the handler in advance so it can run inside a constrained execution
                // region at unload.
                RuntimeHelpers.PrepareDelegate(handler);
                this.Push(handler);
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(@lock);
                }
            }
        }

        /// <summary>
        /// Subscribes one handler to both DomainUnload and ProcessExit, so the stored handlers run
        /// on whichever of these the runtime raises.
        /// </summary>
        [System.Security.SecuritySafeCritical]
        private ModuleUninitializer()
        {
            System.EventHandler handler = new System.EventHandler(this.SingletonDomainUnload);
            System.AppDomain.CurrentDomain.DomainUnload += handler;
            System.AppDomain.CurrentDomain.ProcessExit += handler;
        }

        [System.Security.SecurityCritical, System.Runtime.ConstrainedExecution.PrePrepareMethod]
        private void SingletonDomainUnload(object source, System.EventArgs arguments)
        {
            bool lockTaken = false;
            RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
                RuntimeHelpers.PrepareConstrainedRegions();
                Monitor.Enter(@lock, ref lockTaken);
                // Enumerating a Stack yields the most recently pushed item first, so handlers run
                // in reverse order of registration: A, B, C added run as C, B, A. An exception
                // from one handler ends the loop and skips the rest.
                foreach (System.EventHandler handler in this)
                {
                    handler(source, arguments);
                }
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(@lock);
                }
            }
        }
    }
}

namespace msclr
{
    internal struct _detail_class
    {
        public static string _safe_true = dummy_struct.dummy_string;
        public static string _safe_false = null;

        public struct dummy_struct
        {
            public static readonly string dummy_string = "";
        }
    }
}

namespace msclr.interop
{
    internal class context_node_base
    {
        public context_node_base()
        {
        }

        /// <summary>
        /// Static, so the flag is shared by every subclass rather than held per instance.
        /// </summary>
        public static bool _Needs_Context = true;
    }

    /// <summary>
    /// Owns a native pointer and releases it with NativeMethods.OperatorDelete on both the dispose
    /// and finalize paths.
    /// </summary>
    internal class NativePointerHandle : context_node_base, IDisposable
    {
        private unsafe sbyte* _ptr;

        private unsafe void DisposeCore()
        {
            NativeMethods.OperatorDelete(_ptr);
        }

        private unsafe void FinalizeCore()
        {
            NativeMethods.OperatorDelete(_ptr);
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

    internal partial class UnicodeStringMarshaler : context_node_base, IDisposable
    {
        /// <summary>
        /// Address of the unmanaged string copy this object owns.
        /// </summary>
        private nint _ip;

        /// <summary>
        /// Copies the string into unmanaged memory as null-terminated UTF-16 and writes its address
        /// into the caller's slot; a null string yields a zero pointer.
        /// </summary>
        public unsafe UnicodeStringMarshaler(char** _to_object, string _from_object)
        {
            _ip = Marshal.StringToHGlobalUni(_from_object);

            *_to_object = (char*)_ip;
        }

        /// <summary>
        /// Both flag values take the same path, so explicit disposal and finalization release the
        /// string in the same way.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
                FinalizeCore();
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
    /// Collects objects to clean up together; disposing the context disposes each item that
    /// implements IDisposable.
    /// </summary>
    internal class marshal_context : IDisposable
    {
        internal readonly LinkedList<object> _clean_up_list = new LinkedList<object>();

        /// <summary>
        /// Walks the list from first to last and skips items that are not IDisposable; an exception
        /// from one Dispose stops the loop, so later items are not disposed.
        /// </summary>
        private void DisposeCore()
        {
            foreach (object item in _clean_up_list)
            {
                IDisposable i_disposable_obj = item as IDisposable;
                if (i_disposable_obj != null)
                {
                    i_disposable_obj.Dispose();
                }
            }
        }

        /// <summary>
        /// Only the explicit dispose path does anything; with disposing false the listed objects
        /// are left alone.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
                DisposeCore();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}

namespace _Glance
{
    /// <summary>
    /// Managed view of a 72-byte native struct: only the first 8 bytes are a declared field, the
    /// rest has no managed name, and Initialize fills it through native code.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 72)]
    [NativeCppClass]
    internal unsafe struct SessionInfo
    {
        private long _data;

        public static void Initialize(SessionInfo* sessionInfo)
        {
            NativeMethods.SessionInfo_Initialize(sessionInfo);
        }
    }
}

namespace std
{
    [StructLayout(LayoutKind.Sequential, Size = 16)]
    [NativeCppClass]
    internal unsafe struct exception_ptr
    {
        private long _Ptr;

        /// <summary>
        /// Copies only when the destination is non-null; with a null destination the call does
        /// nothing.
        /// </summary>
        public static void CopyExceptionPointer(exception_ptr* __return, exception_ptr* right)
        {
            if (__return != null)
            {
                NativeMethods.__ExceptionPtrCopy(__return, right);
            }
        }

        public static void DestroyExceptionPointer(exception_ptr* ignored)
        {
            NativeMethods.__ExceptionPtrDestroy(ignored);
        }
    }
}

namespace std
{
    [NativeCppClass]
    internal unsafe struct NativeValue
    {
        public static void AssignFrom(NativeValue* __return, NativeValue* _right)
        {
        }
    }
}

namespace vc.cppcli.attributes.k
{
    /// <summary>
    /// May appear several times on the assembly; the constructor discards its argument, which
    /// remains only in the assembly's metadata.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    internal class CppInlineNamespaceAttribute : Attribute
    {
        public CppInlineNamespaceAttribute(string val)
        {
        }
    }
}

namespace vc.cppcli.attributes.f
{
    /// <summary>
    /// Same definition in a separate namespace, so its full name makes it a distinct attribute type
    /// from the others.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    internal class CppInlineNamespaceAttribute : Attribute
    {
        public CppInlineNamespaceAttribute(string val)
        {
        }
    }
}

namespace vc.cppcli.attributes.o
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    internal class CppInlineNamespaceAttribute : Attribute
    {
        public CppInlineNamespaceAttribute(string val)
        {
        }
    }
}

namespace vc.cppcli.attributes.h
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    internal class CppInlineNamespaceAttribute : Attribute
    {
        public CppInlineNamespaceAttribute(string val)
        {
        }
    }
}

namespace vc.cppcli.attributes.j
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    internal class CppInlineNamespaceAttribute : Attribute
    {
        public CppInlineNamespaceAttribute(string val)
        {
        }
    }
}

namespace vc.cppcli.attributes.l
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    internal class CppInlineNamespaceAttribute : Attribute
    {
        public CppInlineNamespaceAttribute(string val)
        {
        }
    }
}

namespace vc.cppcli.attributes.i
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    internal class CppInlineNamespaceAttribute : Attribute
    {
        public CppInlineNamespaceAttribute(string val)
        {
        }
    }
}

/// <summary>
/// Size reserves 27 bytes, while the only declared field takes 8; the remaining bytes have no
/// managed field.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 27)]
[NativeCppClass]
[UnsafeValueType]
internal struct NativeBlock27
{
    private long _Myres;
}

/// <summary>
/// Same pattern as the 27-byte block, reserving 29 bytes.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 29)]
[NativeCppClass]
[UnsafeValueType]
internal struct NativeBlock29
{
    private long _Myres;
}

/// <summary>
/// Same pattern, reserving 35 bytes.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 35)]
[NativeCppClass]
[UnsafeValueType]
internal struct NativeBlock35
{
    private long _Myres;
}

/// <summary>
/// Same pattern, reserving 36 bytes.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 36)]
[NativeCppClass]
[UnsafeValueType]
internal struct NativeBlock36
{
    private long _Myres;
}

/// <summary>
/// Same pattern, reserving 37 bytes.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 37)]
[NativeCppClass]
[UnsafeValueType]
internal struct NativeBlock37
{
    private long _Myres;
}

/// <summary>
/// Largest of these blocks at 38 bytes; like the others, it declares only _Myres.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 38)]
[NativeCppClass]
[UnsafeValueType]
internal struct NativeBlock38
{
    private long _Myres;
}
