using System;
using System.Data;
using System.Globalization;

namespace Devart.Connectivity
{
  /// <summary>
  /// Reads a value of a field as the field's type. Values come either typed or as the text the
  /// service sends (invariant numbers, ISO 8601 dates, "true"/"false", base64 for binary).
  /// </summary>
  internal class ConverterBase
  {
    protected static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;

    /// <summary>
    /// The value in the field's type; null becomes DBNull.
    /// </summary>
    public virtual object GetValue(object value)
    {
      // The base converter passes values through unchanged, and subclasses override this to
      // convert.
      return value ?? DBNull.Value;
    }

    /// <summary>
    /// This goes through the virtual GetValue, so a subclass's conversion applies before every
    /// typed getter. NULL throws InvalidCastException.
    /// </summary>
    protected object Typed(object value)
    {
      var result = GetValue(value);
      if (result is DBNull)
        throw new InvalidCastException("The value is NULL.");
      return result;
    }

    public virtual string GetString(object value)
    {
      var typed = Typed(value);
      if (typed is string)
        return (string)typed;
      if (typed is byte[])
        return Convert.ToBase64String((byte[])typed);
      // The "o" round-trip format keeps the fraction of a second and the kind, so ParseDateTime
      // can read the text back.
      if (typed is DateTime)
        return ((DateTime)typed).ToString("o", Invariant);
      return Convert.ToString(typed, Invariant);
    }

    public virtual bool GetBoolean(object value)
    {
      var typed = Typed(value);
      if (typed is string)
        return bool.Parse((string)typed);
      return Convert.ToBoolean(typed, Invariant);
    }

    /// <summary>
    /// The integer getters round a fractional value to the nearest integer, and halves go to the
    /// even neighbour: "2.5" gives 2 and "3.5" gives 4. A value out of range throws
    /// OverflowException.
    /// </summary>
    public virtual byte GetByte(object value) { return Convert.ToByte(Number(value), Invariant); }

    public virtual short GetInt16(object value) { return Convert.ToInt16(Number(value), Invariant); }

    public virtual int GetInt32(object value) { return Convert.ToInt32(Number(value), Invariant); }

    public virtual long GetInt64(object value) { return Convert.ToInt64(Number(value), Invariant); }

    public virtual float GetFloat(object value) { return Convert.ToSingle(Number(value), Invariant); }

    public virtual double GetDouble(object value) { return Convert.ToDouble(Number(value), Invariant); }

    public virtual decimal GetDecimal(object value) { return Convert.ToDecimal(Number(value), Invariant); }

    public virtual char GetChar(object value)
    {
      string text = GetString(value);
      // An empty text has no first character to return.
      if (text.Length == 0)
        throw new InvalidCastException("The value is empty.");
      return text[0];
    }

    public virtual Guid GetGuid(object value)
    {
      var typed = Typed(value);
      return typed is Guid ? (Guid)typed : Guid.Parse(Convert.ToString(typed, Invariant));
    }

    public virtual DateTime GetDateTime(object value)
    {
      var typed = Typed(value);
      if (typed is DateTime)
        return (DateTime)typed;
      if (typed is string)
        return ParseDateTime((string)typed);
      return Convert.ToDateTime(typed, Invariant);
    }

    public virtual byte[] GetBytes(object value)
    {
      var typed = Typed(value);
      if (typed is byte[])
        return (byte[])typed;
      // A non-binary value is read as base64 text. Text that is not base64 throws FormatException.
      return Convert.FromBase64String(Convert.ToString(typed, Invariant));
    }

    /// <summary>
    /// Text numbers are read invariant, so "1.5" is 1.5 and "3.0" can be read as an integer.
    /// </summary>
    private object Number(object value)
    {
      var typed = Typed(value);
      var text = typed as string;
      if (text == null)
        return typed;
      // Boolean texts read as 1 and 0, so a "true" field can be read as a number.
      if (text.Equals("true", StringComparison.OrdinalIgnoreCase))
        return 1;
      if (text.Equals("false", StringComparison.OrdinalIgnoreCase))
        return 0;
      decimal d;
      // Decimal is tried first to keep the digits exact, so "0.1" stays 0.1. Text outside
      // decimal's range, such as "1e300", falls back to double.
      if (decimal.TryParse(text, NumberStyles.Float, Invariant, out d))
        return d;
      return double.Parse(text, NumberStyles.Float, Invariant);
    }

    /// <summary>
    /// A date-time with a zone ("2024-01-31T10:00:00.000Z") is given in UTC; a plain date
    /// ("2024-01-31") as that date.
    /// </summary>
    internal static DateTime ParseDateTime(string text)
    {
      // Ten characters or fewer must be exactly yyyy-MM-dd, or ParseExact throws. The result's
      // kind is Unspecified.
      if (text.Length <= 10)
        return DateTime.ParseExact(text, "yyyy-MM-dd", Invariant, DateTimeStyles.None);
      // Text without a zone is taken as UTC, and an offset is converted. For example, 12:00+02:00
      // becomes 10:00 with kind Utc.
      return DateTime.Parse(text, Invariant, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal);
    }

    internal static long CopyBytes(byte[] data, long fieldOffset, byte[] buffer, int bufferOffset, int length)
    {
      // A null buffer asks for the total length, as IDataRecord.GetBytes does.
      if (buffer == null)
        return data.Length;
      // An offset past the end copies nothing. For example, 10 bytes read from offset 8 with
      // length 5 copy 2 bytes.
      long count = Math.Max(0, Math.Min(length, data.Length - fieldOffset));
      if (count > 0)
        Array.Copy(data, fieldOffset, buffer, bufferOffset, count);
      return count;
    }

