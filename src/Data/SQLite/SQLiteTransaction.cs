using System;
using System.Data;
using System.Data.Common;
using Microsoft.Data.Sqlite;

namespace Devart.Data.SQLite
{
  /// <summary>
  /// A transaction of the session. After Commit or Rollback it stays the session's last
  /// transaction until it is disposed; the commands refuse to run until then.
  /// </summary>
  internal class SQLiteTransaction : DbTransaction
  {
    private SQLiteConnection connection;
    private SQLiteInternalConnection internalConnection;
    private readonly IsolationLevel isolationLevel;

    internal SQLiteTransaction(SQLiteConnection connection, IsolationLevel isolationLevel)
    {
      SQLiteInternalConnection intCon = connection.GetInternalConnection();
      // A connection holds at most one open transaction; the current one must be committed, rolled
      // back or disposed first.
      if (intCon.Transaction != null)
        throw new InvalidOperationException("The connection already has a transaction in progress.");
      try
      {
        // The engine transaction is begun before anything is recorded, so a failure leaves the
        // connection with no transaction.
        intCon.Session.Transaction = intCon.Session.Connection.BeginTransaction(isolationLevel);
      }
      catch (SqliteException e)
      {
        throw new SQLiteException(e);
      }
      this.connection = connection;
      this.internalConnection = intCon;
      this.isolationLevel = isolationLevel;
      intCon.Transaction = this;
    }

    public new SQLiteConnection Connection
    {
      get { return connection; }
    }

    protected override DbConnection DbConnection
    {
      get { return connection; }
    }

    public override IsolationLevel IsolationLevel
    {
      get { return isolationLevel; }
    }

    public override void Commit()
    {
      Finish(true);
    }

    public override void Rollback()
    {
      Finish(false);
    }

    private void Finish(bool commit)
    {
      // A second Commit or Rollback, or one after Dispose, fails here.
      if (internalConnection == null || internalConnection.Transaction != this)
        throw new InvalidOperationException("The transaction has already been committed or rolled back.");
      SqliteTransaction transaction = internalConnection.Session.Transaction;
      // Both links are cleared before the engine call, so the transaction counts as finished, and
      // the engine transaction is disposed, even if Commit or Rollback throws.
      internalConnection.Session.Transaction = null;
      internalConnection.Transaction = null;
      // Commands keep refusing to run until this transaction is disposed.
      internalConnection.LastTransaction = this;
      try
      {
        if (commit)
          transaction.Commit();
        else
          transaction.Rollback();
      }
      catch (SqliteException e)
      {
        throw new SQLiteException(e);
      }
      finally
      {
        transaction.Dispose();
      }
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && internalConnection != null)
      {
        // Disposing an unfinished transaction rolls it back; this is skipped when the session is
        // already gone.
        if (internalConnection.Transaction == this && internalConnection.Session != null)
          Rollback();
        // This clears the block that Finish set, so commands may run again.
        if (internalConnection.LastTransaction == this)
          internalConnection.LastTransaction = null;
        internalConnection = null;
      }
      base.Dispose(disposing);
    }
  }
}
