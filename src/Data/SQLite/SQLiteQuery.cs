using System;
using System.Collections;
using System.Data;
using Microsoft.Data.Sqlite;

namespace Devart.Data.SQLite
{
  /// <summary>
  /// The statement text of a command on a session, as a Microsoft.Data.Sqlite command. The command
  /// that prepared it holds it until Dispose; each reader over it holds a reference (AddRef, then
  /// Release when it closes). An implicitly prepared query belongs to its reader alone.
  /// </summary>
  internal class SQLiteQuery : IDisposable
  {
    private readonly SqliteCommand command;
    private int refCount;
    private bool disposed;

    public SQLiteQuery(SQLiteSession session, string sql)
    {
      Session = session;
      Sql = sql;
      command = session.Connection.CreateCommand();
      command.CommandText = sql;
    }

    public SQLiteSession Session { get; private set; }

    public string Sql { get; private set; }

    /// <summary>
    /// The whole text runs as one statement list, so the query is its own current statement.
    /// </summary>
    public SQLiteQuery CurrentStatement
    {
      get { return this; }
    }

    /// <summary>
    /// Seconds before a running statement is abandoned.
    /// </summary>
    public int TimeOut
    {
      get { return command.CommandTimeout; }
      set { command.CommandTimeout = value; }
    }

    public bool ParameterCheck { get; set; }

    /// <summary>
    /// Set when the query was made for one execution: it is bound as it runs and released with its
    /// reader.
    /// </summary>
    public bool ImplicitPrepare { get; set; }

    /// <summary>
    /// The SQLiteParameters to bind, by name.
    /// </summary>
    public ArrayList Parameters { get; set; }

    public void PrepareStatements()
    {
      try
      {
        command.Transaction = Session.Transaction;
        command.Prepare();
      }
      catch (SqliteException e)
      {
        throw new SQLiteException(e);
      }
    }

    /// <summary>
    /// Drops the values bound for the previous execution.
    /// </summary>
    public void Reset()
    {
      command.Parameters.Clear();
    }

    public void BindParametersPrepared()
    {
      if (Parameters == null)
        return;
      foreach (SQLiteParameter parameter in Parameters)
        command.Parameters.AddWithValue(parameter.ParameterName, parameter.SQLiteValue ?? DBNull.Value);
    }

    /// <summary>
    /// Runs the statements and returns the engine's reader, positioned before the first row.
    /// </summary>
    public SqliteDataReader Execute(CommandBehavior behavior)
    {
      if (ImplicitPrepare)
      {
        Reset();
        BindParametersPrepared();
      }
      command.Transaction = Session.Transaction;
      try
      {
        // The engine takes only these behaviours; the rest are for the caller's reader.
        return command.ExecuteReader(behavior & (CommandBehavior.SequentialAccess | CommandBehavior.SingleResult | CommandBehavior.SingleRow));
      }
      catch (SqliteException e)
      {
        throw new SQLiteException(e);
      }
    }

    public void AddRef()
    {
      refCount++;
    }

    public void Release()
    {
      refCount--;
      if (refCount <= 0 && (ImplicitPrepare || disposed))
        command.Dispose();
    }

    public void Dispose()
    {
      disposed = true;
      if (refCount <= 0)
        command.Dispose();
    }
  }
}
