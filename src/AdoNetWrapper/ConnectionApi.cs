/*
 * Gives native callers a flat, handle-based surface over ConnectionWrapper. Each static method
 * takes an IntPtr that is a GCHandle to a ConnectionApi, resolves it, calls the wrapper and
 * reports the outcome as an int. The codes are 0 for success, -100 when the handle does not
 * resolve to a ConnectionApi, and -1 when the wrapper throws; in that case the exception is
 * recorded on the instance through UpdateLastException. Strings arrive as UTF-16 pointers plus
 * character counts, while strings and child objects go back as new GCHandles written to ref
 * parameters. ReleaseConnection frees a connection handle.
 */
using System;
using System.Runtime.InteropServices;
using System.Data;

namespace Devart.AdoNetWrapper
{
  public class ConnectionApi : LastErrorApi
  {
    #region Delegates

    /// <summary>
    /// Each delegate has the same signature as the static method of the matching name below.
    /// </summary>
    public delegate int GetConnectionStringDelegate(IntPtr handle, ref IntPtr valueHandle);
    public delegate int SetConnectionStringDelegate(IntPtr handle, IntPtr pValue, int valueLen);
    public delegate int GetConnectionTimeoutDelegate(IntPtr handle, ref int value);
    public delegate int GetConnectionDatabaseDelegate(IntPtr handle, ref IntPtr valueHandle);
    public delegate int GetConnectionStateDelegate(IntPtr handle, ref ConnectionState value);
    public delegate int OpenConnectionDelegate(IntPtr handle);
    public delegate int PingConnectionDelegate(IntPtr handle);
    public delegate int CloseConnectionDelegate(IntPtr handle);
    public delegate int ChangeConnectionDatabaseDelegate(IntPtr handle, IntPtr pDatabaseName, int databaseLen);
    public delegate int BeginTransactionDelegate(IntPtr handle, ref IntPtr transactionHandle);
    public delegate int BeginTransaction2Delegate(IntPtr handle, IsolationLevel il, ref IntPtr transactionHandle);
    public delegate int CreateConnectionCommandDelegate(IntPtr handle, ref IntPtr commandHandle);
    public delegate int GetConnectionSchemaDelegate(IntPtr handle, ref IntPtr dataTableHandle);
    public delegate int GetConnectionSchema2Delegate(IntPtr handle, IntPtr pCollectionName, int collectionNameLen, ref IntPtr dataTableHandle);
    public delegate int GetConnectionSchema3Delegate(IntPtr handle, IntPtr pCollectionName, int collectionNameLen, IntPtr pRestrictionsBuffer, ref IntPtr dataTableHandle);
    public delegate int IsSchemaPatternDelegate(IntPtr handle, IntPtr pPattern, int patternLen, ref bool value);
    public delegate int SetLogFileNameDelegate(IntPtr handle, IntPtr pFileName, int fileNameLen);
    public delegate int SetMetadataCacheLifeTimeDelegate(IntPtr handle, int lifeTime);
    public delegate int ReleaseConnectionDelegate(IntPtr handle);
    #endregion //Delegates

    #region Fields
    /// <summary>
    /// The wrapper every static method forwards to after the handle is resolved; GetObjectWrapper
    /// also returns it.
    /// </summary>
    private ConnectionWrapper connectionWrapper;
    #endregion //Fields

    #region Constructors
    internal ConnectionApi(ConnectionWrapper connectionWrapper)
    {
      this.connectionWrapper = connectionWrapper;
    }
    #endregion //Constructors

    #region Overrides
    #region LastErrorApi members
    public override object GetObjectWrapper() { return connectionWrapper; }
    #endregion //LastErrorApi members
    #endregion //Overrides

    #region Methods
    /// <summary>
    /// Resolves a handle to its ConnectionApi. A zero handle, a handle whose target is another
    /// type, or a lookup that throws all give null.
    /// </summary>
    public static ConnectionApi GetConnection(IntPtr handle)
    {
      if (handle == IntPtr.Zero) return null;

      try
      {
        return GCHandle.FromIntPtr(handle).Target as ConnectionApi;
      }
      catch
      {
        return null;
      }
    }

