using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using Devart.Connectivity.Sql.Expressions;

namespace Devart.Connectivity.Sql
{
  /// <summary>
  /// Thrown when a statement can't be sent to the service and the local SQL engine may not be
  /// used for it.
  /// </summary>
  public class LocalSQLEngineException : InvalidOperationException
  {
    public LocalSQLEngineException()
      : base("The statement cannot be executed by the service, and the local SQL engine is not allowed for it.")
    {
    }

    public LocalSQLEngineException(string message)
      : base(message)
    {
    }
  }

  internal static class OperationUtilities
  {
    /// <summary>
    /// Gives DateTime values of unspecified kind the kind of the session: UTC when the service
    /// keeps dates in UTC, local time otherwise (formatted queries turn local values to UTC).
    /// </summary>
    public static void PrepareParameters(IParameters parameters, bool utcDates)
    {
      if (parameters == null)
        return;
      foreach (var parameter in parameters)
      {
        if (parameter.Value is DateTime && ((DateTime)parameter.Value).Kind == DateTimeKind.Unspecified)
          parameter.Value = DateTime.SpecifyKind((DateTime)parameter.Value, utcDates ? DateTimeKind.Utc : DateTimeKind.Local);
      }
    }

    public static SqlDataType DbTypeToSqlType(DbType dbType)
    {
      switch (dbType)
      {
        case DbType.AnsiString:
        case DbType.AnsiStringFixedLength:
        case DbType.String:
        case DbType.StringFixedLength:
        case DbType.Xml:
          return SqlDataType.String;
        case DbType.Boolean:
          return SqlDataType.Boolean;
        case DbType.Byte:
        case DbType.SByte:
          return SqlDataType.Byte;
        case DbType.Int16:
        case DbType.UInt16:
          return SqlDataType.Int16;
        case DbType.Int32:
        case DbType.UInt32:
          return SqlDataType.Int32;
        case DbType.Int64:
        case DbType.UInt64:
          return SqlDataType.Int64;
        case DbType.Decimal:
        case DbType.Currency:
        case DbType.VarNumeric:
          return SqlDataType.Decimal;
        case DbType.Single:
          return SqlDataType.Single;
        case DbType.Double:
          return SqlDataType.Double;
        case DbType.Date:
          return SqlDataType.Date;
        case DbType.Time:
          return SqlDataType.Time;
        case DbType.DateTime:
        case DbType.DateTime2:
        case DbType.DateTimeOffset:
          return SqlDataType.DateTime;
        case DbType.Binary:
          return SqlDataType.Binary;
        case DbType.Guid:
          return SqlDataType.Guid;
        default:
          return SqlDataType.Unknown;
      }
    }

    public static DbType SqlTypeToDbType(SqlDataType type)
    {
      switch (type)
      {
        case SqlDataType.Boolean: return DbType.Boolean;
        case SqlDataType.Byte: return DbType.Byte;
        case SqlDataType.Int16: return DbType.Int16;
        case SqlDataType.Int32: return DbType.Int32;
        case SqlDataType.Int64: return DbType.Int64;
        case SqlDataType.Decimal: return DbType.Decimal;
        case SqlDataType.Single: return DbType.Single;
        case SqlDataType.Double: return DbType.Double;
        case SqlDataType.Date: return DbType.Date;
        case SqlDataType.Time: return DbType.Time;
        case SqlDataType.DateTime: return DbType.DateTime;
        case SqlDataType.Binary: return DbType.Binary;
        case SqlDataType.Guid: return DbType.Guid;
        default: return DbType.String;
      }
    }

    /// <summary>
    /// The result field of a column of the object: the field's description, under the column's
    /// alias.
    /// </summary>
    public static FieldInfo DescribeField(IMetadataObject mdObject, SqlColumn column)
    {
      var result = new FieldInfo(mdObject.GetField(column.Name));
      result.Table = mdObject.Name;
      result.Alias = column.Alias;
      return result;
    }

    /// <summary>
    /// Replaces a literal (or NULL) value node by a parameter named by the prefix and position,
    /// whose value is added to the list; parameters stay as they are. Other expressions can't be
    /// values of a DML statement or a procedure call.
    /// </summary>
    public static SqlNode Parametrize(SqlNode value, string name, DbType? dbType, Parameters values)
    {
      if (value is SqlParameter)
        return value;
      var constant = value as SqlConstant;
      if (constant != null)
      {
        values.Add(name, dbType ?? SqlTypeToDbType(constant.ValueType), constant.Value);
        return new SqlParameter(name, constant.ValueType);
      }
      if (value is SqlNull)
      {
        values.Add(name, dbType ?? DbType.String, null);
        return new SqlParameter(name, SqlDataType.Unknown);
      }
      throw new NotSupportedException("Only values and parameters are supported here, not expressions.");
    }

    /// <summary>
    /// The given parameters followed by the values that Parametrize took out of the statement.
    /// </summary>
    public static IParameters Merge(IParameters parameters, Parameters values)
    {
      if (values == null || values.Count == 0)
        return parameters;
      return new MergedParameters(parameters, values);
    }

    private sealed class MergedParameters : IBulkParameters
    {
      private readonly IParameters inner;
      private readonly Parameters values;

      internal MergedParameters(IParameters inner, Parameters values)
      {
        this.inner = inner;
        this.values = values;
      }

      private int InnerCount
      {
        get { return inner != null ? inner.Count : 0; }
      }

      public int Count
      {
        get { return InnerCount + values.Count; }
      }

      public IParameter this[string name]
      {
        get
        {
          int ordinal = values.GetOrdinal(name);
          return ordinal >= 0 ? values[ordinal] : (inner != null ? inner[name] : values[name]);
        }
      }

      public IParameter this[int index]
      {
        get { return index < InnerCount ? inner[index] : values[index - InnerCount]; }
      }

      public int GetOrdinal(string name)
      {
        int ordinal = inner != null ? inner.GetOrdinal(name) : -1;
        if (ordinal >= 0)
          return ordinal;
        ordinal = values.GetOrdinal(name);
        return ordinal >= 0 ? InnerCount + ordinal : -1;
      }

      public bool Next()
      {
        var bulk = inner as IBulkParameters;
        if (bulk == null)
          throw new InvalidOperationException("The parameters have no rows.");
        return bulk.Next();
      }

      public IEnumerator<IParameter> GetEnumerator()
      {
        if (inner != null)
          foreach (var parameter in inner)
            yield return parameter;
        foreach (var parameter in values)
          yield return parameter;
      }

      IEnumerator IEnumerable.GetEnumerator()
      {
        return GetEnumerator();
      }
    }
  }
}
