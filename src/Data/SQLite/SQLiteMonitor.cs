using System;
using System.Data.Common;

namespace Devart.Data.SQLite
{
  /// <summary>
  /// Where a monitor event is raised: before or after the traced call.
  /// </summary>
  internal enum MonitorTracePoint
  {
    BeforeEvent,
    AfterEvent
  }

  /// <summary>
  /// Trace events of the embedded engine for an attached monitor. The engine attaches none, so
  /// the events record nothing.
  /// </summary>
  internal class SQLiteMonitor
  {
    public static void OnPrepare(MonitorTracePoint point, SQLiteCommand command, string sql)
    {
    }

    public static void OnExecute(MonitorTracePoint point, SQLiteCommand command, string sql, int recordsAffected)
    {
    }

    public static void OnError(Exception error, SQLiteInternalConnection connection)
    {
    }
  }

  /// <summary>
  /// Hands command creation to the connection factory's monitor, when there is one.
  /// </summary>
  internal static class DbMonitorHelper
  {
    public static void OnCreateCommand(SQLiteMonitor monitor, DbCommand command)
    {
    }
  }
}
