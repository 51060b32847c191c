/*
 * Converts between ADO.NET DbType and SalesforceType, forwards identifier quoting to SqlShimUtils,
 * and sets a public property by name through reflection. The two type maps are not exact inverses,
 * because several DbTypes collapse into one SalesforceType, so a round trip can change the DbType.
 */
using System;
using System.Data;
using Devart.Common.LicenseSystem;
using System.Reflection;
using System.Security.Cryptography;

namespace Devart.Data.Salesforce
{
  internal static class SalesforceUtils
  {
    #region Public static members

    /// <summary>
    /// The quoting helpers only forward to SqlShimUtils.
    /// </summary>
    public static string QuoteIfNeed(string value)
    {
      return SqlShimUtils.QuoteIfNeed(value);
    }

    public static bool NeedQuote(string name)
    {
      return SqlShimUtils.NeedQuote(name);
    }

    public static string UnQuote(string value)
    {
      return SqlShimUtils.UnQuote(value);
    }

    /// <summary>
    /// Several inputs share one result. Int16, Int32 and Int64 all become Int, which maps back to
    /// Int32. Currency and Double become Double, and StringFixedLength becomes String. Any DbType
    /// not listed, such as Decimal or Guid, throws NotSupportedException.
    /// </summary>
    internal static SalesforceType DbTypeToSalesforceType(DbType dbType)
    {
      switch (dbType)
      {
        case DbType.String:
        case DbType.StringFixedLength:
          return SalesforceType.String;
        case DbType.Int16:
        case DbType.Int32:
        case DbType.Int64:
          return SalesforceType.Int;
        case DbType.DateTime:
          return SalesforceType.DateTime;
        case DbType.Date:
          return SalesforceType.Date;
        case DbType.Time:
          return SalesforceType.Time;
        case DbType.Currency:
        case DbType.Double:
          return SalesforceType.Double;
        case DbType.Boolean:
          return SalesforceType.Boolean;
        case DbType.Binary:
          return SalesforceType.Binary;
          case DbType.Byte:
          return SalesforceType.Byte;
        default:
          throw new NotSupportedException(string.Format("Unexpected DbType '{0}'.", dbType));
      }
    }

    /// <summary>
    /// Reverse map; any SalesforceType value not listed here throws NotImplementedException rather
    /// than NotSupportedException.
    /// </summary>
    internal static DbType SalesforceTypeToDbType(SalesforceType salesforceType)
    {
      switch (salesforceType)
      {
        case SalesforceType.String:
          return DbType.String;
        case SalesforceType.Binary:
          return DbType.Binary;
        case SalesforceType.Boolean:
          return DbType.Boolean;
        case SalesforceType.Byte:
          return DbType.Byte;
        case SalesforceType.Date:
          return DbType.Date;
        case SalesforceType.DateTime:
          return DbType.DateTime;
        case SalesforceType.Double:
          return DbType.Double;
        case SalesforceType.Int:
          return DbType.Int32;
        case SalesforceType.Time:
          return DbType.Time;
        default:
          throw new NotImplementedException(string.Format("Unexpected SalesforceType '{0}'.", salesforceType));
      }
    }

    /// <summary>
    /// Looks up a public property by name and sets it; an unknown name is silently ignored, while a
    /// null obj throws on GetType.
    /// </summary>
    internal static
    void SetProperty(object obj, string propName, object value)
    {
      var propInfo = obj.GetType().GetProperty(propName);
      if (propInfo != null)
        propInfo.SetValue(obj, value, null);
    }
    #endregion
  }
}
