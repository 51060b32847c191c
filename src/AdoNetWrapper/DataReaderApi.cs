/*
 * Exposes a data reader to native callers as flat static functions keyed by an IntPtr that is a
 * GCHandle to a DataReaderApi. Most functions resolve the handle with GetDataReader, call one
 * member of the wrapped DataReaderWrapper and write the result into a ref argument. The
 * int-returning functions report 0 on success and -100 when the handle does not resolve to a
 * DataReaderApi. They report -1 when the wrapper threw, after passing the exception to
 * UpdateLastException. Strings, byte arrays and schema tables come back as new GCHandles rather
 * than as raw values, and ReleaseDataReader frees the reader's own handle.
 */
using System;
using System.Data;
using System.Runtime.InteropServices;

namespace Devart.AdoNetWrapper
{
  /// <summary>
  /// UpdateLastException, inherited from LastErrorApi, receives every exception caught by the
  /// static functions below.
  /// </summary>
  public class DataReaderApi : LastErrorApi
  {
    /// <summary>
    /// Set only by the constructor; every static function reaches the reader through this field
    /// alone.
    /// </summary>
    private DataReaderWrapper dataReaderWrapper;

    /// <summary>
    /// The wrapper is stored unchecked; a null here surfaces later as an exception inside each
    /// function's try block, which returns -1.
    /// </summary>
    internal DataReaderApi(DataReaderWrapper dataReaderWrapper)
    {
      this.dataReaderWrapper = dataReaderWrapper;
    }

    /// <summary>
    /// Hands back the inner DataReaderWrapper rather than this API object, so code holding only the
    /// LastErrorApi base can still reach the wrapper.
    /// </summary>
    public override object GetObjectWrapper()
    {
      return dataReaderWrapper;
    }

    /// <summary>
    /// IntPtr.Zero returns null at once, and a handle to an object of another type yields null
    /// through the as cast. An invalid value that makes GCHandle.FromIntPtr throw is also swallowed
    /// into null, so callers need only the null check that maps to -100.
    /// </summary>
    public static DataReaderApi GetDataReader(IntPtr handle)
    {
      if (handle == IntPtr.Zero)
        return null;

      try
      {
        return GCHandle.FromIntPtr(handle).Target as DataReaderApi;
      }
      catch
      {
        return null;
      }
    }

    /// <summary>
    /// Frees the GCHandle only after confirming that its target is a DataReaderApi, so a handle to
    /// another type, such as a DataTableApi, stays allocated and reports -100. Once freed, the
    /// IntPtr must not be passed to any function here again.
    /// </summary>
    public static int ReleaseDataReader(IntPtr handle)
    {
      if (handle == IntPtr.Zero)
        return -100;

      try
      {
        GCHandle h = GCHandle.FromIntPtr(handle);
        if (h.Target is DataReaderApi)
        {
          h.Free();
          return 0;
        }
        else
          return -100;
      }
      catch
      {
        return -100;
      }
    }

    /// <summary>
    /// valueHandle receives the GCHandle as an IntPtr, not the string's address. Nothing here frees
    /// it, so each successful call leaves one pinned string alive until that handle is freed.
    /// </summary>
    public static int GetFieldName(IntPtr handle, int i, ref IntPtr valueHandle)
    {
      DataReaderApi api = GetDataReader(handle);
      if (api == null)
        return -100;

      try
      {
        string value = api.dataReaderWrapper.GetName(i);
        // Pinning keeps the string's UTF-16 characters at one address for as long as the handle
        // lives.
        GCHandle stringHandle = GCHandle.Alloc(value, GCHandleType.Pinned);
        valueHandle = GCHandle.ToIntPtr(stringHandle);
        return 0;
      }
      catch (Exception ex)
      {
        // valueHandle is not assigned on this path, so it keeps the caller's value, and only the
        // -1 tells the caller that no handle was made.
        api.UpdateLastException(ex);
        return -1;
      }
    }

