using System;
using System.Collections.Generic;
using System.Data;

using Devart.Connectivity;
using Devart.Connectivity.Sql;
using Devart.Connectivity.Sql.Expressions;

namespace Devart.Data.SQLite
{
  /// <summary>
  /// The local SQL engine of one service session: an in-memory database that stays open until the
  /// cache is disposed. Statements are written as SQL text and run through SQLiteCommand with the
  /// operation's parameters.
  /// </summary>
  internal class SQLiteServiceCache : IServiceCache, IDisposable
  {
    private SQLiteConnection connection;

    public SQLiteServiceCache()
    {
      connection = new SQLiteConnection("Data Source=:memory:");
      connection.Open();
    }

    internal SQLiteConnection Connection
    {
      get
      {
        if (connection == null)
          throw new ObjectDisposedException(GetType().Name);
        return connection;
      }
    }

    public ISqlOperation CreateOperation(SqlNode statement)
    {
      return CreateOperation(statement, null);
    }

    /// <summary>
    /// The tables map temp table names to the service objects whose rows they hold; the columns of
    /// a select that come from them are described by those objects' fields.
    /// </summary>
    public ISqlOperation CreateOperation(SqlNode statement, Dictionary<string, IMetadataObject> tables)
    {
      return new SQLiteCacheOperation(this, statement, tables);
    }

    public void Dispose()
    {
      if (connection != null)
      {
        connection.Dispose();
        connection = null;
      }
    }
  }

  /// <summary>
  /// One statement of the local engine. A select returns its rows; any other statement returns the
  /// count of records it changed.
  /// </summary>
  internal class SQLiteCacheOperation : OperationBase, ISqlOperation
  {
    private readonly SQLiteServiceCache cache;
    private readonly string sql;
    private readonly bool isQuery;
    private readonly bool isDdl;
    private readonly Dictionary<string, IMetadataObject> tables;

    public SQLiteCacheOperation(SQLiteServiceCache cache, SqlNode statement, Dictionary<string, IMetadataObject> tables)
    {
      this.cache = cache;
      this.sql = SqlUtils.ToSql(statement);
      this.isQuery = statement.Type == SqlNodeType.Select || statement.Type == SqlNodeType.Union;
      this.isDdl = statement.Type == SqlNodeType.TableDeclaration || statement.Type == SqlNodeType.DropTable;
      if (tables != null)
        this.tables = new Dictionary<string, IMetadataObject>(tables, StringComparer.OrdinalIgnoreCase);
    }

    internal string Sql
    {
      get { return sql; }
    }

    public override IResultSet Execute(IParameters parameters = null)
    {
      return Execute(parameters, SqlOperationBehavior.Default);
    }

    /// <summary>
    /// Schema-only runs the statement as well: the temp tables are empty then, so it returns the
    /// columns and no rows.
    /// </summary>
    public IResultSet Execute(IParameters parameters, SqlOperationBehavior behavior)
    {
      var command = new SQLiteCommand(sql, cache.Connection);
      try
      {
        if (parameters != null)
          foreach (var parameter in parameters)
            command.Parameters.Add(ParameterName(parameter.Name), parameter.Value);
        if (isQuery)
          return new SQLiteCacheResultSet(command, command.ExecuteReader(), tables);
        int affected = command.ExecuteNonQuery();
        command.Dispose();
        // The engine's count after DDL is that of the last insert, update or delete: DDL changes
        // no records.
        return new StatisticsResultSet(isDdl || affected < 0 ? 0 : affected);
      }
      catch
      {
        command.Dispose();
        throw;
      }
    }

    /// <summary>
    /// Runs the statement once per row of the parameters, all rows in one transaction. Parameter
    /// types come from the parameters (the fields whose values they carry).
    /// </summary>
    public override IResultSet BulkExecute(IBulkParameters parameters)
    {
      int affected = 0;
      using (var command = new SQLiteCommand(sql, cache.Connection))
      {
        foreach (var parameter in parameters)
        {
          var p = command.Parameters.Add(ParameterName(parameter.Name), null);
          p.DbType = parameter.DbType;
        }
        // Prepare rebuilds the parameter list from the text (as copies), so the values are set on
        // the command's list afterwards.
        command.Prepare();
        var targets = new SQLiteParameter[parameters.Count];
        for (int i = 0; i < targets.Length; i++)
        {
          string name = ParameterName(parameters[i].Name);
          if (command.Parameters.Contains(name))
            targets[i] = command.Parameters[name];
        }
        using (var transaction = cache.Connection.BeginTransaction())
        {
          while (parameters.Next())
          {
            for (int i = 0; i < targets.Length; i++)
              if (targets[i] != null)
                targets[i].Value = parameters[i].Value;
            affected += command.ExecuteNonQuery();
          }
          transaction.Commit();
        }
      }
      return new StatisticsResultSet(affected);
    }

    /// <summary>
    /// The statement text names parameters as @name; a name given with its own prefix keeps the
    /// name only.
    /// </summary>
    private static string ParameterName(string name)
    {
      return "@" + name.TrimStart(':', '@', '$', '?');
    }
  }

  /// <summary>
  /// The rows of a local select, read from the engine's reader. Each value is converted to the
  /// type of its field.
  /// </summary>
  internal class SQLiteCacheResultSet : ResultSetBase
  {
    private SQLiteCommand command;
    private SQLiteDataReader reader;
    private ConverterBase[] converters;
    private bool eof;

