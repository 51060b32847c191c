using System;
using System.Collections.Generic;

namespace Devart.Connectivity.Sql
{
  public enum SqlOperationBehavior
  {
    Default,
    SchemaOnly
  }

  /// <summary>
  /// An operation built from a SQL statement. With SchemaOnly it returns only the columns.
  /// </summary>
  public interface ISqlOperation : IOperation
  {
    IResultSet Execute(IParameters parameters, SqlOperationBehavior behavior);
  }

  /// <summary>
  /// The local SQL engine: runs statements that the service can't, over temporary tables that it
  /// creates, fills (an insert run with BulkExecute) and drops; dropping a table that doesn't
  /// exist is not an error. The dictionary names the service object behind each temp table.
  /// </summary>
  public interface IServiceCache
  {
    ISqlOperation CreateOperation(Expressions.SqlNode statement);

    ISqlOperation CreateOperation(Expressions.SqlNode statement, Dictionary<string, IMetadataObject> tables);
  }

  /// <summary>
  /// A service that runs SQL statements. UtcDates tells that DateTime values are kept in UTC.
  /// </summary>
  public interface ISqlConnectorService
  {
    IServiceCache Cache { get; }

    IServiceMetadata Metadata { get; }

    bool UtcDates { get; }

    /// <summary>
    /// The operation for a statement with the session's own options (UPDATE and DELETE with a
    /// WHERE clause of other fields find their records with a SELECT made so).
    /// </summary>
    ISqlOperation CreateSqlOperation(Expressions.SqlNode statement);
  }
}
