/*
 * Wraps a DbConnection, forwarding its properties and returning new wrapper objects for
 * transactions, commands and schema tables. Open adds a metadata cache step: after opening, it
 * either attaches a store for the connection string, sized by the lifetime set through
 * SetMetadataCacheLifeTime, or resets the store to null. When tracing is on, BeginTransaction and
 * the filtered GetSchema overloads log their calls under Trace.SyncObj, and the GetSchema
 * overloads also time them; failures are rethrown unchanged. GetIsSchemaPattern detects wildcard
 * patterns, and GetRestrictions formats restriction arrays for the log.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Runtime.InteropServices;

namespace Devart.AdoNetWrapper
{
  [ClassInterface(ClassInterfaceType.None)]
  internal class ConnectionWrapper : IConnectionWrapper, IWrappedObjectProvider
  {
    protected DbConnection connection;

    internal ConnectionWrapper(DbConnection connection)
    {
      this.connection = connection;
    }

    #region Implementation of IWrappedObjectProvider

    public object GetWrappedObject() { return connection; }

    #endregion

    #region Implementation of IConnectionWrapper

    public string GetConnectionString() { return connection.ConnectionString; }

    public void SetConnectionString(string value) { connection.ConnectionString = value; }

    public int GetConnectionTimeout() { return connection.ConnectionTimeout; }

    public string GetDatabase() { return connection.Database; }

    public ConnectionState GetState() { return connection.State; }

    /// <summary>
    /// Lifetime in seconds, where zero means no cache. Only Open reads it, so a change affects the
    /// next Open, not a connection that is already open.
    /// </summary>
    private int metadataCacheLifeTime = 0; // in seconds

    public virtual void Open()
    {
      connection.Open();
      // The store is set only after connection.Open succeeds; if Open throws, the store is not
      // touched.
      if (metadataCacheLifeTime > 0)
      {

        string connectionString = connection.ConnectionString;
        if (connectionString != null && connectionString != "")
        {
          // The four-argument TimeSpan takes days, hours, minutes and seconds, so a lifetime of 90
          // gives 1 minute 30 seconds.
          TimeSpan lifeTime = new TimeSpan(0, 0, 0, metadataCacheLifeTime);
          (connection as Devart.Data.SqlShimConnection).SetMetadataStore(MetaStoreList.GetStore(connectionString, lifeTime));
          Trace.WriteLog("Metadata cache is enabled");

        }
        else
        { // connectionString
          // If caching is on but the connection string is null or empty, the store is reset to
          // null. This happens only when the provider reports that metadata stores are supported,
          // and the caching-off branch below does the same.
          if ((connection as Devart.Data.SqlShimConnection).IsMetadataStoreSupported)
            (connection as Devart.Data.SqlShimConnection).SetMetadataStore(null);
        }
      }
      else
      { // metadataCacheLifeTime
        if ((connection as Devart.Data.SqlShimConnection).IsMetadataStoreSupported)
          (connection as Devart.Data.SqlShimConnection).SetMetadataStore(null);
      }
    }

    public virtual void Ping()
    {
      (connection as Devart.Data.SqlShimConnection).Ping();
    }

    public void Close()
    {
      // The entry is logged before Close, so it appears even if Close throws.
      Trace.WriteLog("Connection before close");
      connection.Close();
    }

    public void ChangeDatabase(string databaseName)
    {
      connection.ChangeDatabase(databaseName);
    }

    public TransactionWrapper BeginTransaction()
    {
      DbTransaction transaction;

      // The untraced path has no lock and no try, so provider exceptions pass straight through.
      if (Trace.Disabled)
        transaction = connection.BeginTransaction();
      else lock (Trace.SyncObj)
        {
          Trace.WriteLog("BeginTransaction()");
          try
          {
            transaction = connection.BeginTransaction();
          }
          catch (Exception e)
          {
            Trace.WriteLog("  Error: " + e.Message);
            // A plain throw keeps the original exception and its stack. CommandWrapper, by
            // contrast, raises a new Exception carrying only the message.
            throw;
          }
        }

      if (transaction != null)
        return new TransactionWrapper(transaction);
      else
        return null;
    }
    public ITransactionWrapper BeginITransaction() { return BeginTransaction(); }

    public TransactionWrapper BeginTransaction(IsolationLevel il)
    {
      DbTransaction transaction;

      if (Trace.Disabled)
        transaction = connection.BeginTransaction(il);
      else lock (Trace.SyncObj)
        {
          Trace.WriteLog("BeginTransaction(" + il.ToString() + ")");
          try
          {
            transaction = connection.BeginTransaction(il);
          }
          catch (Exception e)
          {
            Trace.WriteLog("  Error: " + e.Message);
            throw;
          }
        }

      if (transaction != null)
        return new TransactionWrapper(transaction);
      else
        return null;
    }
    public ITransactionWrapper BeginITransaction(IsolationLevel il) { return BeginTransaction(il); }

    public CommandWrapper CreateCommand()
    {
      // This log call is made on every call, before the command is created and without checking
      // Trace.Disabled.
      Trace.WriteLog("CreateCommand, connection: " + connection.State.ToString());

      DbCommand command = connection.CreateCommand();

      if (command != null)
        return new CommandWrapper(command);
      else
        return null;
    }
    public ICommandWrapper CreateICommand() { return CreateCommand(); }

    /// <summary>
    /// Unlike the other two overloads, this one is neither traced nor locked.
    /// </summary>
    public DataTableWrapper GetSchema()
    {
      DataTable dataTable = connection.GetSchema();
      if (dataTable != null)
        return new DataTableWrapper(dataTable);
      else
        return null;
    }

    public IDataTableWrapper GetISchema() { return GetSchema(); }

    public DataTableWrapper GetSchema(string collectionName)
    {
      DataTable dataTable;

      if (Trace.Disabled)
        dataTable = connection.GetSchema(collectionName);
      else lock (Trace.SyncObj)
        {
          Trace.WriteLog("GetSchema(\"" + collectionName + "\")");
          try
          {
            DateTime startTime = System.DateTime.Now;
            dataTable = connection.GetSchema(collectionName);
            string duration = Trace.GetDuration(DateTime.Now - startTime);
            Trace.WriteLog("  Time: " + duration + " sec");
          }
          catch (Exception e)
          {
            Trace.WriteLog("  Error: " + e.Message);
            throw;
          }
        }

      if (dataTable != null)
        return new DataTableWrapper(dataTable);
      else
        return null;
    }
    public IDataTableWrapper GetISchema(string collectionName) { return GetSchema(collectionName); }

    public DataTableWrapper GetSchema(string collectionName, string[] restrictionValues)
    {
      DataTable dataTable;
      // Empty strings are replaced by null in place, which changes the caller's array: {"", "dbo"}
      // becomes {null, "dbo"}, so an empty entry means no restriction. restrictionValues must not
      // be null.
      for (int i = 0; i < restrictionValues.Length; i++)
        if (restrictionValues[i] == "") restrictionValues[i] = null;
      if (Trace.Disabled)
        dataTable = connection.GetSchema(collectionName, restrictionValues);
      else lock (Trace.SyncObj)
        {
          Trace.WriteLog("GetSchema(\"" + collectionName + "\", " + GetRestrictions(restrictionValues) + ")");
          try
          {
            DateTime startTime = System.DateTime.Now;
            dataTable = connection.GetSchema(collectionName, restrictionValues);
            string duration = Trace.GetDuration(DateTime.Now - startTime);
            Trace.WriteLog("  Time: " + duration + " sec");
          }
          catch (Exception e)
          {
            Trace.WriteLog("  Error: " + e.Message);
            throw;
          }
        }

      if (dataTable != null)
        return new DataTableWrapper(dataTable);
      else
        return null;
    }
    public IDataTableWrapper GetISchema(string collectionName, string[] restrictionValues) { return GetSchema(collectionName, restrictionValues); }

    /// <summary>
    /// Returns true when the text contains a % or _ that is not directly preceded by a backslash.
    /// "a_b" gives true, "a\_b" gives false, and "\_%" gives true because its % follows an _, not a
    /// backslash. Null or empty gives false.
    /// </summary>
    public static bool GetIsSchemaPattern(string pattern)
    {
      if (string.IsNullOrEmpty(pattern)) return false;
      for (int i = 0; i < pattern.Length; i++)
        if (pattern[i] == '%' || pattern[i] == '_')
        {
          if (i == 0 || (pattern[i - 1] != '\\'))
            return true;
        }
      return false;
    }

    public bool IsSchemaPattern(string pattern) { return GetIsSchemaPattern(pattern); }

    public void SetLogFileName(string fileName)
    {
      // The name changes under the trace lock, so it cannot switch in the middle of a traced
      // call's log lines.
      lock (Trace.SyncObj)
      {
        Trace.LogFileName = fileName;
      }
    }

    /// <summary>
    /// Zero and negative values both turn caching off.
    /// </summary>
    public void SetMetadataCacheLifeTime(int lifeTime)
    {
      if (lifeTime > 0)
        metadataCacheLifeTime = lifeTime;
      else
        metadataCacheLifeTime = 0;
    }

    /// <summary>
    /// Formats the restrictions as C# array text for the log, so {null, "dbo"} becomes new string[]
    /// {null, "dbo"}. Values are put between quotes without escaping.
    /// </summary>
    public string GetRestrictions(string[] restrictionValues)
    {
      string result = "new string[] {";
      for (int i = 0; i < restrictionValues.Length; i++)
      {
        if (i > 0)
          result += ", ";
        if (restrictionValues[i] != null)
          result = result + '"' + restrictionValues[i] + '"';
        else
          result = result + "null";
      }

      return result + "}";
    }
    #endregion
  }
}
