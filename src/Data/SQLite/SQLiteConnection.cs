using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

using Devart.Common;

namespace Devart.Data.SQLite
{
  /// <summary>
  /// Connection to the embedded engine. Open makes one session (SQLiteInternalConnection) over a
  /// Microsoft.Data.Sqlite connection; Close ends it, so an in-memory database lives from Open to
  /// Close.
  /// </summary>
  internal class SQLiteConnection : DbConnection
  {
    private SQLiteConnectionOptions options;
    private SQLiteInternalConnection internalConnection;
    private readonly List<SQLiteCommand> commands = new List<SQLiteCommand>();
    private readonly List<DbDataReader> readers = new List<DbDataReader>();

    public SQLiteConnection()
    {
    }

    public SQLiteConnection(string connectionString)
    {
      ConnectionString = connectionString;
    }

    /// <summary>
    /// Raised when a command of this connection fails with an engine error.
    /// </summary>
    public event EventHandler<SQLiteException> Error;

    public override string ConnectionString
    {
      get { return options == null ? "" : options.ConnectionString; }
      set
      {
        // The open session was built from the current options, so they may only change while
        // closed.
        if (internalConnection != null)
          throw new InvalidOperationException("The connection string cannot be changed while the connection is open.");
        // A null or empty string clears the options, so ConnectionString reads back as "" and Open
        // throws until a new string is set.
        options = string.IsNullOrEmpty(value) ? null : new SQLiteConnectionOptions(value);
      }
    }

    internal SQLiteConnectionOptions ConnectionOptions
    {
      get { return options; }
    }

    internal SQLiteConnectionFactory ConnectionFactory
    {
      get { return SQLiteConnectionFactory.Instance; }
    }

    internal ILocalFailoverManager LocalFailoverManager
    {
      get { return null; }
    }

    public override string Database
    {
      get { return "main"; }
    }

    public override string DataSource
    {
      get { return options == null ? "" : options.DataSource; }
    }

    public override string ServerVersion
    {
      get { return GetInternalConnection().ServerVersion; }
    }

    public override ConnectionState State
    {
      get { return internalConnection == null ? ConnectionState.Closed : ConnectionState.Open; }
    }

    internal SQLiteTransaction Transaction
    {
      get { return internalConnection == null ? null : internalConnection.Transaction; }
    }

    public override void ChangeDatabase(string databaseName)
    {
      // Database is always "main", so there is nothing to change to.
      throw new NotSupportedException("The embedded engine has no databases to change to.");
    }

    public override void Open()
    {
      // Opening an open connection does nothing and raises no second StateChange.
      if (internalConnection != null)
        return;
      if (options == null)
        throw new InvalidOperationException(Res.GetString("ConnectionStringNotInitialized"));
      // If the factory throws, internalConnection stays null and State stays Closed.
      internalConnection = ConnectionFactory.CreateConnection(options);
      OnStateChange(new StateChangeEventArgs(ConnectionState.Closed, ConnectionState.Open));
    }

    /// <summary>
    /// Closes the open readers, drops the prepared statements, rolls back an open transaction and
    /// ends the session.
    /// </summary>
    public override void Close()
    {
      if (internalConnection == null)
        return;
      // Iterates a copy, because a reader's Close calls RemoveDataReader and changes the list
      // during the loop.
      foreach (DbDataReader reader in readers.ToArray())
        reader.Close();
      foreach (SQLiteCommand command in commands.ToArray())
        command.UnprepareInternal();
      // The field is cleared before the session closes, so State reads Closed from this point on.
      SQLiteInternalConnection connection = internalConnection;
      internalConnection = null;
      connection.Close();
      OnStateChange(new StateChangeEventArgs(ConnectionState.Open, ConnectionState.Closed));
    }

    public new SQLiteTransaction BeginTransaction()
    {
      // Unspecified leaves the isolation choice to SQLiteTransaction.
      return (SQLiteTransaction)BeginDbTransaction(IsolationLevel.Unspecified);
    }

    protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
    {
      return new SQLiteTransaction(this, isolationLevel);
    }

    public new SQLiteCommand CreateCommand()
    {
      return new SQLiteCommand("", this);
    }

    protected override DbCommand CreateDbCommand()
    {
      return CreateCommand();
    }

    internal SQLiteInternalConnection GetInternalConnection()
    {
      if (internalConnection == null)
        throw new InvalidOperationException(Res.GetString("ConnMustOpen"));
      return internalConnection;
    }

    internal void AddCommand(SQLiteCommand command)
    {
      commands.Add(command);
    }

    internal void RemoveCommand(SQLiteCommand command)
    {
      commands.Remove(command);
    }

    internal void AddDataReader(DbDataReader reader)
    {
      // A reader that is already closed is not tracked.
      if (!reader.IsClosed)
        readers.Add(reader);
    }

    internal void RemoveDataReader(DbDataReader reader)
    {
      readers.Remove(reader);
    }

    internal void OnConnectionErrorEvent(object sender, SQLiteException error)
    {
      Error?.Invoke(sender, error);
    }

    protected override void Dispose(bool disposing)
    {
      // Close runs only on explicit disposal; the finalizer path touches no managed objects.
      if (disposing)
        Close();
      base.Dispose(disposing);
    }
  }

  /// <summary>
  /// Makes the sessions of the connections; holds the monitor that traces them (none is attached).
  /// </summary>
  internal class SQLiteConnectionFactory
  {
    public static readonly SQLiteConnectionFactory Instance = new SQLiteConnectionFactory();

    public SQLiteMonitor MonitorInstance
    {
      get { return null; }
    }

    public SQLiteInternalConnection CreateConnection(SQLiteConnectionOptions options)
    {
      var connection = new SQLiteInternalConnection(options);
      connection.Open();
      return connection;
    }
  }
}
