using System;
using System.Data;
using System.Data.Common;
using System.Runtime.InteropServices;

namespace Devart.AdoNetWrapper
{
  /// <summary>
  /// Hands a DbDataReader (a provider reader or a DataTableReader) to the host. The typed getters
  /// convert the field's value, so a field can be read as any type it converts to.
  /// </summary>
  [ClassInterface(ClassInterfaceType.None)]
  internal class DataReaderWrapper : IDataReaderWrapper, IWrappedObjectProvider
  {
    protected DbDataReader dataReader;

    internal DataReaderWrapper(DbDataReader dataReader)
    {
      this.dataReader = dataReader;
    }

    public object GetWrappedObject() { return dataReader; }

    public string GetName(int i) { return dataReader.GetName(i); }

    public int GetOrdinal(string name) { return dataReader.GetOrdinal(name); }

    public bool GetIsDBNull(int i) { return dataReader.IsDBNull(i); }

    public bool GetBoolean(int i) { return Convert.ToBoolean(dataReader.GetValue(i)); }

    public byte GetByte(int i) { return Convert.ToByte(dataReader.GetValue(i)); }

    public short GetInt16(int i) { return Convert.ToInt16(dataReader.GetValue(i)); }

    public int GetInt32(int i) { return Convert.ToInt32(dataReader.GetValue(i)); }

    public long GetInt64(int i) { return Convert.ToInt64(dataReader.GetValue(i)); }

    public float GetFloat(int i) { return Convert.ToSingle(dataReader.GetValue(i)); }

    public double GetDouble(int i) { return Convert.ToDouble(dataReader.GetValue(i)); }

    /// <summary>
    /// Text in the host's number format (the separator that SetDecimalSeparator set).
    /// </summary>
    public string GetDecimal(int i)
    {
      return Convert.ToDecimal(dataReader.GetValue(i)).ToString(WrappedNumberFormatInfo.NumberFormat);
    }

    public DateTime GetDateTime(int i)
    {
      object value = dataReader.GetValue(i);
      if (value is DateTimeOffset)
        return ((DateTimeOffset)value).DateTime;
      return Convert.ToDateTime(value);
    }

    /// <summary>
    /// A DateTime of unspecified kind is taken as local time.
    /// </summary>
    public DateTime GetUtcDateTime(int i)
    {
      object value = dataReader.GetValue(i);
      if (value is DateTimeOffset)
        return ((DateTimeOffset)value).UtcDateTime;
      return Convert.ToDateTime(value).ToUniversalTime();
    }

    /// <summary>
    /// tz is the offset in minutes; a DateTime value gets the offset its kind implies.
    /// </summary>
    public DateTime GetDateTimeOffset(int i, out int tz)
    {
      object value = dataReader.GetValue(i);
      DateTimeOffset dto = value is DateTimeOffset ? (DateTimeOffset)value : new DateTimeOffset(Convert.ToDateTime(value));
      tz = (int)dto.Offset.TotalMinutes;
      return dto.DateTime;
    }

    public char GetChar(int i) { return Convert.ToChar(dataReader.GetValue(i)); }

    public string GetString(int i) { return Convert.ToString(dataReader.GetValue(i)); }

    public string GetGuid(int i) { return dataReader.GetValue(i).ToString(); }

    public string GetXML(int i) { return dataReader.GetValue(i).ToString(); }

    public byte[] GetBytes(int i) { return (byte[])dataReader.GetValue(i); }

    /// <summary>
    /// The field's DbType as a ushort, 65535 when the field type has none.
    /// </summary>
    public ushort GetDBType(int i) { return AdoNetTypeConverter.TypeToDbType(dataReader.GetFieldType(i)); }

    public int GetDepth() { return dataReader.Depth; }

    public int GetFieldCount() { return dataReader.FieldCount; }

    public int GetRecordsAffected() { return dataReader.RecordsAffected; }

    public int GetVisibleFieldCount() { return dataReader.VisibleFieldCount; }

    public bool GetHasRows() { return dataReader.HasRows; }

    public bool GetIsClosed() { return dataReader.IsClosed; }

    public DataTableWrapper GetSchemaTable()
    {
      DataTable schemaTable = dataReader.GetSchemaTable();
      if (schemaTable != null)
        return new DataTableWrapper(schemaTable);
      return null;
    }

    public IDataTableWrapper GetISchemaTable() { return GetSchemaTable(); }

    public bool NextResult() { return dataReader.NextResult(); }

    public bool Read() { return dataReader.Read(); }

    public void Close() { dataReader.Close(); }
  }
}
