using System;
using System.Data;
using System.Globalization;

namespace Devart.Data.SQLite
{
  /// <summary>
  /// Type mapping between .NET / DbType and the engine's storage classes.
  /// </summary>
  internal static class SQLiteUtils
  {
    public static SQLiteType DbTypeToSQLiteType(DbType type)
    {
      switch (type)
      {
        case DbType.Boolean:
        case DbType.Byte:
        case DbType.SByte:
        case DbType.Int16:
        case DbType.Int32:
        case DbType.Int64:
        case DbType.UInt16:
        case DbType.UInt32:
        case DbType.UInt64:
          // Every integral and Boolean type is stored as a 64-bit integer, and Convert turns true
          // into 1.
          return SQLiteType.Int64;
        case DbType.Single:
        case DbType.Double:
          return SQLiteType.Double;
        case DbType.Binary:
          return SQLiteType.Blob;
        // Decimal, Guid, dates, times and strings are stored as text.
        default:
          return SQLiteType.Text;
      }
    }

    public static SQLiteType TypeToSQLiteType(Type type)
    {
      // byte[] is checked before the switch because its type code is Object, which would otherwise
      // give Text.
      if (type == typeof(byte[]))
        return SQLiteType.Blob;
      switch (Type.GetTypeCode(type))
      {
        case TypeCode.Boolean:
        case TypeCode.Byte:
        case TypeCode.SByte:
        case TypeCode.Int16:
        case TypeCode.Int32:
        case TypeCode.Int64:
        case TypeCode.UInt16:
        case TypeCode.UInt32:
        case TypeCode.UInt64:
          return SQLiteType.Int64;
        case TypeCode.Single:
        case TypeCode.Double:
          return SQLiteType.Double;
        default:
          return SQLiteType.Text;
      }
    }
  }

  internal static class SQLiteUtilsInternal
  {
    public static DbType SQLiteTypeToDbType(SQLiteType type)
    {
      switch (type)
      {
        case SQLiteType.Int64:
          return DbType.Int64;
        case SQLiteType.Double:
          return DbType.Double;
        case SQLiteType.Blob:
          return DbType.Binary;
        default:
          return DbType.String;
      }
    }

    /// <summary>
    /// The value as the storage class stores it: Int64, Double, String or byte[]. Dates and times
    /// take the text form that Microsoft.Data.Sqlite writes, so they compare with stored ones.
    /// </summary>
    public static object ObjectToSQLiteValue(object value, SQLiteType type)
    {
      // Null and DBNull come back unchanged for every storage class.
      if (value == null || value is DBNull)
        return value;
      switch (type)
      {
        case SQLiteType.Int64:
          // Convert rounds to even, so 2.5 gives 2 and 3.5 gives 4. A UInt64 above Int64.MaxValue
          // throws OverflowException.
          return Convert.ToInt64(value, CultureInfo.InvariantCulture);
        case SQLiteType.Double:
          return Convert.ToDouble(value, CultureInfo.InvariantCulture);
        case SQLiteType.Blob:
          if (value is Guid)
            return ((Guid)value).ToByteArray();
          // A Blob value other than a Guid must already be byte[], or the cast throws.
          return (byte[])value;
        default:
          if (value is DateTime)
            return ((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss.FFFFFFF", CultureInfo.InvariantCulture);
          if (value is DateTimeOffset)
            return ((DateTimeOffset)value).ToString("yyyy-MM-dd HH:mm:ss.FFFFFFFzzz", CultureInfo.InvariantCulture);
          if (value is TimeSpan)
            return ((TimeSpan)value).ToString("c", CultureInfo.InvariantCulture);
          if (value is byte[])
            return Convert.ToBase64String((byte[])value);
          return Convert.ToString(value, CultureInfo.InvariantCulture);
      }
    }
  }
}
