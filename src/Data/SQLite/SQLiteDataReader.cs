using System;
using System.Collections;
using System.Data;
using System.Data.Common;
using Microsoft.Data.Sqlite;

namespace Devart.Data.SQLite
{
  /// <summary>
  /// Reads the rows of a command's query through the engine's reader. Closing it releases the
  /// query and, with CommandBehavior.CloseConnection, closes the connection.
  /// </summary>
  internal class SQLiteDataReader : DbDataReader
  {
    private readonly SQLiteCommand command;
    private readonly SQLiteQuery query;
    private readonly CommandBehavior behavior;
    private SqliteDataReader reader;
    private bool closed;
    /// <summary>
    /// This stays -1 until Close, which stores the engine reader's count here.
    /// </summary>
    private int recordsAffected = -1;

    internal SQLiteDataReader(SQLiteCommand command, SQLiteQuery query, CommandBehavior behavior)
    {
      this.command = command;
      this.query = query;
      this.behavior = behavior;
    }

    /// <summary>
    /// The query runs here, not in the constructor. Until this call, every member that goes through
    /// Reader throws.
    /// </summary>
    internal void Open()
    {
      reader = query.Execute(behavior);
    }

    private SqliteDataReader Reader
    {
      get
      {
        // Any access before Open or after Close ends here with InvalidOperationException.
        if (closed || reader == null)
          throw new InvalidOperationException("The data reader is closed.");
        return reader;
      }
    }

    public override int Depth
    {
      get { return 0; }
    }

    public override int FieldCount
    {
      get { return Reader.FieldCount; }
    }

    public override bool HasRows
    {
      get { return Reader.HasRows; }
    }

    public override bool IsClosed
    {
      get { return closed; }
    }

    public override int RecordsAffected
    {
      // This bypasses Reader, so the count stays readable after Close.
      get { return closed || reader == null ? recordsAffected : reader.RecordsAffected; }
    }

    public override object this[int ordinal]
    {
      get { return GetValue(ordinal); }
    }

    public override object this[string name]
    {
      get { return GetValue(GetOrdinal(name)); }
    }

    public override bool Read()
    {
      try
      {
        return Reader.Read();
      }
      catch (SqliteException e)
      {
        // Engine errors are rethrown as SQLiteException so callers see the engine result code. The
        // getters below are not wrapped.
        throw new SQLiteException(e);
      }
    }

    public override bool NextResult()
    {
      try
      {
        return Reader.NextResult();
      }
      catch (SqliteException e)
      {
        throw new SQLiteException(e);
      }
    }

    public override string GetName(int ordinal)
    {
      return Reader.GetName(ordinal);
    }

    public override int GetOrdinal(string name)
    {
      return Reader.GetOrdinal(name);
    }

    public override string GetDataTypeName(int ordinal)
    {
      return Reader.GetDataTypeName(ordinal);
    }

    public override Type GetFieldType(int ordinal)
    {
      return Reader.GetFieldType(ordinal);
    }

    public override DataTable GetSchemaTable()
    {
      return Reader.GetSchemaTable();
    }

    public override bool IsDBNull(int ordinal)
    {
      return Reader.IsDBNull(ordinal);
    }

    public override object GetValue(int ordinal)
    {
      return Reader.GetValue(ordinal);
    }

    public override int GetValues(object[] values)
    {
      return Reader.GetValues(values);
    }

    public override T GetFieldValue<T>(int ordinal)
    {
      return Reader.GetFieldValue<T>(ordinal);
    }

    public override bool GetBoolean(int ordinal)
    {
      return Reader.GetBoolean(ordinal);
    }

    public override byte GetByte(int ordinal)
    {
      return Reader.GetByte(ordinal);
    }

    public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length)
    {
      return Reader.GetBytes(ordinal, dataOffset, buffer, bufferOffset, length);
    }

    public override char GetChar(int ordinal)
    {
      return Reader.GetChar(ordinal);
    }

    public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length)
    {
      return Reader.GetChars(ordinal, dataOffset, buffer, bufferOffset, length);
    }

    public override DateTime GetDateTime(int ordinal)
    {
      return Reader.GetDateTime(ordinal);
    }

    public override decimal GetDecimal(int ordinal)
    {
      return Reader.GetDecimal(ordinal);
    }

    public override double GetDouble(int ordinal)
    {
      return Reader.GetDouble(ordinal);
    }

    public override float GetFloat(int ordinal)
    {
      return Reader.GetFloat(ordinal);
    }

    public override Guid GetGuid(int ordinal)
    {
      return Reader.GetGuid(ordinal);
    }

    public override short GetInt16(int ordinal)
    {
      return Reader.GetInt16(ordinal);
    }

    public override int GetInt32(int ordinal)
    {
      return Reader.GetInt32(ordinal);
    }

    public override long GetInt64(int ordinal)
    {
      return Reader.GetInt64(ordinal);
    }

    public override string GetString(int ordinal)
    {
      return Reader.GetString(ordinal);
    }

    public override IEnumerator GetEnumerator()
    {
      // The enumerator closes the reader only when the command asked for CloseConnection.
      return new DbEnumerator(this, (behavior & CommandBehavior.CloseConnection) != 0);
    }

    public override void Close()
    {
      if (closed)
        return;
      // The flag is set before the release steps, so a second Close, even one made during them,
      // returns at once.
      closed = true;
      if (reader != null)
      {
        // The count is taken before Dispose, because a disposed reader can no longer report it.
        recordsAffected = reader.RecordsAffected;
        reader.Dispose();
        reader = null;
      }
      // The query is released even when Open never ran or failed, since reader is then null.
      query.Release();
      SQLiteConnection connection = command.Connection;
      if (connection != null)
      {
        connection.RemoveDataReader(this);
        // The connection closes only after this reader has left its list.
        if ((behavior & CommandBehavior.CloseConnection) != 0)
          connection.Close();
      }
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing)
        Close();
      base.Dispose(disposing);
    }
  }
}