    /// <summary>
    /// pName points at UTF-16 characters, and nameLen counts characters, not bytes: nameLen 4 reads
    /// 8 bytes. The text needs no terminator, since the length bounds the read.
    /// </summary>
    public static int GetFieldOrdinal(IntPtr handle, IntPtr pName, int nameLen, ref int value)
    {
      DataReaderApi api = GetDataReader(handle);
      if (api == null)
        return -100;

      try
      {
        string name = Marshal.PtrToStringUni(pName, nameLen);
        value = api.dataReaderWrapper.GetOrdinal(name);
        return 0;
      }
      catch (Exception ex)
      {
        api.UpdateLastException(ex);
        return -1;
      }
    }

    /// <summary>
    /// The typed getters below have no null path of their own, so this is the way to tell a null
    /// field apart before a typed read fails with -1.
    /// </summary>
    public static int GetFieldIsDBNull(IntPtr handle, int i, ref bool value)
    {
      DataReaderApi api = GetDataReader(handle);
      if (api == null)
        return -100;

      try
      {
        value = api.dataReaderWrapper.GetIsDBNull(i);
        return 0;
      }
      catch (Exception ex)
      {
        api.UpdateLastException(ex);
        return -1;
      }
    }

    /// <summary>
    /// The fixed-size getters (Boolean, Byte, Int16, Int32, Int64, Float, Double, DateTime,
    /// UtcDateTime, Char) share this shape. On -100 or -1, value keeps whatever the caller passed
    /// in, because the assignment is reached only when the wrapper returns.
    /// </summary>
    public static int GetFieldAsBoolean(IntPtr handle, int i, ref bool value)
    {
      DataReaderApi api = GetDataReader(handle);
      if (api == null)
        return -100;

      try
      {
        value = api.dataReaderWrapper.GetBoolean(i);
        return 0;
      }
      catch (Exception ex)
      {
        api.UpdateLastException(ex);
        return -1;
      }
    }

    public static int GetFieldAsByte(IntPtr handle, int i, ref Byte value)
    {
      DataReaderApi api = GetDataReader(handle);
      if (api == null)
        return -100;

      try
      {
        value = api.dataReaderWrapper.GetByte(i);
        return 0;
      }
      catch (Exception ex)
      {
        api.UpdateLastException(ex);
        return -1;
      }
    }

    public static int GetFieldAsInt16(IntPtr handle, int i, ref Int16 value)
    {
      DataReaderApi api = GetDataReader(handle);
      if (api == null)
        return -100;

      try
      {
        value = api.dataReaderWrapper.GetInt16(i);
        return 0;
      }
      catch (Exception ex)
      {
        api.UpdateLastException(ex);
        return -1;
      }
    }

    public static int GetFieldAsInt32(IntPtr handle, int i, ref int value)
    {
      DataReaderApi api = GetDataReader(handle);
      if (api == null)
        return -100;

      try
      {
        value = api.dataReaderWrapper.GetInt32(i);
        return 0;
      }
      catch (Exception ex)
      {
        api.UpdateLastException(ex);
        return -1;
      }
    }

    public static int GetFieldAsInt64(IntPtr handle, int i, ref Int64 value)
    {
      DataReaderApi api = GetDataReader(handle);
      if (api == null)
        return -100;

      try
      {
        value = api.dataReaderWrapper.GetInt64(i);
        return 0;
      }
      catch (Exception ex)
      {
        api.UpdateLastException(ex);
        return -1;
      }
    }

    public static int GetFieldAsFloat(IntPtr handle, int i, ref float value)
    {
      DataReaderApi api = GetDataReader(handle);
      if (api == null)
        return -100;

      try
      {
        value = api.dataReaderWrapper.GetFloat(i);
        return 0;
      }
      catch (Exception ex)
      {
        api.UpdateLastException(ex);
        return -1;
      }
    }

    public static int GetFieldAsDouble(IntPtr handle, int i, ref double value)
    {
      DataReaderApi api = GetDataReader(handle);
      if (api == null)
        return -100;

      try
      {
        value = api.dataReaderWrapper.GetDouble(i);
        return 0;
      }
      catch (Exception ex)
      {
        api.UpdateLastException(ex);
        return -1;
      }
    }

