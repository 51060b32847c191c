using System;
using System.Collections;
using System.Data;
using System.Data.Common;
using Devart.Connectivity;

namespace Devart.Data
{
  /// <summary>
  /// A forward-only reader over the result set of an operation; one result only.
  /// </summary>
  internal class SqlShimDataReader : DbDataReader
  {
    private readonly SqlShimCommand command;
    private readonly IResultSet resultSet;
    private readonly CommandBehavior behavior;
    private bool closed;

    internal SqlShimDataReader(SqlShimCommand command, IResultSet resultSet, CommandBehavior behavior)
    {
      this.command = command;
      this.resultSet = resultSet;
      this.behavior = behavior;
    }

    /// <summary>
    /// The statement that the reader keeps alive until it closes, if any.
    /// </summary>
    internal IDisposable Statement { get; set; }

    public override int Depth
    {
      // There is a single result set with no nesting, so the depth is always 0.
      get { return 0; }
    }

    public override int FieldCount
    {
      get { return resultSet.FieldCount; }
    }

    public override bool HasRows
    {
      // Under SchemaOnly the reader yields no rows, so HasRows is false whatever the result set
      // holds.
      get { return (behavior & CommandBehavior.SchemaOnly) == 0 && resultSet.HasRows; }
    }

    public override bool IsClosed
    {
      get { return closed; }
    }

    public override int RecordsAffected
    {
      get { return resultSet.RecordsAffected; }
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
      // Reading after Close throws instead of touching the disposed result set.
      if (closed)
        throw new InvalidOperationException("The reader is closed.");
      // SchemaOnly asks for metadata only, so Read returns false without fetching.
      if ((behavior & CommandBehavior.SchemaOnly) != 0)
        return false;
      return resultSet.Read();
    }

    public override bool NextResult()
    {
      // A reader carries one result only.
      return false;
    }

    public override void Close()
    {
      // The flag is set before anything is disposed, so a second call, including one from Dispose,
      // returns at once.
      if (closed)
        return;
      closed = true;
      // The result set is disposed before its statement. The connection closes last, and only
      // under CloseConnection.
      resultSet.Dispose();
      if (Statement != null)
        Statement.Dispose();
      if ((behavior & CommandBehavior.CloseConnection) != 0 && command != null && command.Connection != null)
        command.Connection.Close();
    }

    protected override void Dispose(bool disposing)
    {
      // Close runs only on an explicit dispose.
      if (disposing)
        Close();
      base.Dispose(disposing);
    }

    public override string GetName(int ordinal) { return resultSet.GetName(ordinal); }

    public override int GetOrdinal(string name) { return resultSet.GetOrdinal(name); }

    public override string GetDataTypeName(int ordinal) { return resultSet.GetDataTypeName(ordinal); }

    public override Type GetFieldType(int ordinal) { return resultSet.GetFieldType(ordinal); }

    public override object GetValue(int ordinal) { return resultSet.GetValue(ordinal); }

    public override int GetValues(object[] values) { return resultSet.GetValues(values); }

    public override bool IsDBNull(int ordinal) { return resultSet.IsDBNull(ordinal); }

    public override bool GetBoolean(int ordinal) { return resultSet.GetBoolean(ordinal); }

    public override byte GetByte(int ordinal) { return resultSet.GetByte(ordinal); }

    public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length)
    {
      return resultSet.GetBytes(ordinal, dataOffset, buffer, bufferOffset, length);
    }

    public override char GetChar(int ordinal) { return resultSet.GetChar(ordinal); }