    internal static long CopyChars(string data, long fieldOffset, char[] buffer, int bufferOffset, int length)
    {
      if (buffer == null)
        return data.Length;
      long count = Math.Max(0, Math.Min(length, data.Length - fieldOffset));
      if (count > 0)
        data.CopyTo((int)fieldOffset, buffer, bufferOffset, (int)count);
      return count;
    }
  }

  internal sealed class StringConverter : ConverterBase
  {
    public override object GetValue(object value)
    {
      if (value == null || value is DBNull)
        return DBNull.Value;
      if (value is string)
        return value;
      // Non-string values become text through the base rules: base64 for bytes and the round-trip
      // format for dates.
      return base.GetString(value);
    }
  }

  internal sealed class BooleanConverter : ConverterBase
  {
    public override object GetValue(object value)
    {
      // Text is parsed before the null checks, and an empty string throws FormatException.
      if (value is string)
        return bool.Parse((string)value);
      return value == null || value is DBNull ? DBNull.Value : (object)Convert.ToBoolean(value, Invariant);
    }
  }

  /// <summary>
  /// Numbers: the value as the field's numeric type.
  /// </summary>
  internal sealed class NumberConverter : ConverterBase
  {
    /// <summary>
    /// The plain converter passes values through, so its typed getters work on the raw value. Using
    /// them does not recurse into this GetValue.
    /// </summary>
    private static readonly ConverterBase raw = new ConverterBase();
    private readonly DbType dbType;

    public NumberConverter(DbType dbType)
    {
      this.dbType = dbType;
    }

    public override object GetValue(object value)
    {
      if (value == null || value is DBNull)
        return DBNull.Value;
      switch (dbType)
      {
        case DbType.Byte: return raw.GetByte(value);
        case DbType.Int16: return raw.GetInt16(value);
        case DbType.Int32: return raw.GetInt32(value);
        case DbType.Int64: return raw.GetInt64(value);
        case DbType.Single: return raw.GetFloat(value);
        case DbType.Decimal:
        case DbType.Currency:
        case DbType.VarNumeric: return raw.GetDecimal(value);
        // Double, and any other numeric DbType not listed above, is read as double.
        default: return raw.GetDouble(value);
      }
    }
  }

  internal sealed class DateTimeConverter : ConverterBase
  {
    private readonly bool dateOnly;

    public DateTimeConverter(bool dateOnly)
    {
      this.dateOnly = dateOnly;
    }

    public override object GetValue(object value)
    {
      if (value == null || value is DBNull)
        return DBNull.Value;
      DateTime result = value is string ? ParseDateTime((string)value) : Convert.ToDateTime(value, Invariant);
      // For a zoned value, the date is taken after conversion to UTC.
      return dateOnly ? result.Date : result;
    }
  }

  /// <summary>
  /// A time of day ("10:30:00.000Z") as a TimeSpan.
  /// </summary>
  internal sealed class TimeConverter : ConverterBase
  {
    public override object GetValue(object value)
    {
      if (value == null || value is DBNull)
        return DBNull.Value;
      if (value is TimeSpan)
        return value;
      if (value is DateTime)
        return ((DateTime)value).TimeOfDay;
      // The trailing Z is dropped because TimeSpan.Parse does not accept it. So "10:30:00.000Z"
      // becomes 10:30.
      string text = Convert.ToString(value, Invariant).TrimEnd('Z');
      return TimeSpan.Parse(text, Invariant);
    }

    public override DateTime GetDateTime(object value)
    {
      // The time of day is placed on DateTime.MinValue's date.
      return DateTime.MinValue.Add((TimeSpan)Typed(value));
    }
  }

  internal sealed class BinaryConverter : ConverterBase
  {
    public override object GetValue(object value)
    {
      if (value == null || value is DBNull)
        return DBNull.Value;
      if (value is byte[])
        return value;
      return Convert.FromBase64String(Convert.ToString(value, Invariant));
    }
  }

  internal static class ConverterFactory
  {
    private static readonly ConverterBase StringConverter = new StringConverter();
    private static readonly ConverterBase BooleanConverter = new BooleanConverter();
    private static readonly ConverterBase DateConverter = new DateTimeConverter(true);
    private static readonly ConverterBase DateTimeConverter = new DateTimeConverter(false);
    private static readonly ConverterBase TimeConverter = new TimeConverter();
    private static readonly ConverterBase BinaryConverter = new BinaryConverter();
    private static readonly ConverterBase ObjectConverter = new ConverterBase();

    public static ConverterBase GetConverter(DbType dbType)
    {
      switch (dbType)
      {
        case DbType.AnsiString:
        case DbType.AnsiStringFixedLength:
        case DbType.String:
        case DbType.StringFixedLength:
        case DbType.Xml:
          return StringConverter;
        case DbType.Boolean:
          return BooleanConverter;
        case DbType.Byte:
        case DbType.Int16:
        case DbType.Int32:
        case DbType.Int64:
        case DbType.Single:
        case DbType.Double:
        case DbType.Decimal:
        case DbType.Currency:
        case DbType.VarNumeric:
          // A new instance is made on each call because it carries its DbType. The other
          // converters hold no per-type state and are shared.
          return new NumberConverter(dbType);
        case DbType.Date:
          return DateConverter;
        case DbType.DateTime:
        case DbType.DateTime2:
          return DateTimeConverter;
        case DbType.Time:
          return TimeConverter;
        case DbType.Binary:
          return BinaryConverter;
        default:
          // Any other DbType gets values passed through unchanged.
          return ObjectConverter;
      }
    }
  }
}
