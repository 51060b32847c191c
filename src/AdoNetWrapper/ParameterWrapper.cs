/*
 * Adapts one DbParameter to typed get and set calls on its properties and Value. Getters convert
 * whatever Value holds using Convert, casts or ToString, so a value stored as one type can be read
 * as another. Setters box the argument into Value, and float and double become decimal when DbType
 * is Decimal. Decimal, currency and Guid values cross as strings, and a DateTimeOffset crosses as
 * a DateTime plus an offset in minutes.
 */
using System;
using System.Data;
using System.Runtime.InteropServices;
using System.Data.Common;

namespace Devart.AdoNetWrapper
{
  /// <summary>
  /// ClassInterfaceType.None gives COM no generated class interface, so the object is reached only
  /// through the interfaces it implements.
  /// </summary>
  [ClassInterface(ClassInterfaceType.None)]
  internal class ParameterWrapper : IParameterWrapper, IWrappedObjectProvider
  {
    protected DbParameter parameter;

    internal ParameterWrapper(DbParameter parameter)
    {
      this.parameter = parameter;
    }

    public object GetWrappedObject()
    {
      return parameter;
    }

    public bool GetIsNullable()
    {
      return parameter.IsNullable;
    }

    public string GetParameterName()
    {
      return parameter.ParameterName;
    }

    public void SetParameterName(string value)
    {
      parameter.ParameterName = value;
    }

    public DbType GetDbType()
    {
      return parameter.DbType;
    }

    public void SetDbType(DbType value)
    {
      parameter.DbType = value;
    }

    public ParameterDirection GetDirection()
    {
      return parameter.Direction;
    }

    public void SetDirection(ParameterDirection value)
    {
      parameter.Direction = value;
    }

    public Int16 GetPrecision()
    {
      return (parameter as IDbDataParameter).Precision;
    }

    /// <summary>
    /// The Int16 is cast to byte without a range check: in an unchecked context 300 keeps its low 8
    /// bits and becomes 44, and -1 becomes 255. SetScale casts the same way.
    /// </summary>
    public void SetPrecision(Int16 value)
    {
      (parameter as IDbDataParameter).Precision = (byte)value;
    }

    public Int16 GetScale()
    {
      return (parameter as IDbDataParameter).Scale;
    }

    public void SetScale(Int16 value)
    {
      (parameter as IDbDataParameter).Scale = (byte)value;
    }

    public int GetSize()
    {
      return (parameter as IDbDataParameter).Size;
    }

    public void SetSize(int value)
    {
      (parameter as IDbDataParameter).Size = value;
    }

    /// <summary>
    /// Clear stores DBNull.Value, not null. GetIsDBNull treats both as null, while the
    /// ToString-based getters throw on null but return an empty string for DBNull.
    /// </summary>
    public void Clear()
    {
      parameter.Value = DBNull.Value;
    }

    public bool GetIsDBNull()
    {
      return (((parameter.Value == null) || (parameter.Value == DBNull.Value)));
    }

    public bool GetBoolean()
    {
      return Convert.ToBoolean(parameter.Value);
    }

    public void SetBoolean(bool value)
    {
      parameter.Value = value;
    }

    public byte GetByte()
    {
      return Convert.ToByte(parameter.Value);
    }

    public void SetByte(byte value)
    {
      parameter.Value = value;
    }

    public UInt16 GetUInt16()
    {
      return Convert.ToUInt16(parameter.Value);
    }

    public void SetUInt16(UInt16 value)
    {
      parameter.Value = value;
    }

    public UInt32 GetUInt32()
    {
      return Convert.ToUInt32(parameter.Value);
    }

    public void SetUInt32(UInt32 value)
    {
      parameter.Value = value;
    }

    public UInt64 GetUInt64()
    {
      return Convert.ToUInt64(parameter.Value);
    }

    public void SetUInt64(UInt64 value)
    {
      parameter.Value = value;
    }

    public SByte GetSByte()
    {
      return Convert.ToSByte(parameter.Value);
    }

    public void SetSByte(SByte value)
    {
      parameter.Value = value;
    }

    public Int16 GetInt16()
    {
      return Convert.ToInt16(parameter.Value);
    }

    public void SetInt16(Int16 value)
    {
      parameter.Value = value;
    }

    public int GetInt32()
    {
      return Convert.ToInt32(parameter.Value);
    }

    public void SetInt32(int value)
    {
      parameter.Value = value;
    }

    public Int64 GetInt64()
    {
      return Convert.ToInt64(parameter.Value);
    }

    public void SetInt64(Int64 value)
    {
      parameter.Value = value;
    }

    public float GetFloat()
    {
      return (float)Convert.ToDouble(parameter.Value);
    }