    public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length)
    {
      return resultSet.GetChars(ordinal, dataOffset, buffer, bufferOffset, length);
    }

    public override DateTime GetDateTime(int ordinal) { return resultSet.GetDateTime(ordinal); }

    public override decimal GetDecimal(int ordinal) { return resultSet.GetDecimal(ordinal); }

    public override double GetDouble(int ordinal) { return resultSet.GetDouble(ordinal); }

    public override float GetFloat(int ordinal) { return resultSet.GetFloat(ordinal); }

    public override Guid GetGuid(int ordinal) { return resultSet.GetGuid(ordinal); }

    public override short GetInt16(int ordinal) { return resultSet.GetInt16(ordinal); }

    public override int GetInt32(int ordinal) { return resultSet.GetInt32(ordinal); }

    public override long GetInt64(int ordinal) { return resultSet.GetInt64(ordinal); }

    public override string GetString(int ordinal) { return resultSet.GetString(ordinal); }

    public override IEnumerator GetEnumerator()
    {
      // DbEnumerator reads through this reader, so enumerating consumes rows just as Read does.
      return new DbEnumerator(this);
    }

    /// <summary>
    /// One row per column, from the result set's field descriptions.
    /// </summary>
    public override DataTable GetSchemaTable()
    {
      DataTable table = new DataTable("SchemaTable");
      table.Columns.Add("ColumnName", typeof(string));
      table.Columns.Add("ColumnOrdinal", typeof(int));
      table.Columns.Add("ColumnSize", typeof(int));
      table.Columns.Add("NumericPrecision", typeof(int));
      table.Columns.Add("NumericScale", typeof(int));
      table.Columns.Add("DataType", typeof(Type));
      table.Columns.Add("ProviderType", typeof(int));
      table.Columns.Add("AllowDBNull", typeof(bool));
      table.Columns.Add("IsReadOnly", typeof(bool));
      table.Columns.Add("IsKey", typeof(bool));
      table.Columns.Add("IsUnique", typeof(bool));
      table.Columns.Add("IsRowVersion", typeof(bool));
      table.Columns.Add("IsExpression", typeof(bool));
      table.Columns.Add("IsAliased", typeof(bool));
      table.Columns.Add("IsLong", typeof(bool));
      table.Columns.Add("BaseTableName", typeof(string));
      table.Columns.Add("BaseColumnName", typeof(string));
      table.Columns.Add("BaseSchemaName", typeof(string));
      table.Columns.Add("BaseCatalogName", typeof(string));
      FieldInfoCollection fields = resultSet.FieldsInfo;
      for (int i = 0; i < resultSet.FieldCount; i++)
      {
        // Field descriptions may be absent or fewer than the columns. Such rows keep the name,
        // ordinal and type, and the other cells stay DBNull.
        FieldInfo field = fields != null && i < fields.Count ? fields[i] : null;
        DataRow row = table.NewRow();
        row["ColumnName"] = resultSet.GetName(i);
        row["ColumnOrdinal"] = i;
        row["DataType"] = resultSet.GetFieldType(i);
        // These are the defaults for a column without a description; a description overrides IsKey
        // and IsUnique.
        row["IsKey"] = false;
        row["IsUnique"] = false;
        row["IsRowVersion"] = false;
        row["IsLong"] = false;
        if (field != null)
        {
          row["ColumnSize"] = field.Size;
          row["NumericPrecision"] = field.Precision;
          row["NumericScale"] = field.Scale;
          row["ProviderType"] = (int)field.DbType;
          row["AllowDBNull"] = field.AllowDBNull;
          row["IsReadOnly"] = field.IsReadOnly;
          row["IsKey"] = field.IsKey;
          // A key column is reported as unique as well.
          row["IsUnique"] = field.IsKey;
          row["IsExpression"] = field.IsExpression;
          // A column counts as aliased only when an alias is set and differs from the column name.
          row["IsAliased"] = !string.IsNullOrEmpty(field.Alias) && field.Alias != field.Name;
          // A missing table or column name is stored as DBNull.
          row["BaseTableName"] = (object)field.Table ?? DBNull.Value;
          row["BaseColumnName"] = (object)field.Name ?? DBNull.Value;
        }
        table.Rows.Add(row);
      }
      return table;
    }
  }
}