    public SQLiteCacheResultSet(SQLiteCommand command, SQLiteDataReader reader, Dictionary<string, IMetadataObject> tables)
      : base(DescribeFields(reader, tables), -1)
    {
      this.command = command;
      this.reader = reader;
      converters = new ConverterBase[FieldCount];
      for (int i = 0; i < converters.Length; i++)
        converters[i] = ConverterFactory.GetConverter(FieldsInfo[i].DbType);
    }

    /// <summary>
    /// A column taken from a temp table is described by the field of the service object behind it;
    /// any other column (an expression, or a statement over no temp table) by the engine's type.
    /// </summary>
    private static FieldInfoCollection DescribeFields(SQLiteDataReader reader, Dictionary<string, IMetadataObject> tables)
    {
      var fields = new FieldInfoCollection();
      DataTable schema = reader.GetSchemaTable();
      for (int i = 0; i < reader.FieldCount; i++)
      {
        string name = reader.GetName(i);
        string table = schema.Rows[i]["BaseTableName"] as string;
        string column = schema.Rows[i]["BaseColumnName"] as string;
        FieldInfo field = null;
        IMetadataObject mdObject;
        if (tables != null && table != null && column != null && tables.TryGetValue(table, out mdObject) && mdObject.FieldExists(column))
        {
          field = new FieldInfo(mdObject.GetField(column));
          if (field.Name != name)
            field.Alias = name;
        }
        if (field == null)
        {
          field = new FieldInfo();
          field.Name = name;
          field.DbType = EngineDbType(reader, i, column != null);
          field.IsExpression = column == null;
          field.IsReadOnly = true;
        }
        fields.Add(field);
      }
      fields.Lock();
      return fields;
    }

    /// <summary>
    /// A table column has the type it was declared with.
    /// </summary>
    private static DbType EngineDbType(SQLiteDataReader reader, int i, bool tableColumn)
    {
      if (tableColumn)
        switch ((reader.GetDataTypeName(i) ?? "").ToUpperInvariant())
        {
          case "INTEGER":
            return DbType.Int64;
          case "REAL":
            return DbType.Double;
          case "NUMERIC":
            return DbType.Decimal;
          case "BLOB":
            return DbType.Binary;
          case "TEXT":
            return DbType.String;
        }
      // An expression has no declared type: the type of its value in the first row decides; with
      // no row (or a NULL) the engine tells nothing, and the column is read as text.
      Type type = reader.GetFieldType(i);
      if (type == typeof(long))
        return DbType.Int64;
      if (type == typeof(double))
        return DbType.Double;
      return DbType.String;
    }

    private SQLiteDataReader Reader
    {
      get
      {
        if (reader == null)
          throw new ObjectDisposedException(GetType().Name);
        return reader;
      }
    }

    public override bool HasRows
    {
      get { return Reader.HasRows; }
    }

    public override bool Eof
    {
      get { return eof; }
    }

    public override bool Read()
    {
      if (eof)
        return false;
      if (!Reader.Read())
        eof = true;
      return !eof;
    }

    private object Raw(int i)
    {
      return Reader.GetValue(i);
    }

    public override bool IsDBNull(int i)
    {
      return Reader.IsDBNull(i);
    }

    /// <summary>
    /// Dates are kept as text; the engine's reader parses them as written, with no zone applied.
    /// </summary>
    public override DateTime GetDateTime(int i)
    {
      object value = Raw(i);
      if (value is string && IsDate(i))
      {
        DateTime result = Reader.GetDateTime(i);
        return FieldsInfo[i].DbType == DbType.Date ? result.Date : result;
      }
      return converters[i].GetDateTime(value);
    }

    public override object GetValue(int i)
    {
      object value = Raw(i);
      if (value is string && IsDate(i))
        return GetDateTime(i);
      return converters[i].GetValue(value);
    }

    private bool IsDate(int i)
    {
      DbType type = FieldsInfo[i].DbType;
      return type == DbType.Date || type == DbType.DateTime || type == DbType.DateTime2;
    }

    public override bool GetBoolean(int i) { return converters[i].GetBoolean(Raw(i)); }

    public override byte GetByte(int i) { return converters[i].GetByte(Raw(i)); }

    public override long GetBytes(int i, long fieldOffset, byte[] buffer, int bufferoffset, int length)
    {
      return ConverterBase.CopyBytes(converters[i].GetBytes(Raw(i)), fieldOffset, buffer, bufferoffset, length);
    }

    public override char GetChar(int i) { return converters[i].GetChar(Raw(i)); }

    public override long GetChars(int i, long fieldoffset, char[] buffer, int bufferoffset, int length)
    {
      return ConverterBase.CopyChars(converters[i].GetString(Raw(i)), fieldoffset, buffer, bufferoffset, length);
    }

    public override decimal GetDecimal(int i) { return converters[i].GetDecimal(Raw(i)); }

    public override double GetDouble(int i) { return converters[i].GetDouble(Raw(i)); }

    public override float GetFloat(int i) { return converters[i].GetFloat(Raw(i)); }

    public override Guid GetGuid(int i) { return converters[i].GetGuid(Raw(i)); }

    public override short GetInt16(int i) { return converters[i].GetInt16(Raw(i)); }

    public override int GetInt32(int i) { return converters[i].GetInt32(Raw(i)); }

    public override long GetInt64(int i) { return converters[i].GetInt64(Raw(i)); }

    public override string GetString(int i) { return converters[i].GetString(Raw(i)); }

    protected override void Dispose(bool disposing)
    {
      if (disposing && reader != null)
      {
        reader.Dispose();
        reader = null;
        command.Dispose();
        command = null;
      }
      base.Dispose(disposing);
    }
  }
}