    /// <summary>
    /// The wrapper supplies the decimal as text, which comes back in a pinned string handle like
    /// GetFieldName, so no decimal layout crosses the boundary.
    /// </summary>
    public static int GetFieldAsDecimal(IntPtr handle, int i, ref IntPtr valueHandle)
    {
      DataReaderApi api = GetDataReader(handle);
      if (api == null)
        return -100;

      try
      {
        string value = api.dataReaderWrapper.GetDecimal(i);
        GCHandle stringHandle = GCHandle.Alloc(value, GCHandleType.Pinned);
        valueHandle = GCHandle.ToIntPtr(stringHandle);
        return 0;
      }
      catch (Exception ex)
      {
        api.UpdateLastException(ex);
        return -1;
      }
    }

    public static int GetFieldAsDateTime(IntPtr handle, int i, ref System.DateTime value)
    {
      DataReaderApi api = GetDataReader(handle);
      if (api == null)
        return -100;

      try
      {
        value = api.dataReaderWrapper.GetDateTime(i);
        return 0;
      }
      catch (Exception ex)
      {
        api.UpdateLastException(ex);
        return -1;
      }
    }

    /// <summary>
    /// dt starts at tick 0 and its Ticks are copied out whatever the status, so unlike the other
    /// getters this one always overwrites value. A bad handle gives -100 with value 0, and a failed
    /// read gives -1 with value 0, since GetFieldAsDateTime leaves dt untouched on both paths.
    /// </summary>
    public static int GetFieldAsCharpTicks(IntPtr handle, int i, ref Int64 value)
    {
      System.DateTime dt = new System.DateTime(0);
      int retval = GetFieldAsDateTime(handle, i, ref dt);
      value = dt.Ticks;
      return retval;
    }

    /// <summary>
    /// Same pattern as GetFieldAsDateTime, reading through GetUtcDateTime; any conversion to UTC
    /// happens inside the wrapper.
    /// </summary>
    public static int GetFieldAsUtcDateTime(IntPtr handle, int i, ref System.DateTime value)
    {
      DataReaderApi api = GetDataReader(handle);
      if (api == null)
        return -100;

      try
      {
        value = api.dataReaderWrapper.GetUtcDateTime(i);
        return 0;
      }
      catch (Exception ex)
      {
        api.UpdateLastException(ex);
        return -1;
      }
    }

    /// <summary>
    /// As in GetFieldAsCharpTicks, value becomes 0 on any failure.
    /// </summary>
    public static int GetFieldAsUtcCharpTicks(IntPtr handle, int i, ref Int64 value)
    {
      System.DateTime dt = new System.DateTime(0);
      int retval = GetFieldAsUtcDateTime(handle, i, ref dt);
      value = dt.Ticks;
      return retval;
    }

    /// <summary>
    /// tz is handed to the wrapper as an out argument, so on success it holds whatever offset the
    /// wrapper assigned, separate from the date and time in value.
    /// </summary>
    public static int GetFieldAsDateTimeOffset(IntPtr handle, int i, ref System.DateTime value, ref Int32 tz)
    {
      DataReaderApi api = GetDataReader(handle);
      if (api == null)
        return -100;

      try
      {
        value = api.dataReaderWrapper.GetDateTimeOffset(i, out tz);
        return 0;
      }
      catch (Exception ex)
      {
        api.UpdateLastException(ex);
        return -1;
      }
    }

    /// <summary>
    /// value becomes 0 on failure, as in GetFieldAsCharpTicks; on -100 tz keeps its input because
    /// the wrapper is never reached.
    /// </summary>
    public static int GetFieldAsCharpTicksOffset(IntPtr handle, int i, ref Int64 value, ref Int32 tz)
    {
      System.DateTime dt = new System.DateTime(0);
      int retval = GetFieldAsDateTimeOffset(handle, i, ref dt, ref tz);
      value = dt.Ticks;
      return retval;
    }

    public static int GetFieldAsChar(IntPtr handle, int i, ref char value)
    {
      DataReaderApi api = GetDataReader(handle);
      if (api == null)
        return -100;

      try
      {
        value = api.dataReaderWrapper.GetChar(i);
        return 0;
      }
      catch (Exception ex)
      {
        api.UpdateLastException(ex);
        return -1;
      }
    }

