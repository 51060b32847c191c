/*
 * Maps CLR types to System.Data.DbType codes, returned as ushort numbers. The lookup table is
 * built on the first call to TypeToDbType, under a lock, and is only read after that. A type that
 * has no entry gives 65535.
 */
using System;
using System.Data;
using System.Collections.Generic;

namespace Devart.AdoNetWrapper
{
  class AdoNetTypeConverter
  {
    /// <summary>
    /// Stays null until the first TypeToDbType call runs Init, and is never changed after that.
    /// </summary>
    private static Dictionary<Type, DbType> typeMap;
    private static readonly object initLock = new object();
    private static void Init()
    {
      typeMap = new Dictionary<Type, DbType>();
      typeMap[typeof(byte)] = System.Data.DbType.Byte;
      typeMap[typeof(sbyte)] = System.Data.DbType.SByte;
      typeMap[typeof(Int16)] = System.Data.DbType.Int16;
      // typeof(Int16) and typeof(short) are the same Type, so this line writes the same key and
      // value again.
      typeMap[typeof(short)] = System.Data.DbType.Int16;
      typeMap[typeof(ushort)] = System.Data.DbType.UInt16;
      typeMap[typeof(int)] = System.Data.DbType.Int32;
      typeMap[typeof(uint)] = System.Data.DbType.UInt32;
      typeMap[typeof(long)] = System.Data.DbType.Int64;
      typeMap[typeof(ulong)] = System.Data.DbType.UInt64;
      typeMap[typeof(float)] = System.Data.DbType.Single;
      typeMap[typeof(double)] = System.Data.DbType.Double;
      typeMap[typeof(decimal)] = System.Data.DbType.Decimal;
      typeMap[typeof(bool)] = System.Data.DbType.Boolean;
      typeMap[typeof(string)] = System.Data.DbType.String;
      typeMap[typeof(char)] = System.Data.DbType.StringFixedLength;
      typeMap[typeof(Guid)] = System.Data.DbType.Guid;
      typeMap[typeof(DateTime)] = System.Data.DbType.DateTime;
      typeMap[typeof(DateTimeOffset)] = System.Data.DbType.DateTimeOffset;
      typeMap[typeof(byte[])] = System.Data.DbType.Binary;
      // A nullable type such as int? is a different Type object from int, so it needs its own
      // entry. Looking up int does not find int?.
      typeMap[typeof(byte?)] = System.Data.DbType.Byte;
      typeMap[typeof(sbyte?)] = System.Data.DbType.SByte;
      typeMap[typeof(short?)] = System.Data.DbType.Int16;
      typeMap[typeof(ushort?)] = System.Data.DbType.UInt16;
      typeMap[typeof(int?)] = System.Data.DbType.Int32;
      typeMap[typeof(uint?)] = System.Data.DbType.UInt32;
      typeMap[typeof(long?)] = System.Data.DbType.Int64;
      typeMap[typeof(ulong?)] = System.Data.DbType.UInt64;
      typeMap[typeof(float?)] = System.Data.DbType.Single;
      typeMap[typeof(double?)] = System.Data.DbType.Double;
      typeMap[typeof(decimal?)] = System.Data.DbType.Decimal;
      typeMap[typeof(bool?)] = System.Data.DbType.Boolean;
      typeMap[typeof(char?)] = System.Data.DbType.StringFixedLength;
      typeMap[typeof(Guid?)] = System.Data.DbType.Guid;
      typeMap[typeof(DateTime?)] = System.Data.DbType.DateTime;
      typeMap[typeof(DateTimeOffset?)] = System.Data.DbType.DateTimeOffset;        
    }

    /// <summary>
    /// Returns the DbType enum value widened to ushort. For example, typeof(int?) gives
    /// DbType.Int32. Any type not in the map returns 65535, including enums and nullable types not
    /// listed. A null type makes TryGetValue throw ArgumentNullException.
    /// </summary>
    internal static ushort TypeToDbType(Type type)
    {
      // Every caller passes this lock before reading. So a caller either builds the map or sees
      // one that Init has fully filled, and the read below can run outside the lock.
      lock (initLock)
        if (typeMap == null)
          Init();
      DbType dbType;
      if (typeMap.TryGetValue(type, out dbType))
        return (ushort)dbType;
      else
        return 65535;
    }
  }
}
