/*
 * Exposes a DbCommand through wrapper objects. Property reads and writes go straight to the
 * command, and its connection, transaction, parameters and results come back as new wrapper
 * instances, or as null where the underlying value is null. The connection and transaction setters
 * work the other way, unwrapping a wrapper through IWrappedObjectProvider. The execute methods and
 * Prepare share one shape. With tracing off they call the command directly. Otherwise they hold
 * Trace.SyncObj for the whole call, log the SQL, time the call with DateTime.Now, and log either
 * the duration or the error message.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Runtime.InteropServices;

namespace Devart.AdoNetWrapper
{
  [ClassInterface(ClassInterfaceType.None)]
  internal class CommandWrapper : ICommandWrapper, IWrappedObjectProvider
  {
    #region Fields

    /// <summary>
    /// The command that every member forwards to; it is set once by the constructor and returned
    /// as-is by GetWrappedObject.
    /// </summary>
    protected DbCommand command;

    #endregion

    #region Constructors

    internal CommandWrapper(DbCommand command)
    {
      this.command = command;
      Init();
    }

    #endregion

    #region Subroutines

    private void Init() { }

    #endregion

    #region Implementation of IWrappedObjectProvider

    public object GetWrappedObject() { return command; }

    #endregion

    #region Implementation of ICommandWrapper

    public string GetCommandText() { return command.CommandText; }

    public void SetCommandText(string value) { command.CommandText = value; }

    public int GetCommandTimeout() { return command.CommandTimeout; }

    public void SetCommandTimeout(int value) { command.CommandTimeout = value; }

    public CommandType GetCommandType()
    {
      return command.CommandType;
    }

    public void SetCommandType(CommandType value)
    {
      command.CommandType = value;
    }

    /// <summary>
    /// Builds a fresh ConnectionWrapper on every call, so two calls give different wrapper objects
    /// over the same DbConnection. Each of them starts with a metadata cache lifetime of zero.
    /// </summary>
    public ConnectionWrapper GetConnection()
    {
      DbConnection connection = command.Connection;
      if (connection != null)
        return new ConnectionWrapper(connection);
      else
        return null;
    }
    public IConnectionWrapper GetIConnection() { return GetConnection(); }

    /// <summary>
    /// Unwraps the wrapper to its DbConnection. If the wrapped object is not a DbConnection, the as
    /// cast gives null and the command is left with no connection. Passing null detaches the
    /// connection.
    /// </summary>
    public void SetConnection(ConnectionWrapper value)
    {
      if (value != null)
      {
        DbConnection connection = value.GetWrappedObject() as DbConnection;
        command.Connection = connection;
      }
      else
        command.Connection = null;
    }

    /// <summary>
    /// Works like SetConnection but takes the interface, reaching the wrapped object through
    /// IWrappedObjectProvider.
    /// </summary>
    public void SetIConnection(IConnectionWrapper value)
    {
      if (value != null)
      {
        DbConnection connection = (value as IWrappedObjectProvider).GetWrappedObject() as DbConnection;
        command.Connection = connection;
      }
      else
        command.Connection = null;
    }

    /// <summary>
    /// As with GetConnection, each call creates a new TransactionWrapper around whatever
    /// transaction the command holds at that moment.
    /// </summary>
    public TransactionWrapper GetTransaction()
    {
      DbTransaction transaction = command.Transaction;
      if (transaction != null)
        return new TransactionWrapper(transaction);
      else
        return null;
    }
    public ITransactionWrapper GetITransaction() { return GetTransaction(); }

    public void SetTransaction(TransactionWrapper value)
    {
      if (value != null)
      {
        DbTransaction transaction = value.GetWrappedObject() as DbTransaction;
        command.Transaction = transaction;
      }
      else
        command.Transaction = null;
    }

    public void SetITransaction(ITransactionWrapper value)
    {
      if (value != null)
      {
        DbTransaction transaction = (value as IWrappedObjectProvider).GetWrappedObject() as DbTransaction;
        command.Transaction = transaction;
      }
      else
        command.Transaction = null;
    }

    /// <summary>
    /// Each call creates a new ParameterCollectionWrapper around the command's Parameters
    /// collection.
    /// </summary>
    public ParameterCollectionWrapper GetParameters()
    {
      DbParameterCollection parameters = command.Parameters;
      if (parameters != null)
        return new ParameterCollectionWrapper(parameters);
      else
        return null;
    }

    public IParameterCollectionWrapper GetIParameters() { return GetParameters(); }

    public int ExecuteNonQuery()
    {
      int result;

      // On the untraced path no lock is taken, so commands on different threads run in parallel.
      // The catch passes on only the message, as a plain Exception, so callers see that type
      // rather than the provider's exception type.
      if (Trace.Disabled)
        try
        {
          result = command.ExecuteNonQuery();
        }
        catch (Exception e)
        {
          throw new Exception(e.Message);
        }
      else
      {
        // The lock covers the database call itself, not only the log writes. While tracing is on,
        // every call that takes Trace.SyncObj therefore runs one at a time, and the log lines of
        // each call stay grouped together.
        lock (Trace.SyncObj)
        {
          Trace.WriteLog("ExecuteNonQuery()",
               "  SQL: " + command.CommandText);
          try
          {
            // Timing uses wall-clock time. For example, an elapsed span of 1.25 seconds is passed
            // to Trace.GetDuration, and the text it returns is logged followed by " sec".
            DateTime startTime = System.DateTime.Now;
            result = command.ExecuteNonQuery();
            string duration = Trace.GetDuration(DateTime.Now - startTime);
            Trace.WriteLog("  Time: " + duration + " sec");
          }
          catch (Exception e)
          {
            // The error is logged while the lock is still held, so it appears directly under this
            // call's SQL line.
            Trace.WriteLog("  Error: " + e.Message);
            throw new Exception(e.Message);
          }
        }
      }

      return result;
    }

    public ValueWrapper ExecuteScalar()
    {
      object value;

      if (Trace.Disabled)
        try
        {
          value = command.ExecuteScalar();
        }
        catch (Exception e)
        {
          throw new Exception(e.Message);
        }
      else
      {
        lock (Trace.SyncObj)
        {
          Trace.WriteLog("ExecuteScalar()",
            "  SQL: " + command.CommandText);
          try
          {
            DateTime startTime = System.DateTime.Now;
            value = command.ExecuteScalar();
            string duration = Trace.GetDuration(DateTime.Now - startTime);
            Trace.WriteLog("  Time: " + duration + " sec");
          }
          catch (Exception e)
          {
            Trace.WriteLog("  Error: " + e.Message);
            throw new Exception(e.Message);
          }
        }
      }
      
      // A ValueWrapper is returned even when the scalar result is null. The reader and parameter
      // methods behave differently and return null for a null result.
      return new ValueWrapper(value);
    }

    public IValueWrapper ExecuteIScalar() { return ExecuteScalar(); }

    public DataReaderWrapper ExecuteReader()
    {
      DbDataReader dataReader;

      if (Trace.Disabled)
        try
        {
          dataReader = command.ExecuteReader();
        }
        catch (Exception e)
        {
          throw new Exception(e.Message);
        }
      else
      {
        lock (Trace.SyncObj)
        {
          Trace.WriteLog("ExecuteReader()",
               "  SQL: " + command.CommandText);
          try
          {
            DateTime startTime = System.DateTime.Now;
            dataReader = command.ExecuteReader();
            string duration = Trace.GetDuration(DateTime.Now - startTime);
            Trace.WriteLog("  Time: " + duration + " sec");
          }
          catch (Exception e)
          {
            Trace.WriteLog("  Error: " + e.Message);
            throw new Exception(e.Message);
          }
        }
      }

      // A wrapper is made only for a non-null reader. The reader stays open until the caller
      // closes it.
      if (dataReader != null)
        return new DataReaderWrapper(dataReader);
      else
        return null;
    }

    public IDataReaderWrapper ExecuteIReader() { return ExecuteReader(); }
    /// <summary>
    /// Follows the same traced and untraced flow as ExecuteReader(), passing the behavior flags to
    /// the provider and naming them in the trace header, for example
    /// "ExecuteReader(SequentialAccess)".
    /// </summary>
    public DataReaderWrapper ExecuteReader(CommandBehavior behavior)
    {
      // This line is written before the Trace.Disabled check; a command with no connection logs
      // an empty state.
      Trace.WriteLog("ExecuteReader(" + behavior.ToString() + "), connection: " + command.Connection?.State.ToString());

      DbDataReader dataReader;


      if (Trace.Disabled)
        try
        {
          dataReader = command.ExecuteReader(behavior);
        }
        catch (Exception e)
        {
          throw new Exception(e.Message);
        }
      else
      {
        lock (Trace.SyncObj)
        {
          Trace.WriteLog("ExecuteReader(" + behavior.ToString() + ")",
               "  SQL: " + command.CommandText);
          try
          {
            DateTime startTime = System.DateTime.Now;
            dataReader = command.ExecuteReader(behavior);
            string duration = Trace.GetDuration(DateTime.Now - startTime);
            Trace.WriteLog("  Time: " + duration + " sec");
          }
          catch (Exception e)
          {
            Trace.WriteLog("  Error: " + e.Message);
            throw new Exception(e.Message);
          }
        }
      }

      if (dataReader != null)
        return new DataReaderWrapper(dataReader);
      else
        return null;
    }

    public IDataReaderWrapper ExecuteIReader(CommandBehavior behavior) { return ExecuteReader(behavior); }

    /// <summary>
    /// Uses the same locking, timing and error handling as the execute methods, but returns
    /// nothing.
    /// </summary>
    public void Prepare()
    {
      if (Trace.Disabled)
        try
        {
          command.Prepare();
        }
        catch (Exception e)
        {
          throw new Exception(e.Message);
        }
      else
      {
        lock (Trace.SyncObj)
        {
          Trace.WriteLog("Prepare()",
            "  SQL: " + command.CommandText);
          try
          {
            DateTime startTime = System.DateTime.Now;
            command.Prepare();
            string duration = Trace.GetDuration(DateTime.Now - startTime);
            Trace.WriteLog("  Time: " + duration + " sec");
          }
          catch (Exception e)
          {
            Trace.WriteLog("  Error: " + e.Message);
            throw new Exception(e.Message);
          }
        }
      }
    }
    
    /// <summary>
    /// Cancel has no tracing and takes no lock, so another thread can call it while a traced
    /// execute holds Trace.SyncObj.
    /// </summary>
    public void Cancel()
    {
      try
      {
        command.Cancel();
      }
      catch (Exception e)
      {
        throw new Exception(e.Message);
      }
    }

    /// <summary>
    /// DbCommand.CreateParameter only creates the parameter. It does not join the command's
    /// Parameters until the caller adds it there.
    /// </summary>
    public ParameterWrapper CreateParameter()
    {
      DbParameter parameter = command.CreateParameter();
      if (parameter != null)
        return new ParameterWrapper(parameter);
      else
        return null;
    }

    public IParameterWrapper CreateIParameter() { return CreateParameter(); }

    #endregion
  }
}