    /// <summary>
    /// Same pinned-string ownership as GetFieldName: each success allocates a handle that nothing
    /// here frees.
    /// </summary>
    public static int GetFieldAsString(IntPtr handle, int i, ref IntPtr valueHandle)
    {
      DataReaderApi api = GetDataReader(handle);
      if (api == null)
        return -100;

      try
      {
        string value = api.dataReaderWrapper.GetString(i);
        GCHandle stringHandle = GCHandle.Alloc(value, GCHandleType.Pinned);
        valueHandle = GCHandle.ToIntPtr(stringHandle);
        return 0;
      }
      catch (Exception ex)
      {
        api.UpdateLastException(ex);
        return -1;
      }
    }

    /// <summary>
    /// The Guid crosses as the wrapper's string form, in a pinned string handle.
    /// </summary>
    public static int GetFieldAsGuid(IntPtr handle, int i, ref IntPtr valueHandle)
    {
      DataReaderApi api = GetDataReader(handle);
      if (api == null)
        return -100;

      try
      {
        string value = api.dataReaderWrapper.GetGuid(i);
        GCHandle stringHandle = GCHandle.Alloc(value, GCHandleType.Pinned);
        valueHandle = GCHandle.ToIntPtr(stringHandle);
        return 0;
      }
      catch (Exception ex)
      {
        api.UpdateLastException(ex);
        return -1;
      }
    }

    public static int GetFieldAsXML(IntPtr handle, int i, ref IntPtr valueHandle)
    {
      DataReaderApi api = GetDataReader(handle);
      if (api == null)
        return -100;

      try
      {
        string value = api.dataReaderWrapper.GetXML(i);
        GCHandle stringHandle = GCHandle.Alloc(value, GCHandleType.Pinned);
        valueHandle = GCHandle.ToIntPtr(stringHandle);
        return 0;
      }
      catch (Exception ex)
      {
        api.UpdateLastException(ex);
        return -1;
      }
    }

    /// <summary>
    /// Pins the whole byte array returned by the wrapper so its bytes can be read in place; this
    /// function does not pass the length back.
    /// </summary>
    public static int GetFieldAsBytes(IntPtr handle, int i, ref IntPtr valueHandle)
    {
      DataReaderApi api = GetDataReader(handle);
      if (api == null)
        return -100;

      try
      {
        byte[] value = api.dataReaderWrapper.GetBytes(i);
        GCHandle pinnedHandle = GCHandle.Alloc(value, GCHandleType.Pinned);
        valueHandle = GCHandle.ToIntPtr(pinnedHandle);
        return 0;
      }
      catch (Exception ex)
      {
        api.UpdateLastException(ex);
        return -1;
      }
    }

    /// <summary>
    /// The UInt16 is whatever code DataReaderWrapper.GetDBType yields; this layer passes it through
    /// without interpreting it.
    /// </summary>
    public static int GetFieldDBType(IntPtr handle, int i, ref UInt16 value)
    {
      DataReaderApi api = GetDataReader(handle);
      if (api == null)
        return -100;

      try
      {
        value = api.dataReaderWrapper.GetDBType(i);
        return 0;
      }
      catch (Exception ex)
      {
        api.UpdateLastException(ex);
        return -1;
      }
    }

    public static int GetDataReaderDepth(IntPtr handle, ref int value)
    {
      DataReaderApi api = GetDataReader(handle);
      if (api == null)
        return -100;

      try
      {
        value = api.dataReaderWrapper.GetDepth();
        return 0;
      }
      catch (Exception ex)
      {
        api.UpdateLastException(ex);
        return -1;
      }
    }

    public static int GetDataReaderFieldCount(IntPtr handle, ref int value)
    {
      DataReaderApi api = GetDataReader(handle);
      if (api == null)
        return -100;

      try
      {
        value = api.dataReaderWrapper.GetFieldCount();
        return 0;
      }
      catch (Exception ex)
      {
        api.UpdateLastException(ex);
        return -1;
      }
    }