    /// <summary>
    /// Frees the GCHandle only after checking that its target is a ConnectionApi, so a transaction
    /// or command handle passed here is left alone and -100 is returned. Once freed, the same
    /// IntPtr must not be passed to any method again, because GCHandle.FromIntPtr is not valid on a
    /// freed handle.
    /// </summary>
    public static int ReleaseConnection(IntPtr handle)
    {
      if (handle == IntPtr.Zero) return -100;
      try
      {
        GCHandle h = GCHandle.FromIntPtr(handle);
        if (!(h.Target is ConnectionApi)) return -100;
        h.Free();
        return 0;
      }
      catch
      {
        return -100;
      }
    }

    public static int GetConnectionString(IntPtr handle, ref IntPtr valueHandle)
    {
      // Every method starts with this lookup. The -100 return comes before the try, so no last
      // error is recorded for a bad handle, since there is no instance to record it on.
      ConnectionApi connection = GetConnection(handle);
      if (connection == null) return -100;

      try
      {
        string value = connection.connectionWrapper.GetConnectionString();
        // The string is handed back as a pinned GCHandle, which keeps it alive and fixed in memory
        // until that handle is freed.
        GCHandle h = GCHandle.Alloc(value, GCHandleType.Pinned);
        valueHandle = GCHandle.ToIntPtr(h);
        return 0;
      }
      catch (Exception e)
      {
        connection.UpdateLastException(e);
        return -1;
      }
    }

    public static int SetConnectionString(IntPtr handle, IntPtr pValue, int valueLen)
    {
      ConnectionApi connection = GetConnection(handle);
      if (connection == null) return -100;

      try
      {
        // valueLen counts UTF-16 characters, not bytes; for "Data Source=x" it is 13.
        string value = Marshal.PtrToStringUni(pValue, valueLen);
        connection.connectionWrapper.SetConnectionString(value);
        return 0;
      }
      catch (Exception e)
      {
        connection.UpdateLastException(e);
        return -1;
      }
    }

    public static int GetConnectionTimeout(IntPtr handle, ref int value)
    {
      ConnectionApi connection = GetConnection(handle);
      if (connection == null) return -100;

      try
      {
        value = connection.connectionWrapper.GetConnectionTimeout();
        return 0;
      }
      catch (Exception e)
      {
        connection.UpdateLastException(e);
        return -1;
      }
    }

    public static int GetConnectionDatabase(IntPtr handle, ref IntPtr valueHandle)
    {
      ConnectionApi connection = GetConnection(handle);
      if (connection == null) return -100;

      try
      {
        string value = connection.connectionWrapper.GetDatabase();
        // The database name is returned the same way as the connection string, as a pinned
        // GCHandle that has to be freed.
        GCHandle h = GCHandle.Alloc(value, GCHandleType.Pinned);
        valueHandle = GCHandle.ToIntPtr(h);
        return 0;
      }
      catch (Exception e)
      {
        connection.UpdateLastException(e);
        return -1;
      }
    }

    public static int GetConnectionState(IntPtr handle, ref ConnectionState value)
    {
      ConnectionApi connection = GetConnection(handle);
      if (connection == null) return -100;

      try
      {
        value = connection.connectionWrapper.GetState();
        return 0;
      }
      catch (Exception e)
      {
        connection.UpdateLastException(e);
        return -1;
      }
    }

    /// <summary>
    /// Opening also applies the metadata cache lifetime stored earlier through
    /// SetMetadataCacheLifeTime (see ConnectionWrapper.Open).
    /// </summary>
    public static int OpenConnection(IntPtr handle)
    {
      ConnectionApi connection = GetConnection(handle);
      if (connection == null) return -100;

      try
      {
        connection.connectionWrapper.Open();
        return 0;
      }
      catch (Exception e)
      {
        connection.UpdateLastException(e);
        return -1;
      }
    }

