using System;
using System.Data;
using Microsoft.Data.Sqlite;

namespace Devart.Data.SQLite
{
  /// <summary>
  /// The session behind an open SQLiteConnection: the engine connection and the transaction state.
  /// </summary>
  internal class SQLiteInternalConnection
  {
    private readonly SQLiteConnectionOptions options;

    public SQLiteInternalConnection(SQLiteConnectionOptions options)
    {
      this.options = options;
    }

    public SQLiteSession Session { get; private set; }

    /// <summary>
    /// The transaction in progress, or null.
    /// </summary>
    public SQLiteTransaction Transaction { get; internal set; }

    /// <summary>
    /// A transaction that was committed or rolled back but not yet disposed.
    /// </summary>
    public SQLiteTransaction LastTransaction { get; internal set; }

    public string ServerVersion
    {
      get { return Session.Connection.ServerVersion; }
    }

    public void Open()
    {
      var builder = new SqliteConnectionStringBuilder();
      builder.DataSource = options.DataSource;
      var connection = new SqliteConnection(builder.ToString());
      try
      {
        connection.Open();
      }
      catch (SqliteException e)
      {
        connection.Dispose();
        throw new SQLiteException(e);
      }
      Session = new SQLiteSession(connection);
    }

    public void Close()
    {
      if (Session == null)
        return;
      Transaction = null;
      LastTransaction = null;
      Session.Close();
      Session = null;
    }

    /// <summary>
    /// An error that left the engine connection closed ends the session as well.
    /// </summary>
    public void CheckFatalError(Exception error)
    {
      if (Session != null && Session.Connection.State != ConnectionState.Open)
        Close();
    }
  }

  /// <summary>
  /// One Microsoft.Data.Sqlite connection and its current transaction.
  /// </summary>
  internal class SQLiteSession
  {
    public SQLiteSession(SqliteConnection connection)
    {
      Connection = connection;
    }

    public SqliteConnection Connection { get; private set; }

    public SqliteTransaction Transaction { get; internal set; }

    /// <summary>
    /// The rowid of the last row inserted through this session.
    /// </summary>
    public long InsertId
    {
      get { return SQLitePCL.raw.sqlite3_last_insert_rowid(Connection.Handle); }
    }

    /// <summary>
    /// Interrupts the statement that is running.
    /// </summary>
    public void Cancel()
    {
      SQLitePCL.raw.sqlite3_interrupt(Connection.Handle);
    }

    public void Close()
    {
      if (Transaction != null)
      {
        Transaction.Dispose();
        Transaction = null;
      }
      Connection.Dispose();
    }
  }
}