    public static int GetDataReaderHasRows(IntPtr handle, ref bool value)
    {
      DataReaderApi api = GetDataReader(handle);
      if (api == null)
        return -100;

      try
      {
        value = api.dataReaderWrapper.GetHasRows();
        return 0;
      }
      catch (Exception ex)
      {
        api.UpdateLastException(ex);
        return -1;
      }
    }

    public static int GetDataReaderIsClosed(IntPtr handle, ref bool value)
    {
      DataReaderApi api = GetDataReader(handle);
      if (api == null)
        return -100;

      try
      {
        value = api.dataReaderWrapper.GetIsClosed();
        return 0;
      }
      catch (Exception ex)
      {
        api.UpdateLastException(ex);
        return -1;
      }
    }

    public static int GetDataReaderRecordsAffected(IntPtr handle, ref int value)
    {
      DataReaderApi api = GetDataReader(handle);
      if (api == null)
        return -100;

      try
      {
        value = api.dataReaderWrapper.GetRecordsAffected();
        return 0;
      }
      catch (Exception ex)
      {
        api.UpdateLastException(ex);
        return -1;
      }
    }

    public static int GetDataReaderVisibleFieldCount(IntPtr handle, ref int value)
    {
      DataReaderApi api = GetDataReader(handle);
      if (api == null)
        return -100;

      try
      {
        value = api.dataReaderWrapper.GetVisibleFieldCount();
        return 0;
      }
      catch (Exception ex)
      {
        api.UpdateLastException(ex);
        return -1;
      }
    }

    /// <summary>
    /// The schema table is wrapped in a new DataTableApi behind a normal, unpinned GCHandle, since
    /// the object only has to be found again by handle, not read as memory. A reader without a
    /// schema table returns 0 with dataTableHandle set to IntPtr.Zero, so success alone does not
    /// mean that a table came back.
    /// </summary>
    public static int GetDataReaderSchemaTable(IntPtr handle, ref IntPtr dataTableHandle)
    {
      DataReaderApi api = GetDataReader(handle);
      if (api == null)
        return -100;

      try
      {
        DataTableWrapper value = api.dataReaderWrapper.GetSchemaTable();
        if (value != null)
        {
          DataTableApi dataTableApi = new DataTableApi(value);
          // Each successful call allocates a fresh DataTableApi and handle; earlier ones are not
          // reused, and nothing here frees them.
          GCHandle hDataTableApi = GCHandle.Alloc(dataTableApi);
          dataTableHandle = GCHandle.ToIntPtr(hDataTableApi);
        }
        else
          dataTableHandle = IntPtr.Zero;
        return 0;
      }
      catch (Exception ex)
      {
        api.UpdateLastException(ex);
        return -1;
      }
    }

    /// <summary>
    /// value carries the wrapper's NextResult answer; status 0 only means that no exception was
    /// thrown.
    /// </summary>
    public static int NextDataReaderResult(IntPtr handle, ref bool value)
    {
      DataReaderApi api = GetDataReader(handle);
      if (api == null)
        return -100;

      try
      {
        value = api.dataReaderWrapper.NextResult();
        return 0;
      }
      catch (Exception ex)
      {
        api.UpdateLastException(ex);
        return -1;
      }
    }

    /// <summary>
    /// value carries the wrapper's Read answer; status 0 only means that no exception was thrown,
    /// which keeps a false value distinct from a -1 failure.
    /// </summary>
    public static int ReadDataReader(IntPtr handle, ref bool value)
    {
      DataReaderApi api = GetDataReader(handle);
      if (api == null)
        return -100;

      try
      {
        value = api.dataReaderWrapper.Read();
        return 0;
      }
      catch (Exception ex)
      {
        api.UpdateLastException(ex);
        return -1;
      }
    }