    public static int PingConnection(IntPtr handle)
    {
      ConnectionApi connection = GetConnection(handle);
      if (connection == null) return -100;

      try
      {
        connection.connectionWrapper.Ping();
        return 0;
      }
      catch (Exception e)
      {
        connection.UpdateLastException(e);
        return -1;
      }
    }

    public static int CloseConnection(IntPtr handle)
    {
      ConnectionApi connection = GetConnection(handle);
      if (connection == null) return -100;

      try
      {
        connection.connectionWrapper.Close();
        return 0;
      }
      catch (Exception e)
      {
        connection.UpdateLastException(e);
        return -1;
      }
    }

    public static int ChangeConnectionDatabase(IntPtr handle, IntPtr pDatabaseName, int databaseLen)
    {
      ConnectionApi connection = GetConnection(handle);
      if (connection == null) return -100;

      try
      {
        string databaseName = Marshal.PtrToStringUni(pDatabaseName, databaseLen);
        connection.connectionWrapper.ChangeDatabase(databaseName);
        return 0;
      }
      catch (Exception e)
      {
        connection.UpdateLastException(e);
        return -1;
      }
    }

    public static int BeginTransaction(IntPtr handle, ref IntPtr transactionHandle)
    {
      ConnectionApi connection = GetConnection(handle);
      if (connection == null) return -100;

      try
      {
        // A transaction comes back as a new TransactionApi behind a normal, unpinned GCHandle,
        // which keeps the object reachable until ReleaseTransaction frees it. A null result gives
        // a zero handle together with code 0, so callers must check the handle as well as the
        // code.
        TransactionWrapper result = connection.connectionWrapper.BeginTransaction();
        if (result != null)
        {
          TransactionApi resultInstance = new TransactionApi(result);
          GCHandle h = GCHandle.Alloc(resultInstance);
          transactionHandle = GCHandle.ToIntPtr(h);
        }
        else
          transactionHandle = IntPtr.Zero;
        return 0;
      }
      catch (Exception e)
      {
        connection.UpdateLastException(e);
        return -1;
      }
    }

    public static int BeginTransaction2(IntPtr handle, IsolationLevel il, ref IntPtr transactionHandle)
    {
      ConnectionApi connection = GetConnection(handle);
      if (connection == null) return -100;

      try
      {
        // Works like BeginTransaction, passing the isolation level through unchanged.
        TransactionWrapper result = connection.connectionWrapper.BeginTransaction(il);
        if (result != null)
        {
          TransactionApi resultInstance = new TransactionApi(result);
          GCHandle h = GCHandle.Alloc(resultInstance);
          transactionHandle = GCHandle.ToIntPtr(h);
        }
        else
          transactionHandle = IntPtr.Zero;
        return 0;
      }
      catch (Exception e)
      {
        connection.UpdateLastException(e);
        return -1;
      }
    }

    public static int CreateConnectionCommand(IntPtr handle, ref IntPtr commandHandle)
    {
      ConnectionApi connection = GetConnection(handle);
      if (connection == null) return -100;

      try
      {
        // Each call creates a new CommandWrapper and a new CommandApi, held by a GCHandle that
        // keeps it reachable until that handle is freed.
        CommandWrapper result = connection.connectionWrapper.CreateCommand();
        if (result != null)
        {
          CommandApi resultInstance = new CommandApi(result);
          GCHandle h = GCHandle.Alloc(resultInstance);
          commandHandle = GCHandle.ToIntPtr(h);
        }
        else
          commandHandle = IntPtr.Zero;
        return 0;
      }
      catch (Exception e)
      {
        connection.UpdateLastException(e);
        return -1;
      }
    }

    public static int GetConnectionSchema(IntPtr handle, ref IntPtr dataTableHandle)
    {
      ConnectionApi connection = GetConnection(handle);
      if (connection == null) return -100;

      try
      {
        // Returns the provider's list of schema collections as a DataTableApi handle, or a zero
        // handle if the provider gives no table.
        DataTableWrapper result = connection.connectionWrapper.GetSchema();
        if (result != null)
        {
          DataTableApi resultInstance = new DataTableApi(result);
          GCHandle h = GCHandle.Alloc(resultInstance);
          dataTableHandle = GCHandle.ToIntPtr(h);
        }
        else
          dataTableHandle = IntPtr.Zero;
        return 0;
      }
      catch (Exception e)
      {
        connection.UpdateLastException(e);
        return -1;
      }
    }

