using System;
using System.Data.Common;
using Microsoft.Data.Sqlite;

namespace Devart.Data.SQLite
{
  /// <summary>
  /// An error of the embedded engine; ErrorCode is the engine's result code.
  /// </summary>
  internal class SQLiteException : DbException
  {
    public SQLiteException(string message, int errorCode)
      : base(message, errorCode)
    {
    }

    public SQLiteException(SqliteException inner)
      : base(inner.Message, inner)
    {
      HResult = inner.SqliteErrorCode;
    }

    public override int ErrorCode
    {
      get { return HResult; }
    }
  }
}