    /// <summary>
    /// Closing leaves the handle allocated: it still resolves for calls such as
    /// GetDataReaderIsClosed, and ReleaseDataReader is still needed to free it.
    /// </summary>
    public static int CloseDataReader(IntPtr handle)
    {
      DataReaderApi api = GetDataReader(handle);
      if (api == null)
        return -100;

      try
      {
        api.dataReaderWrapper.Close();
        return 0;
      }
      catch (Exception ex)
      {
        api.UpdateLastException(ex);
        return -1;
      }
    }

    /// <summary>
    /// Each delegate repeats the signature of the static function whose name it carries without the
    /// Delegate suffix, so those functions can be bound to delegate instances. A change to a
    /// function's parameters must be copied into its delegate.
    /// </summary>
    public delegate int CloseDataReaderDelegate(IntPtr handle);
    public delegate int GetDataReaderDepthDelegate(IntPtr handle, ref int value);
    public delegate int GetDataReaderFieldCountDelegate(IntPtr handle, ref int value);
    public delegate int GetDataReaderHasRowsDelegate(IntPtr handle, ref bool value);
    public delegate int GetDataReaderIsClosedDelegate(IntPtr handle, ref bool value);
    public delegate int GetDataReaderRecordsAffectedDelegate(IntPtr handle, ref int value);
    public delegate int GetDataReaderSchemaTableDelegate(IntPtr handle, ref IntPtr dataTableHandle);
    public delegate int GetDataReaderVisibleFieldCountDelegate(IntPtr handle, ref int value);
    public delegate int GetFieldAsBooleanDelegate(IntPtr handle, int i, ref bool value);
    public delegate int GetFieldAsByteDelegate(IntPtr handle, int i, ref byte value);
    public delegate int GetFieldAsBytesDelegate(IntPtr handle, int i, ref IntPtr valueHandle);
    public delegate int GetFieldAsCharDelegate(IntPtr handle, int i, ref char value);
    public delegate int GetFieldAsCharpTicksDelegate(IntPtr handle, int i, ref Int64 value);
    public delegate int GetFieldAsCharpTicksOffsetDelegate(IntPtr handle, int i, ref Int64 value, ref Int32 tz);
    public delegate int GetFieldAsDateTimeDelegate(IntPtr handle, int i, ref DateTime value);
    public delegate int GetFieldAsDateTimeOffsetDelegate(IntPtr handle, int i, ref DateTime value, ref Int32 tz);
    public delegate int GetFieldAsDecimalDelegate(IntPtr handle, int i, ref IntPtr valueHandle);
    public delegate int GetFieldAsDoubleDelegate(IntPtr handle, int i, ref double value);
    public delegate int GetFieldAsFloatDelegate(IntPtr handle, int i, ref float value);
    public delegate int GetFieldAsGuidDelegate(IntPtr handle, int i, ref IntPtr valueHandle);
    public delegate int GetFieldAsInt16Delegate(IntPtr handle, int i, ref short value);
    public delegate int GetFieldAsInt32Delegate(IntPtr handle, int i, ref int value);
    public delegate int GetFieldAsInt64Delegate(IntPtr handle, int i, ref long value);
    public delegate int GetFieldAsStringDelegate(IntPtr handle, int i, ref IntPtr valueHandle);
    public delegate int GetFieldAsUtcCharpTicksDelegate(IntPtr handle, int i, ref Int64 value);
    public delegate int GetFieldAsUtcDateTimeDelegate(IntPtr handle, int i, ref DateTime value);
    public delegate int GetFieldAsXMLDelegate(IntPtr handle, int i, ref IntPtr valueHandle);
    public delegate int GetFieldDBTypeDelegate(IntPtr handle, int i, ref UInt16 value);
    public delegate int GetFieldIsDBNullDelegate(IntPtr handle, int i, ref bool value);
    public delegate int GetFieldNameDelegate(IntPtr handle, int i, ref IntPtr valueHandle);
    public delegate int GetFieldOrdinalDelegate(IntPtr handle, IntPtr pName, int nameLen, ref int value);
    public delegate int NextDataReaderResultDelegate(IntPtr handle, ref bool value);
    public delegate int ReadDataReaderDelegate(IntPtr handle, ref bool value);
    public delegate int ReleaseDataReaderDelegate(IntPtr handle);
  }
}
