/*
 * Converts connection-string option values to bool, int, long or string. Each method first passes
 * the value to Utils.CheckArgumentNull. A conversion failure is wrapped in an
 * InvalidOperationException whose message names the value's type and the target type, with the
 * original exception kept as the inner exception.
 */
using System;

namespace Devart.Common
{
  internal sealed class DbConnectionStringUtil
  {
    private DbConnectionStringUtil()
    {
    }

    internal static bool ConvertToBoolean(object value)
    {
      Utils.CheckArgumentNull(value, "value");
      if (value is string)
      {
        if (Utils.CompareInvariant((string) value, "true") || Utils.CompareInvariant((string) value, "yes"))
          return true;
        else if (Utils.CompareInvariant((string) value, "false") || Utils.CompareInvariant((string) value, "no"))
          return false;
        else
        {
          // Only when the untrimmed text matches none of the four words is it trimmed and compared
          // again, so " yes " still gives true.
          string strValue = ((string)value).Trim();
          if (Utils.CompareInvariant(strValue, "true") || Utils.CompareInvariant(strValue, "yes"))
            return true;
          else if (Utils.CompareInvariant(strValue, "false") || Utils.CompareInvariant(strValue, "no"))
            return false;
          // Any other text goes to bool.Parse untrimmed, outside the try block, so its exception
          // is not wrapped.
          return bool.Parse((string) value);
        }
      }
      // Non-string values go through Convert.ToBoolean, so numbers map zero to false and any other
      // value to true.
      try { return Convert.ToBoolean(value); }
      catch (Exception ex) { throw new InvalidOperationException(Res.GetString("ConvertFailed", value.GetType(), typeof(bool)), ex); }
    }

    internal static int ConvertToInt32(object value)
    {
      Utils.CheckArgumentNull(value, "value");
      try { return Convert.ToInt32(value); }
      catch (Exception ex) { throw new InvalidOperationException(Res.GetString("ConvertFailed", value.GetType(), typeof(int)), ex); }
    }

    internal static long ConvertToInt64(object value)
    {
      Utils.CheckArgumentNull(value, "value");
      try { return Convert.ToInt64(value); }
      catch (Exception ex) { throw new InvalidOperationException(Res.GetString("ConvertFailed", value.GetType(), typeof(long)), ex); }
    }

    internal static string ConvertToString(object value)
    {
      Utils.CheckArgumentNull(value, "value");
      // A value that does not implement IConvertible fails this cast and is reported like any
      // other conversion failure.
      try { return ((IConvertible)value).ToString(null); }
      catch (Exception ex) { throw new InvalidOperationException(Res.GetString("ConvertFailed", value.GetType(), typeof(string)), ex); }
    }
  }
}
