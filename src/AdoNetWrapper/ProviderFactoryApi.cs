/*
 * Native entry points for a provider factory. CreateFactoryInstance creates an object and hands it
 * out as a GCHandle. The static functions use GetFactory to turn a handle back into a factory,
 * then create connections or set the decimal separator. They return 0 on success, -100 for an
 * unusable handle, and -1 after the exception has been stored with UpdateLastException.
 * Connections come back as new GCHandles to ConnectionApi objects, which the caller must release.
 */
using System;
using System.Data.Common;
using System.Runtime.InteropServices;

namespace Devart.AdoNetWrapper
{
  public class ProviderFactoryApi : LastErrorApi
  {
    public delegate int ReleaseFactoryDelegate(IntPtr handle);

    public delegate int CreateConnectionDelegate(IntPtr handle, ref IntPtr connectionHandle);

    public delegate int CreateConnection2Delegate(IntPtr handle, int version, ref IntPtr connectionHandle);
    
    public delegate int SetDecimalSeparatorDelegate(IntPtr handle, char value);

    private ProviderFactoryWrapper factoryWrapper;
    internal ProviderFactoryApi(ProviderFactoryWrapper factoryWrapper)
    {
      this.factoryWrapper = factoryWrapper;
    }

    /// <summary>
    /// On success, returns a handle to a new instance of the given type (this needs a public
    /// parameterless constructor) and sets errorMsgHandle to zero. On failure, returns zero and,
    /// when it can, a handle to the exception message. The caller must free that handle as well.
    /// </summary>
    internal static IntPtr CreateFactoryInstance(Type type, out IntPtr errorMsgHandle)
    {
      try
      {
        object instance = Activator.CreateInstance(type);
        GCHandle h = GCHandle.Alloc(instance);
        errorMsgHandle = IntPtr.Zero;
        return GCHandle.ToIntPtr(h);
      }
      catch (Exception e)
      {
        try
        {
          // The message string is pinned, so its characters stay at a fixed address while the
          // handle is held.
          GCHandle h = GCHandle.Alloc(e.Message, GCHandleType.Pinned);
          errorMsgHandle = GCHandle.ToIntPtr(h);
        }
        catch
        {
          // If even this allocation fails, the caller gets zero for both the result and the
          // message handle.
          errorMsgHandle = IntPtr.Zero;
        }
        return IntPtr.Zero;        
      }
    }

    /// <summary>
    /// Same rules as DataTableApi.GetDataTable: null for a zero handle, an invalid handle, or a
    /// target of another type.
    /// </summary>
    private static ProviderFactoryApi GetFactory(IntPtr handle)
    {
      if (handle == IntPtr.Zero)
        return null;
      try
      {
        return GCHandle.FromIntPtr(handle).Target as ProviderFactoryApi;
      }
      catch
      {
        return null;
      }
    }
    
    /// <summary>
    /// Frees the handle only when its target is a ProviderFactoryApi. Anything else gets -100 and
    /// is left allocated.
    /// </summary>
    public static int ReleaseFactory(IntPtr handle)
    {
      if (handle == IntPtr.Zero)
        return -100;
      try
      {
        GCHandle h = GCHandle.FromIntPtr(handle);
        if (h.Target is ProviderFactoryApi)
        {
          h.Free();
          return 0;
        }
        return -100;
      }
      catch
      {
        return -100;
      }
    }

    public static int CreateConnection(IntPtr handle, ref IntPtr connectionHandle)
    {
      ProviderFactoryApi api = ProviderFactoryApi.GetFactory(handle);
      if (api == null)
        return -100;
      try
      {
        // A null wrapper leads to a zero connection handle with result 0, so the caller must check
        // both.
        ConnectionWrapper connectionWrapper = api.factoryWrapper.CreateConnection();
        if (connectionWrapper != null)
        {
          ConnectionApi conApi = new ConnectionApi(connectionWrapper);
          GCHandle h = GCHandle.Alloc(conApi);
          connectionHandle = GCHandle.ToIntPtr(h);
        }
        else
          connectionHandle = IntPtr.Zero;
        return 0;
      }
      catch (Exception e)
      {
        api.UpdateLastException(e);
        return -1;
      }
    }

    /// <summary>
    /// factoryWrapper is a ProviderFactoryWrapper, whose CreateConnection(version) throws for any
    /// version other than 0. For example, version 1 returns -1, with "Invalid connection version:
    /// 1" recorded as the last error.
    /// </summary>
    public static int CreateConnection2(IntPtr handle, int version, ref IntPtr connectionHandle)
    {
      ProviderFactoryApi api = ProviderFactoryApi.GetFactory(handle);
      if (api == null)
        return -100;
      try
      {
        ConnectionWrapper connectionWrapper = api.factoryWrapper.CreateConnection(version);
        if (connectionWrapper != null)
        {
          ConnectionApi conApi = new ConnectionApi(connectionWrapper);
          GCHandle h = GCHandle.Alloc(conApi);
          connectionHandle = GCHandle.ToIntPtr(h);
        }
        else
          connectionHandle = IntPtr.Zero;
        return 0;
      }
      catch (Exception e)
      {
        api.UpdateLastException(e);
        return -1;
      }
    }

    public static int SetDecimalSeparator(IntPtr handle, char value)
    {
			ProviderFactoryApi api = ProviderFactoryApi.GetFactory(handle);
			if (api == null)
        return -100;
      try
      {
        // Goes to a static setting, so the new separator applies to every factory handle, not just
        // this one.
        api.factoryWrapper.SetDecimalSeparator(value);
        return 0;
      }
      catch (Exception e)
      {
        api.UpdateLastException(e);
        return -1;
      }
    }
  }
}