    public static int GetConnectionSchema2(IntPtr handle, IntPtr pCollectionName, int collectionNameLen, ref IntPtr dataTableHandle)
    {
      ConnectionApi connection = GetConnection(handle);
      if (connection == null) return -100;

      try
      {
        string collectionName = Marshal.PtrToStringUni(pCollectionName, collectionNameLen);
        DataTableWrapper result = connection.connectionWrapper.GetSchema(collectionName);
        if (result != null)
        {
          DataTableApi resultInstance = new DataTableApi(result);
          GCHandle h = GCHandle.Alloc(resultInstance);
          dataTableHandle = GCHandle.ToIntPtr(h);
        }
        else
          dataTableHandle = IntPtr.Zero;
        return 0;
      }
      catch (Exception e)
      {
        connection.UpdateLastException(e);
        return -1;
      }
    }

    public static int GetConnectionSchema3(IntPtr handle, IntPtr pCollectionName, int collectionNameLen, IntPtr pRestrictionsBuffer, ref IntPtr dataTableHandle)
    {
      ConnectionApi connection = GetConnection(handle);
      if (connection == null) return -100;

      try
      {
        string collectionName = Marshal.PtrToStringUni(pCollectionName, collectionNameLen);
        // GetRestrictionValues turns the restrictions buffer into a string array.
        // ConnectionWrapper.GetSchema then replaces any empty entries in that array with null.
        string[] restrictionValues = GetRestrictionValues(pRestrictionsBuffer);
        DataTableWrapper result = connection.connectionWrapper.GetSchema(collectionName, restrictionValues);
        if (result != null)
        {
          DataTableApi resultInstance = new DataTableApi(result);
          GCHandle h = GCHandle.Alloc(resultInstance);
          dataTableHandle = GCHandle.ToIntPtr(h);
        }
        else
          dataTableHandle = IntPtr.Zero;
        return 0;
      }
      catch (Exception e)
      {
        connection.UpdateLastException(e);
        return -1;
      }
    }

    /// <summary>
    /// The handle is checked only so that errors have an instance to be recorded on. The answer
    /// comes from the static ConnectionWrapper.GetIsSchemaPattern and does not depend on the
    /// connection.
    /// </summary>
    public static int IsSchemaPattern(IntPtr handle, IntPtr pPattern, int patternLen, ref bool value)
    {
      ConnectionApi connection = GetConnection(handle);
      if (connection == null) return -100;

      try
      {
        string pattern = Marshal.PtrToStringUni(pPattern, patternLen);
        value = ConnectionWrapper.GetIsSchemaPattern(pattern);
        return 0;
      }
      catch (Exception e)
      {
        connection.UpdateLastException(e);
        return -1;
      }
    }

    public static int SetLogFileName(IntPtr handle, IntPtr pFileName, int fileNameLen)
    {
      ConnectionApi connection = GetConnection(handle);
      if (connection == null) return -100;

      try
      {
        string fileName = Marshal.PtrToStringUni(pFileName, fileNameLen);
        // Trace.LogFileName is a static setting, so changing it through one connection handle
        // changes logging for every connection.
        connection.connectionWrapper.SetLogFileName(fileName);
        return 0;
      }
      catch (Exception e)
      {
        connection.UpdateLastException(e);
        return -1;
      }
    }

    public static int SetMetadataCacheLifeTime(IntPtr handle, int lifeTime)
    {
      ConnectionApi connection = GetConnection(handle);
      if (connection == null) return -100;

      try
      {
        // The value is only stored here and takes effect the next time this connection is opened.
        connection.connectionWrapper.SetMetadataCacheLifeTime(lifeTime);
        return 0;
      }
      catch (Exception e)
      {
        connection.UpdateLastException(e);
        return -1;
      }
    }
    #endregion //Methods
  }
}
