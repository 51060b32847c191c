namespace Devart.AdoNetWrapper
{
    using System;
    using System.Runtime.InteropServices;
    
    /// <summary>
    /// Keeps the most recent exception per API object. A later successful call does not clear it,
    /// so the message can belong to an earlier failure.
    /// </summary>
    public partial class LastErrorApi : BaseApi
    {
        public delegate IntPtr GetLastErrorDelegate(IntPtr handle);
        private System.Exception lastException = null;
        public LastErrorApi()
        {
        }

        protected void UpdateLastException(Exception e)
        {
            lastException = e;
        }

        /// <summary>
        /// Subclasses that wrap an object override this; calling it on this base type throws.
        /// </summary>
        public override object GetObjectWrapper()
        {
            throw new Exception("GetObjectWrapper is not supported");
        }

        private static LastErrorApi GetInstance(IntPtr handle)
        {
            if (handle == IntPtr.Zero)
                return null;
            try
            {
                var gch = GCHandle.FromIntPtr(handle);
                return gch.Target as LastErrorApi;
            }
            catch
            {
                // Error geting  wrapper
            }
            return null;
        }

        /// <summary>
        /// Returns null when no error was recorded, and an empty string when an exception has a
        /// null message, so the host can tell "no error" from "empty message".
        /// </summary>
        public string GetLastError()
        {
            if (lastException != null)
            {
                string lastErrorMessage = lastException.Message;
                if (lastErrorMessage != null)
                    return lastErrorMessage;
                else return "";
            }
            else return null;
        }

        /// <summary>
        /// Works for any LastErrorApi subclass handle. It returns zero when there is no error or
        /// the handle is bad; otherwise it returns a pinned string handle that the host must free
        /// with ReleaseString.
        /// </summary>
        public static IntPtr GetLastError(IntPtr handle)
        {
            LastErrorApi apiWrapper = GetInstance(handle);
            if (apiWrapper == null)
                return IntPtr.Zero;
            try
            {
                string errorMessage = apiWrapper.GetLastError();
                if (errorMessage != null)
                {
                    var handler = GCHandle.Alloc(errorMessage, GCHandleType.Pinned);
                    return GCHandle.ToIntPtr(handler);
                }
                else
                {
                    return IntPtr.Zero;
                }
                }
            catch
            {
                return IntPtr.Zero;
            }
            }

        }
}