    /// <summary>
    /// With DbType Decimal, the float is stored as a decimal so that Value matches the declared
    /// type; Convert.ToDecimal keeps at most seven significant digits of a float. SetDouble follows
    /// the same rule with up to fifteen digits.
    /// </summary>
    public void SetFloat(float value)
    {
      switch (parameter.DbType)
      {
        case DbType.Decimal:
          parameter.Value = Convert.ToDecimal(value);
          return;
      }
      parameter.Value = value;
    }

    public double GetDouble()
    {
      return Convert.ToDouble(parameter.Value);
    }

    public void SetDouble(double value)
    {
      switch (parameter.DbType)
      {
        case DbType.Decimal:
          parameter.Value = Convert.ToDecimal(value);
          return;
      }
      parameter.Value = value;
    }

    /// <summary>
    /// Formats and parses with the same WrappedNumberFormatInfo.NumberFormat, so a string returned
    /// here parses back in SetDecimal; the Currency pair works the same way.
    /// </summary>
    public string GetDecimal()
    {
      return Convert.ToString(parameter.Value, WrappedNumberFormatInfo.NumberFormat);
    }

    public void SetDecimal(string value)
    {
      parameter.Value = decimal.Parse(value, WrappedNumberFormatInfo.NumberFormat);
    }

    public string GetCurrency()
    {
      return Convert.ToString(parameter.Value, WrappedNumberFormatInfo.NumberFormat);
    }

    public void SetCurrency(string value)
    {
      parameter.Value = decimal.Parse(value, WrappedNumberFormatInfo.NumberFormat);
    }

    public System.DateTime GetDateTime()
    {
      return Convert.ToDateTime(parameter.Value);
    }

    public void SetDateTime(System.DateTime value)
    {
      parameter.Value = value;
    }

    public Int64 GetCharpTicks()
    {
      return GetDateTime().Ticks;
    }

    public void SetCharpTicks(Int64 value)
    {
      SetDateTime(new System.DateTime(value));
    }

    /// <summary>
    /// tz counts minutes, built from Hours and Minutes: +05:30 gives 330, and -03:30 gives -180 +
    /// -30 = -210. The direct cast throws InvalidCastException when Value is not a DateTimeOffset,
    /// DBNull included.
    /// </summary>
    public System.DateTime GetDateTimeOffset(out Int32 tz)
    {
      System.DateTimeOffset value = (DateTimeOffset)parameter.Value;
      System.TimeSpan span = value.Offset;
      tz = span.Hours * 60 + span.Minutes;
      return value.DateTime;
    }

    public void SetDateTimeOffset(System.DateTime value, Int32 tz)
    {
      // Integer division and remainder both truncate toward zero, so -210 splits into -3 hours and
      // -30 minutes and round-trips with GetDateTimeOffset.
      System.TimeSpan span = new System.TimeSpan(tz / 60, tz % 60, 0);
      parameter.Value = new DateTimeOffset(value, span);
    }

    public Int64 GetCharpTicksOffset(out Int32 tz)
    {
      return GetDateTimeOffset(out tz).Ticks;
    }

    public void SetCharpTicksOffset(Int64 value, Int32 tz)
    {
      SetDateTimeOffset(new DateTime(value), tz);
    }

    public string GetAnsiString()
    {
      return parameter.Value.ToString();
    }

    /// <summary>
    /// A null argument is stored as an empty string, not DBNull; Clear is the call that sets a
    /// null. SetString applies the same rule.
    /// </summary>
    public void SetAnsiString(string value)
    {
      if (value != null)
        parameter.Value = value;
      else
        parameter.Value = "";
    }

    public string GetString()
    {
      return parameter.Value.ToString();
    }

    public void SetString(string value)
    {
      if (value != null)
        parameter.Value = value;
      else
        parameter.Value = "";
    }

    public string GetGuid()
    {
      return parameter.Value.ToString();
    }

    /// <summary>
    /// Guid.Parse throws FormatException on text that is not a Guid, before Value is touched.
    /// </summary>
    public void SetGuid(string value)
    {
      parameter.Value = System.Guid.Parse(value);
    }

    public string GetXML()
    {
      return parameter.Value.ToString();
    }

    /// <summary>
    /// The text is parsed into an XmlDocument before the assignment, so malformed XML throws from
    /// LoadXml and Value keeps its previous content.
    /// </summary>
    public void SetXML(string value)
    {
      System.Xml.XmlDocument document = new System.Xml.XmlDocument();
      document.LoadXml(value);
      parameter.Value = document;
    }

    /// <summary>
    /// A direct cast, so a Value that is not a byte array, DBNull included, throws
    /// InvalidCastException.
    /// </summary>
    public byte[] GetBytes()
    {
      return (byte[])parameter.Value;
    }

    public void SetBytes(byte[] value)
    {
      parameter.Value = value;
    }
  }
}
