using System;
using System.Runtime.InteropServices;

namespace Devart.AdoNetWrapper
{
  /// <summary>
  /// Native entry points over the value that CommandApi.ExecuteCommandScalar hands out. Codes as in
  /// ParameterApi: 0 success, -100 zero, freed or wrong-typed handle, -1 exception (read it with
  /// GetLastError). Strings and byte arrays come back as pinned handles that the host frees with
  /// ReleaseString / ReleaseBuffer.
  /// </summary>
  public class ValueApi : LastErrorApi
  {
    private ValueWrapper valueWrapper;

    internal ValueApi(ValueWrapper valueWrapper)
    {
      this.valueWrapper = valueWrapper;
    }

    public override object GetObjectWrapper()
    {
      return valueWrapper;
    }

    /// <summary>
    /// A zero handle, an unresolvable handle, or one that holds another API type gives null, which
    /// each entry point reports as -100.
    /// </summary>
    private static ValueApi GetValue(IntPtr handle)
    {
      if (handle == IntPtr.Zero)
        return null;
      try
      {
        return GCHandle.FromIntPtr(handle).Target as ValueApi;
      }
      catch
      {
        return null;
      }
    }

    public delegate int ReleaseValueDelegate(IntPtr handle);
    public static int ReleaseValue(IntPtr handle)
    {
      if (handle == IntPtr.Zero)
        return -100;
      try
      {
        // Only handles that hold a ValueApi are freed, so a parameter or collection handle passed
        // here stays allocated and gets -100.
        GCHandle h = GCHandle.FromIntPtr(handle);
        if (h.Target is ValueApi)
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

    public delegate int GetValueIsDBNullDelegate(IntPtr handle, ref bool value);
    public static int GetValueIsDBNull(IntPtr handle, ref bool value)
    {
      ValueApi api = GetValue(handle);
      if (api == null)
        return -100;
      try
      {
        // Check this before the typed getters. Null and DBNull both report true here, but the
        // getters treat them differently: null converts to 0 or false, while DBNull throws.
        value = api.valueWrapper.GetIsDBNull();
        return 0;
      }
      catch (Exception e)
      {
        api.UpdateLastException(e);
        return -1;
      }
    }

    public delegate int GetValueDBTypeDelegate(IntPtr handle, ref UInt16 value);
    public static int GetValueDBType(IntPtr handle, ref UInt16 value)
    {
      ValueApi api = GetValue(handle);
      if (api == null)
        return -100;
      try
      {
        // 65535 means the value is null or its type maps to no DbType.
        value = api.valueWrapper.GetDBType();
        return 0;
      }
      catch (Exception e)
      {
        api.UpdateLastException(e);
        return -1;
      }
    }

    public delegate int GetValueAsBooleanDelegate(IntPtr handle, ref bool value);
    public static int GetValueAsBoolean(IntPtr handle, ref bool value)
    {
      ValueApi api = GetValue(handle);
      if (api == null)
        return -100;
      try
      {
        value = api.valueWrapper.GetBoolean();
        return 0;
      }
      catch (Exception e)
      {
        api.UpdateLastException(e);
        return -1;
      }
    }

    public delegate int GetValueAsByteDelegate(IntPtr handle, ref byte value);
    public static int GetValueAsByte(IntPtr handle, ref byte value)
    {
      ValueApi api = GetValue(handle);
      if (api == null)
        return -100;
      try
      {
        // Integer getters check range. A value of 300 here throws OverflowException, so the call
        // returns -1 and leaves value unchanged.
        value = api.valueWrapper.GetByte();
        return 0;
      }
      catch (Exception e)
      {
        api.UpdateLastException(e);
        return -1;
      }
    }

    public delegate int GetValueAsSByteDelegate(IntPtr handle, ref sbyte value);
    public static int GetValueAsSByte(IntPtr handle, ref sbyte value)
    {
      ValueApi api = GetValue(handle);
      if (api == null)
        return -100;
      try
      {
        value = api.valueWrapper.GetSByte();
        return 0;
      }
      catch (Exception e)
      {
        api.UpdateLastException(e);
        return -1;
      }
    }

    public delegate int GetValueAsUInt16Delegate(IntPtr handle, ref UInt16 value);
    public static int GetValueAsUInt16(IntPtr handle, ref UInt16 value)
    {
      ValueApi api = GetValue(handle);
      if (api == null)
        return -100;
      try
      {
        value = api.valueWrapper.GetUInt16();
        return 0;
      }
      catch (Exception e)
      {
        api.UpdateLastException(e);
        return -1;
      }
    }

    public delegate int GetValueAsUInt32Delegate(IntPtr handle, ref UInt32 value);
    public static int GetValueAsUInt32(IntPtr handle, ref UInt32 value)
    {
      ValueApi api = GetValue(handle);
      if (api == null)
        return -100;
      try
      {
        value = api.valueWrapper.GetUInt32();
        return 0;
      }
      catch (Exception e)
      {
        api.UpdateLastException(e);
        return -1;
      }
    }

    public delegate int GetValueAsUInt64Delegate(IntPtr handle, ref UInt64 value);
    public static int GetValueAsUInt64(IntPtr handle, ref UInt64 value)
    {
      ValueApi api = GetValue(handle);
      if (api == null)
        return -100;
      try
      {
        value = api.valueWrapper.GetUInt64();
        return 0;
      }
      catch (Exception e)
      {
        api.UpdateLastException(e);
        return -1;
      }
    }

    public delegate int GetValueAsInt16Delegate(IntPtr handle, ref Int16 value);
    public static int GetValueAsInt16(IntPtr handle, ref Int16 value)
    {
      ValueApi api = GetValue(handle);
      if (api == null)
        return -100;
      try
      {
        value = api.valueWrapper.GetInt16();
        return 0;
      }
      catch (Exception e)
      {
        api.UpdateLastException(e);
        return -1;
      }
    }

    public delegate int GetValueAsInt32Delegate(IntPtr handle, ref Int32 value);
    public static int GetValueAsInt32(IntPtr handle, ref Int32 value)
    {
      ValueApi api = GetValue(handle);
      if (api == null)
        return -100;
      try
      {
        value = api.valueWrapper.GetInt32();
        return 0;
      }
      catch (Exception e)
      {
        api.UpdateLastException(e);
        return -1;
      }
    }

    public delegate int GetValueAsInt64Delegate(IntPtr handle, ref Int64 value);
    public static int GetValueAsInt64(IntPtr handle, ref Int64 value)
    {
      ValueApi api = GetValue(handle);
      if (api == null)
        return -100;
      try
      {
        value = api.valueWrapper.GetInt64();
        return 0;
      }
      catch (Exception e)
      {
        api.UpdateLastException(e);
        return -1;
      }
    }

    public delegate int GetValueAsFloatDelegate(IntPtr handle, ref float value);
    public static int GetValueAsFloat(IntPtr handle, ref float value)
    {
      ValueApi api = GetValue(handle);
      if (api == null)
        return -100;
      try
      {
        // The value goes through double, so a number beyond float range comes back as infinity,
        // not as an error.
        value = api.valueWrapper.GetFloat();
        return 0;
      }
      catch (Exception e)
      {
        api.UpdateLastException(e);
        return -1;
      }
    }

    public delegate int GetValueAsDoubleDelegate(IntPtr handle, ref Double value);
    public static int GetValueAsDouble(IntPtr handle, ref Double value)
    {
      ValueApi api = GetValue(handle);
      if (api == null)
        return -100;
      try
      {
        value = api.valueWrapper.GetDouble();
        return 0;
      }
      catch (Exception e)
      {
        api.UpdateLastException(e);
        return -1;
      }
    }

    public delegate int GetValueAsDecimalDelegate(IntPtr handle, ref IntPtr valueHandle);
    public static int GetValueAsDecimal(IntPtr handle, ref IntPtr valueHandle)
    {
      ValueApi api = GetValue(handle);
      if (api == null)
        return -100;
      try
      {
        // The text uses the host's decimal separator. The pinned handle is made only after
        // conversion succeeds, so on -1 valueHandle is unchanged and there is nothing to free.
        GCHandle h = GCHandle.Alloc(api.valueWrapper.GetDecimal(), GCHandleType.Pinned);
        valueHandle = GCHandle.ToIntPtr(h);
        return 0;
      }
      catch (Exception e)
      {
        api.UpdateLastException(e);
        return -1;
      }
    }

    public delegate int GetValueAsDateTimeDelegate(IntPtr handle, ref DateTime value);
    public static int GetValueAsDateTime(IntPtr handle, ref DateTime value)
    {
      ValueApi api = GetValue(handle);
      if (api == null)
        return -100;
      try
      {
        value = api.valueWrapper.GetDateTime();
        return 0;
      }
      catch (Exception e)
      {
        api.UpdateLastException(e);
        return -1;
      }
    }

    public delegate int GetValueAsCharpTicksDelegate(IntPtr handle, ref Int64 value);
    public static int GetValueAsCharpTicks(IntPtr handle, ref Int64 value)
    {
      // Starting from zero ticks means any failure reports 0 together with the nonzero code. One
      // second is 10,000,000 ticks.
      DateTime dt = new DateTime(0);
      int res = GetValueAsDateTime(handle, ref dt);
      value = dt.Ticks;
      return res;
    }

    public delegate int GetValueAsDateTimeOffsetDelegate(IntPtr handle, ref DateTime value, ref int tz);
    public static int GetValueAsDateTimeOffset(IntPtr handle, ref DateTime value, ref int tz)
    {
      ValueApi api = GetValue(handle);
      if (api == null)
        return -100;
      try
      {
        // tz is in minutes, for example 120 for +02:00.
        value = api.valueWrapper.GetDateTimeOffset(out tz);
        return 0;
      }
      catch (Exception e)
      {
        api.UpdateLastException(e);
        return -1;
      }
    }

    public delegate int GetValueAsCharpTicksOffsetDelegate(IntPtr handle, ref Int64 value, ref int tz);
    public static int GetValueAsCharpTicksOffset(IntPtr handle, ref Int64 value, ref int tz)
    {
      // Same as GetValueAsCharpTicks: on failure value is 0, and tz is whatever
      // GetValueAsDateTimeOffset left in it.
      DateTime dt = new DateTime(0);
      int res = GetValueAsDateTimeOffset(handle, ref dt, ref tz);
      value = dt.Ticks;
      return res;
    }

    public delegate int GetValueAsStringDelegate(IntPtr handle, ref IntPtr valueHandle);
    public static int GetValueAsString(IntPtr handle, ref IntPtr valueHandle)
    {
      ValueApi api = GetValue(handle);
      if (api == null)
        return -100;
      try
      {
        GCHandle h = GCHandle.Alloc(api.valueWrapper.GetString(), GCHandleType.Pinned);
        valueHandle = GCHandle.ToIntPtr(h);
        return 0;
      }
      catch (Exception e)
      {
        api.UpdateLastException(e);
        return -1;
      }
    }

    public delegate int GetValueAsGuidDelegate(IntPtr handle, ref IntPtr valueHandle);
    public static int GetValueAsGuid(IntPtr handle, ref IntPtr valueHandle)
    {
      ValueApi api = GetValue(handle);
      if (api == null)
        return -100;
      try
      {
        // GUID and XML call ToString on the value, so a null value (no row) throws and gives -1.
        GCHandle h = GCHandle.Alloc(api.valueWrapper.GetGuid(), GCHandleType.Pinned);
        valueHandle = GCHandle.ToIntPtr(h);
        return 0;
      }
      catch (Exception e)
      {
        api.UpdateLastException(e);
        return -1;
      }
    }

    public delegate int GetValueAsXMLDelegate(IntPtr handle, ref IntPtr valueHandle);
    public static int GetValueAsXML(IntPtr handle, ref IntPtr valueHandle)
    {
      ValueApi api = GetValue(handle);
      if (api == null)
        return -100;
      try
      {
        GCHandle h = GCHandle.Alloc(api.valueWrapper.GetXML(), GCHandleType.Pinned);
        valueHandle = GCHandle.ToIntPtr(h);
        return 0;
      }
      catch (Exception e)
      {
        api.UpdateLastException(e);
        return -1;
      }
    }

    public delegate int GetValueAsBytesDelegate(IntPtr handle, ref IntPtr valueHandle);
    public static int GetValueAsBytes(IntPtr handle, ref IntPtr valueHandle)
    {
      ValueApi api = GetValue(handle);
      if (api == null)
        return -100;
      try
      {
        // Only a byte[] value gets pinned here; any other type fails the cast and gives -1.
        GCHandle h = GCHandle.Alloc(api.valueWrapper.GetBytes(), GCHandleType.Pinned);
        valueHandle = GCHandle.ToIntPtr(h);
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
