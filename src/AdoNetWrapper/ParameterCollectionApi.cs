using System;
using System.Runtime.InteropServices;

namespace Devart.AdoNetWrapper
{
  /// <summary>
  /// Native entry points over a command's parameter collection (CommandApi.GetCommandParameters).
  /// A parameter made by CommandApi.CreateCommandParameter takes part in the command only once it
  /// is added here. Codes: 0 ok, -1 failure (GetLastError on this handle), -100 bad handle.
  /// </summary>
  public class ParameterCollectionApi : LastErrorApi
  {
    public delegate int AddParameterDelegate(IntPtr handle, IntPtr parameterHandle, ref int index);
    public delegate int ClearParametersDelegate(IntPtr handle);
    public delegate int GetParameterByIndexDelegate(IntPtr handle, Int32 index, ref IntPtr parameterHandle);
    public delegate int GetParameterByNameDelegate(IntPtr handle, IntPtr pName, int nameLen, ref IntPtr parameterHandle);
    public delegate int GetParametersCountDelegate(IntPtr handle, ref int value);
    public delegate int ReleaseParameterCollectionDelegate(IntPtr handle);
    public delegate int RemoveParameterAtDelegate(IntPtr handle, Int32 index);

    private ParameterCollectionWrapper parameterCollectionWrapper;

    internal ParameterCollectionApi(ParameterCollectionWrapper parameterCollectionWrapper)
    {
      this.parameterCollectionWrapper = parameterCollectionWrapper;
    }

    public override object GetObjectWrapper()
    {
      return parameterCollectionWrapper;
    }

    /// <summary>
    /// Handles are pointers from GCHandle.ToIntPtr. A zero handle, one that fails to resolve, or
    /// one that holds another API type gives null, which callers report as -100.
    /// </summary>
    private static ParameterCollectionApi GetParameterCollection(IntPtr handle)
    {
      if (handle == IntPtr.Zero)
        return null;
      try
      {
        return GCHandle.FromIntPtr(handle).Target as ParameterCollectionApi;
      }
      catch
      {
        return null;
      }
    }

    public static int ReleaseParameterCollection(IntPtr handle)
    {
      if (handle == IntPtr.Zero)
        return -100;
      try
      {
        GCHandle gch = GCHandle.FromIntPtr(handle);
        // Only handles that hold this type are freed. A value or parameter handle passed here
        // stays allocated and gets -100.
        if (gch.Target is ParameterCollectionApi)
        {
          gch.Free();
          return 0;
        }
      }
      catch
      {
      }
      return -100;
    }

    /// <summary>
    /// index receives the parameter's position in the collection. The parameter handle stays the
    /// host's to release. A bad parameter handle gives -100.
    /// </summary>
    public static int AddParameter(IntPtr handle, IntPtr parameterHandle, ref int index)
    {
      // Both handles are checked before the try block, so a bad handle returns -100 without
      // touching the last error.
      ParameterCollectionApi collection = GetParameterCollection(handle);
      ParameterApi parameter = ParameterApi.GetParameter(parameterHandle);
      if (collection == null || parameter == null)
        return -100;
      try
      {
        // The collection stores the wrapped DbParameter, not the wrapper. index is the position
        // the provider's Add reports.
        index = collection.parameterCollectionWrapper.Add((ParameterWrapper)parameter.GetObjectWrapper());
        return 0;
      }
      catch (Exception ex)
      {
        collection.UpdateLastException(ex);
        return -1;
      }
    }

    public static int GetParametersCount(IntPtr handle, ref int value)
    {
      ParameterCollectionApi collection = GetParameterCollection(handle);
      if (collection == null)
        return -100;
      try
      {
        value = collection.parameterCollectionWrapper.GetCount();
        return 0;
      }
      catch (Exception ex)
      {
        collection.UpdateLastException(ex);
        return -1;
      }
    }

    /// <summary>
    /// Every call allocates a new ParameterApi handle, to be freed with ReleaseParameter. An
    /// out-of-range index gives -1.
    /// </summary>
    public static int GetParameterByIndex(IntPtr handle, Int32 index, ref IntPtr parameterHandle)
    {
      ParameterCollectionApi collection = GetParameterCollection(handle);
      if (collection == null)
        return -100;
      try
      {
        ParameterWrapper value = collection.parameterCollectionWrapper.GetParameter(index);
        // The handle is allocated only after the lookup succeeds. A bad index therefore allocates
        // nothing and leaves parameterHandle as it was.
        parameterHandle = GCHandle.ToIntPtr(GCHandle.Alloc(new ParameterApi(value)));
        return 0;
      }
      catch (Exception ex)
      {
        collection.UpdateLastException(ex);
        return -1;
      }
    }

    /// <summary>
    /// Returns 0 with a zero handle when no parameter has that name.
    /// </summary>
    public static int GetParameterByName(IntPtr handle, IntPtr pName, int nameLen, ref IntPtr parameterHandle)
    {
      ParameterCollectionApi collection = GetParameterCollection(handle);
      if (collection == null)
        return -100;
      try
      {
        // nameLen counts UTF-16 chars, not bytes.
        string name = Marshal.PtrToStringUni(pName, nameLen);
        // Name matching follows the provider collection's IndexOf.
        ParameterWrapper value = collection.parameterCollectionWrapper.GetParameterByName(name);
        if (value != null)
          parameterHandle = GCHandle.ToIntPtr(GCHandle.Alloc(new ParameterApi(value)));
        else
          parameterHandle = IntPtr.Zero;
        return 0;
      }
      catch (Exception ex)
      {
        collection.UpdateLastException(ex);
        return -1;
      }
    }

    public static int RemoveParameterAt(IntPtr handle, Int32 index)
    {
      ParameterCollectionApi collection = GetParameterCollection(handle);
      if (collection == null)
        return -100;
      try
      {
        collection.parameterCollectionWrapper.RemoveAt(index);
        return 0;
      }
      catch (Exception ex)
      {
        collection.UpdateLastException(ex);
        return -1;
      }
    }

    public static int ClearParameters(IntPtr handle)
    {
      ParameterCollectionApi collection = GetParameterCollection(handle);
      if (collection == null)
        return -100;
      try
      {
        collection.parameterCollectionWrapper.Clear();
        return 0;
      }
      catch (Exception ex)
      {
        collection.UpdateLastException(ex);
        return -1;
      }
    }
  }
}
