using System;
namespace Devart.AdoNetWrapper
{
    using System.Runtime.InteropServices;
    /// <summary>
    /// Shared pinned-string and pinned-buffer accessors, and the base for every handle-backed API
    /// object exposed to the host.
    /// </summary>
    public abstract class BaseApi
    {
        public delegate IntPtr GetStringPtrDelegate(IntPtr stringHandle, out int len);
        public delegate IntPtr GetBufferPtrDelegate(IntPtr bufferHandle, out int len);
        public delegate void ReleaseStringDelegate(IntPtr stringHandle);
        public delegate void ReleaseBufferDelegate(IntPtr bufferHandle);
        public abstract object GetObjectWrapper();
        /// <summary>
        /// The handle must come from a pinned GCHandle around a string. The pointer is to UTF-16
        /// chars, and len counts chars rather than bytes.
        /// </summary>
        public static IntPtr GetStringPtr(IntPtr stringHandle, out int len)
        {
            var handle = GCHandle.FromIntPtr(stringHandle);
            // A handle that was allocated around a null string still resolves, but yields a zero
            // pointer and zero length.
            if (handle.Target != null)
            {
                len = ((string)handle.Target).Length;
                return handle.AddrOfPinnedObject();
            }
            else
            {
                len = 0;
                return IntPtr.Zero;
            }
        }
        /// <summary>
        /// Frees the pinned handle. The host must not use a pointer it got from GetStringPtr after
        /// this call, and must call it only once per handle.
        /// </summary>
        public static void ReleaseString(IntPtr stringHandle)
        {
            var handle = GCHandle.FromIntPtr(stringHandle);
            handle.Free();
        }
        /// <summary>
        /// Same contract as GetStringPtr, but for a pinned byte array; len is in bytes.
        /// </summary>
        public static IntPtr GetBufferPtr(IntPtr bufferHandle, out int len)
        {
            var handle = GCHandle.FromIntPtr(bufferHandle);
            if (handle.Target != null)
            {
                len = ((byte[])handle.Target).Length;
                return handle.AddrOfPinnedObject();
            }
            else
            {
                len = 0;
                return IntPtr.Zero;
            }
        }

        public static void ReleaseBuffer(IntPtr bufferHandle)
        {
            var handle = GCHandle.FromIntPtr(bufferHandle);
            handle.Free();
        }
    }
}
