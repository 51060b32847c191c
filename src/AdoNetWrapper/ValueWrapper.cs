using System;
using System.Runtime.InteropServices;

namespace Devart.AdoNetWrapper
{
  /// <summary>
  /// Holds one value, the result of ExecuteScalar, and reads it as the host asks, in the way
  /// ParameterWrapper reads a parameter's value.
  /// </summary>
  [ClassInterface(ClassInterfaceType.None)]
  internal class ValueWrapper : IValueWrapper, IWrappedObjectProvider
  {
    protected object value;

    internal ValueWrapper(object value)
    {
      this.value = value;
    }

    public object GetWrappedObject() { return value; }

    /// <summary>
    /// Both null (no row) and DBNull count as null.
    /// </summary>
    public bool GetIsDBNull() { return value == null || value == DBNull.Value; }

    /// <summary>
    /// The value's DbType as a ushort, 65535 when it is null or its type has none.
    /// </summary>
    public ushort GetDBType() { return value == null ? (ushort)65535 : AdoNetTypeConverter.TypeToDbType(value.GetType()); }

    public bool GetBoolean() { return Convert.ToBoolean(value); }

    public byte GetByte() { return Convert.ToByte(value); }

    public sbyte GetSByte() { return Convert.ToSByte(value); }

    public ushort GetUInt16() { return Convert.ToUInt16(value); }

    public uint GetUInt32() { return Convert.ToUInt32(value); }

    public ulong GetUInt64() { return Convert.ToUInt64(value); }

    public short GetInt16() { return Convert.ToInt16(value); }

    public int GetInt32() { return Convert.ToInt32(value); }

    public long GetInt64() { return Convert.ToInt64(value); }

    public float GetFloat() { return (float)Convert.ToDouble(value); }

    public double GetDouble() { return Convert.ToDouble(value); }

    /// <summary>
    /// Text in the host's number format (the separator that SetDecimalSeparator set).
    /// </summary>
    public string GetDecimal() { return Convert.ToDecimal(value).ToString(WrappedNumberFormatInfo.NumberFormat); }

    public DateTime GetDateTime()
    {
      if (value is DateTimeOffset)
        return ((DateTimeOffset)value).DateTime;
      return Convert.ToDateTime(value);
    }

    /// <summary>
    /// tz is the offset in minutes; a DateTime value gets the offset its kind implies.
    /// </summary>
    public DateTime GetDateTimeOffset(out int tz)
    {
      DateTimeOffset dto = value is DateTimeOffset ? (DateTimeOffset)value : new DateTimeOffset(Convert.ToDateTime(value));
      tz = (int)dto.Offset.TotalMinutes;
      return dto.DateTime;
    }

    public string GetString() { return Convert.ToString(value); }

    public string GetGuid() { return value.ToString(); }

    public string GetXML() { return value.ToString(); }

    public byte[] GetBytes() { return (byte[])value; }
  }
}
