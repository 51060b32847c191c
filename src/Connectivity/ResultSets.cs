using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Devart.Connectivity
{
  /// <summary>
  /// The base of result sets: the fields, the affected count, and the IDataRecord members that
  /// follow from the typed getters that each result set gives.
  /// </summary>
  internal abstract class ResultSetBase : IResultSet
  {
    private FieldInfoCollection fields;
    private readonly int recordsAffected;

    protected ResultSetBase(FieldInfoCollection fields, int recordsAffected)
    {
      // Null fields become an empty collection, so FieldCount is 0 and never throws.
      this.fields = fields ?? new FieldInfoCollection();
      this.recordsAffected = recordsAffected;
    }

    public FieldInfoCollection FieldsInfo
    {
      get { return fields; }
    }

    public virtual int RecordsAffected
    {
      get { return recordsAffected; }
    }

    public virtual int FieldCount
    {
      get { return fields.Count; }
    }

    public abstract bool HasRows { get; }

    public abstract bool Eof { get; }

    public abstract bool Read();

    public abstract bool GetBoolean(int i);

    public abstract byte GetByte(int i);

    public abstract long GetBytes(int i, long fieldOffset, byte[] buffer, int bufferoffset, int length);

    public abstract char GetChar(int i);

    public abstract long GetChars(int i, long fieldoffset, char[] buffer, int bufferoffset, int length);

    public abstract DateTime GetDateTime(int i);

    public abstract decimal GetDecimal(int i);

    public abstract double GetDouble(int i);

    public abstract float GetFloat(int i);

    public abstract Guid GetGuid(int i);

    public abstract short GetInt16(int i);

    public abstract int GetInt32(int i);

    public abstract long GetInt64(int i);

    public abstract string GetString(int i);

    public abstract object GetValue(int i);

    public abstract bool IsDBNull(int i);

    /// <summary>
    /// The name that the column is shown under: its alias, else its field name.
    /// </summary>
    public virtual string GetName(int i)
    {
      var field = fields[i];
      return field.Alias ?? field.Name;
    }

    public virtual int GetOrdinal(string name)
    {
      int index = fields.IndexOf(name);
      // Throws IndexOutOfRangeException for an unknown name, as IDataRecord.GetOrdinal does,
      // instead of returning -1.
      if (index < 0)
        throw new IndexOutOfRangeException(string.Format("Column '{0}' is not found.", name));
      return index;
    }

    public virtual string GetDataTypeName(int i)
    {
      return fields[i].DbType.ToString();
    }

    public virtual Type GetFieldType(int i)
    {
      return DbTypeToType(fields[i].DbType);
    }

    public IDataReader GetData(int i)
    {
      throw new NotSupportedException();
    }

    public int GetValues(object[] values)
    {
      // Copies as many values as both sides allow. Slots of a longer array past FieldCount are
      // left untouched.
      int count = Math.Min(values.Length, FieldCount);
      for (int i = 0; i < count; i++)
        values[i] = IsDBNull(i) ? DBNull.Value : GetValue(i);
      return count;
    }

    public object this[int i]
    {
      // Null values come back as DBNull.Value, as IDataRecord expects.
      get { return IsDBNull(i) ? DBNull.Value : GetValue(i); }
    }

    public object this[string name]
    {
      get { return this[GetOrdinal(name)]; }
    }

    /// <summary>
    /// Time maps to TimeSpan and DateTimeOffset to DateTimeOffset. Every DbType not listed, such as
    /// String or Xml, maps to string.
    /// </summary>
    internal static Type DbTypeToType(DbType dbType)
    {
      switch (dbType)
      {
        case DbType.Boolean: return typeof(bool);
        case DbType.Byte: return typeof(byte);
        case DbType.SByte: return typeof(sbyte);
        case DbType.Int16: return typeof(short);
        case DbType.UInt16: return typeof(ushort);
        case DbType.Int32: return typeof(int);
        case DbType.UInt32: return typeof(uint);
        case DbType.Int64: return typeof(long);
        case DbType.UInt64: return typeof(ulong);
        case DbType.Single: return typeof(float);
        case DbType.Double: return typeof(double);
        case DbType.Currency:
        case DbType.Decimal:
        case DbType.VarNumeric: return typeof(decimal);
        case DbType.Date:
        case DbType.DateTime:
        case DbType.DateTime2: return typeof(DateTime);
        case DbType.DateTimeOffset: return typeof(DateTimeOffset);
        case DbType.Time: return typeof(TimeSpan);
        case DbType.Guid: return typeof(Guid);
        case DbType.Binary: return typeof(byte[]);
        case DbType.Object: return typeof(object);
        default: return typeof(string);
      }
    }

    protected virtual void Dispose(bool disposing)
    {
    }

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// A result set over rows held in memory; each value is converted to the type of its field.
  /// </summary>
  internal abstract class MemoryResultSet : ResultSetBase
  {
    /// <summary>
    /// -1 is before the first row. The first Read moves to 0.
    /// </summary>
    private int position = -1;
    private ConverterBase[] converters;

    protected MemoryResultSet(FieldInfoCollection fields, int recordsAffected)
      : base(fields, recordsAffected)
    {
    }

    protected abstract int RowCount { get; }

    protected abstract object GetRowValue(int row, int i);

    protected int Position
    {
      get { return position; }
    }

    private ConverterBase Converter(int i)
    {
      // Built once, on first use, from the field types at that moment. A field added later has no
      // converter.
      if (converters == null)
        converters = FieldsInfo.Select(f => ConverterFactory.GetConverter(f.DbType)).ToArray();
      return converters[i];
    }

    private object Current(int i)
    {
      // Reading before the first Read, or after Read returned false, throws.
      if (position < 0 || position >= RowCount)
        throw new InvalidOperationException("No current row.");
      return GetRowValue(position, i);
    }

    public override bool HasRows
    {
      get { return RowCount > 0; }
    }

    public override bool Eof
    {
      get { return position >= RowCount; }
    }

    public override bool Read()
    {
      // The position stops at RowCount, so repeated Reads past the end keep returning false and
      // Eof stays true.
      if (position < RowCount)
        position++;
      return position < RowCount;
    }

    public override bool GetBoolean(int i) { return Converter(i).GetBoolean(Current(i)); }

    public override byte GetByte(int i) { return Converter(i).GetByte(Current(i)); }

    public override long GetBytes(int i, long fieldOffset, byte[] buffer, int bufferoffset, int length)
    {
      return ConverterBase.CopyBytes(Converter(i).GetBytes(Current(i)), fieldOffset, buffer, bufferoffset, length);
    }

    public override char GetChar(int i) { return Converter(i).GetChar(Current(i)); }

    public override long GetChars(int i, long fieldoffset, char[] buffer, int bufferoffset, int length)
    {
      return ConverterBase.CopyChars(Converter(i).GetString(Current(i)), fieldoffset, buffer, bufferoffset, length);
    }

    public override DateTime GetDateTime(int i) { return Converter(i).GetDateTime(Current(i)); }

    public override decimal GetDecimal(int i) { return Converter(i).GetDecimal(Current(i)); }

    public override double GetDouble(int i) { return Converter(i).GetDouble(Current(i)); }

    public override float GetFloat(int i) { return Converter(i).GetFloat(Current(i)); }

    public override Guid GetGuid(int i) { return Converter(i).GetGuid(Current(i)); }

    public override short GetInt16(int i) { return Converter(i).GetInt16(Current(i)); }

    public override int GetInt32(int i) { return Converter(i).GetInt32(Current(i)); }

    public override long GetInt64(int i) { return Converter(i).GetInt64(Current(i)); }

    public override string GetString(int i) { return Converter(i).GetString(Current(i)); }

    public override object GetValue(int i) { return Converter(i).GetValue(Current(i)); }

    public override bool IsDBNull(int i)
    {
      var value = Current(i);
      // Checks the raw value before conversion. A converter is never asked to convert a null.
      return value == null || value is DBNull;
    }
  }

  /// <summary>
  /// No rows: the count of records that a statement changed, and the columns it would return.
  /// </summary>
  internal class StatisticsResultSet : MemoryResultSet
  {
    /// <summary>
    /// Has no rows: HasRows is false and the first Read returns false. Only RecordsAffected and the
    /// fields carry data.
    /// </summary>
    public StatisticsResultSet(int recordsAffected)
      : this(recordsAffected, null)
    {
    }

    public StatisticsResultSet(int recordsAffected, FieldInfoCollection fields)
      : base(fields, recordsAffected)
    {
    }

    protected override int RowCount
    {
      get { return 0; }
    }

    protected override object GetRowValue(int row, int i)
    {
      throw new InvalidOperationException("No current row.");
    }
  }

  /// <summary>
  /// One row per id. Every field of a row reads that row's id.
  /// </summary>
  internal class IdResultSet<T> : MemoryResultSet
  {
    private readonly T[] ids;

    public IdResultSet(FieldInfoCollection fields, int recordsAffected, T[] ids)
      : base(fields, recordsAffected)
    {
      // Null ids give a result set with no rows.
      this.ids = ids ?? new T[0];
    }

    protected override int RowCount
    {
      get { return ids.Length; }
    }

    protected override object GetRowValue(int row, int i)
    {
      // The field index is ignored. Every column of a row reads the same id.
      return ids[row];
    }
  }

  /// <summary>
  /// The rows of a StaticRowsQuery; a value that is a parameter name (IParameter) reads the value
  /// of that parameter.
  /// </summary>
  internal class StaticRowsResultSet : MemoryResultSet
  {
    private readonly List<object[]> rows;

    public StaticRowsResultSet(StaticRowsQuery query, FieldInfoCollection fields, IParameters parameters, int recordsAffected)
      : base(fields, recordsAffected)
    {
      rows = new List<object[]>();
      foreach (var row in query.Rows)
      {
        var values = new object[row.Length];
        for (int i = 0; i < row.Length; i++)
        {
          var name = row[i] as StaticRowsQuery.ParameterValue;
          // Parameter values are read once, here. Changing a parameter later does not change the
          // rows; with null parameters the value is null, and with the Parameters class an unknown
          // name throws ArgumentException.
          values[i] = name != null ? (parameters != null ? parameters[name.Name].Value : null) : row[i];
        }
        rows.Add(values);
      }
    }

    protected override int RowCount
    {
      get { return rows.Count; }
    }

    protected override object GetRowValue(int row, int i)
    {
      return rows[row][i];
    }
  }
}
