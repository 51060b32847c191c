/*
 * Lets native callers use a data table wrapper through opaque GCHandle values. Each static entry
 * point turns the handle back into an object with GetDataTable. It returns 0 on success, -100 for
 * an unusable handle, and -1 after the exception has been stored with UpdateLastException. Readers
 * and column collections are handed out as new GCHandles, which the caller then owns and must
 * release. ReleaseDataTable frees the table's own handle.
 */
using System;
using System.Runtime.InteropServices;

namespace Devart.AdoNetWrapper
{
  public class DataTableApi : LastErrorApi
  {
    /// <summary>
    /// These delegate types have the same signatures as the static methods of the same names below.
    /// </summary>
    public delegate int ReleaseDataTableDelegate(IntPtr handle);
    
    public delegate int CreateDataTableReaderDelegate(IntPtr handle, ref IntPtr dataReaderHandle);

    public delegate int GetDataTableColumnsDelegate(IntPtr handle, ref IntPtr columnCollectionHandle);
    
    public delegate int ApplyDataTableFilterDelegate(IntPtr handle, IntPtr pColumnName, int columnNameLen, IntPtr pPattern, int patternLen);

    private DataTableWrapper dataTableWrapper;
    internal DataTableApi(DataTableWrapper dataTableWrapper)
    {
      this.dataTableWrapper = dataTableWrapper;
    }

    public override object GetObjectWrapper() { return dataTableWrapper; }

    /// <summary>
    /// Returns null instead of throwing in three cases: a zero handle, a value that is not a valid
    /// GCHandle, and a handle whose target is another type. Each entry point turns all of these
    /// into -100.
    /// </summary>
    public static DataTableApi GetDataTable(IntPtr handle)
    {
      if (handle == IntPtr.Zero)
        return null;
      try
      {
        return GCHandle.FromIntPtr(handle).Target as DataTableApi;
      }
      catch
      {
        return null;
      }
    }

    /// <summary>
    /// Frees the handle only when its target is a DataTableApi. A handle to any other API type is
    /// left allocated and gets -100. Once freed, the handle value must not be passed in again.
    /// </summary>
    public static int ReleaseDataTable(IntPtr handle)
    {
      if (handle == IntPtr.Zero)
        return -100;
      try
      {
        GCHandle h = GCHandle.FromIntPtr(handle);
        if (h.Target is DataTableApi)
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

    public static int CreateDataTableReader(IntPtr handle, ref IntPtr dataReaderHandle)
    {
      DataTableApi api = DataTableApi.GetDataTable(handle);
      if (api == null)
        return -100;
      try
      {
        // If the wrapper returns null, the caller still gets 0 but a zero handle. Callers must
        // therefore check the handle as well as the return code.
        DataReaderWrapper dataReaderWrapper = api.dataTableWrapper.CreateReader();
        if (dataReaderWrapper != null)
        {
          DataReaderApi dataReaderApi = new DataReaderApi(dataReaderWrapper);
          // This normal handle keeps the DataReaderApi alive until the caller frees it.
          GCHandle h = GCHandle.Alloc(dataReaderApi);
          dataReaderHandle = GCHandle.ToIntPtr(h);
        }
        else
          dataReaderHandle = IntPtr.Zero;
        return 0;
      }
      catch (Exception e)
      {
        api.UpdateLastException(e);
        return -1;
      }
    }

    public static int GetDataTableColumns(IntPtr handle, ref IntPtr columnCollectionHandle)
    {
      DataTableApi api = DataTableApi.GetDataTable(handle);
      if (api == null)
        return -100;
      try
      {
        ColumnCollectionWrapper columnCollectionWrapper = api.dataTableWrapper.GetColumns();
        if (columnCollectionWrapper != null)
        {
          ColumnCollectionApi columnCollectionApi = new ColumnCollectionApi(columnCollectionWrapper);
          GCHandle h = GCHandle.Alloc(columnCollectionApi);
          columnCollectionHandle = GCHandle.ToIntPtr(h);
        }
        else
          columnCollectionHandle = IntPtr.Zero;
        return 0;
      }
      catch (Exception e)
      {
        api.UpdateLastException(e);
        return -1;
      }
    }

    public static int ApplyDataTableFilter(IntPtr handle, IntPtr pColumnName, int columnNameLen, IntPtr pPattern, int patternLen)
    {
      DataTableApi api = DataTableApi.GetDataTable(handle);
      if (api == null)
        return -100;
      try
      {
        // The lengths count UTF-16 characters, not bytes. For example, "Name" is passed with
        // columnNameLen 4.
        string columnName = Marshal.PtrToStringUni(pColumnName, columnNameLen);
        string pattern = Marshal.PtrToStringUni(pPattern, patternLen);
        api.dataTableWrapper.ApplyFilter(columnName, pattern);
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
