using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace Devart.Common
{
  /// <summary>
  /// Small helpers shared by the provider classes.
  /// </summary>
  internal static class Utils
  {
    public static void CheckArgumentNull(object value, string name)
    {
      if (value == null)
        throw new ArgumentNullException(name);
    }

    /// <summary>
    /// Compares two strings with the invariant culture, ignoring case.
    /// </summary>
    public static bool CompareInvariant(string a, string b)
    {
      return string.Compare(a, b, true, CultureInfo.InvariantCulture) == 0;
    }

    /// <summary>
    /// Null and the empty string compare equal.
    /// </summary>
    public static bool Compare(string a, string b, bool ignoreCase)
    {
      return string.Equals(a ?? "", b ?? "", ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal);
    }

    /// <summary>
    /// A Hashtable keyed by strings; with caseInsensitive, keys that differ only in case are the same.
    /// </summary>
    public static Hashtable CreateHashtable(bool caseInsensitive)
    {
      return caseInsensitive ? new Hashtable(StringComparer.OrdinalIgnoreCase) : new Hashtable();
    }

    public static bool IsEmpty(string value)
    {
      return string.IsNullOrEmpty(value);
    }

    /// <summary>
    /// True for null and DBNull.
    /// </summary>
    public static bool IsNull(object value)
    {
      return value == null || value is DBNull;
    }

    public static bool IsNumber(string value)
    {
      double d;
      return !string.IsNullOrEmpty(value) && double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out d);
    }

    /// <summary>
    /// Splits a list of names on the given separators (";" and "," when null), trimming each item
    /// and dropping empty ones.
    /// </summary>
    public static string[] SplitItems(string value, char[] separators)
    {
      if (string.IsNullOrEmpty(value))
        return new string[0];
      List<string> items = new List<string>();
      foreach (string item in value.Split(separators ?? new char[] { ';', ',' }))
      {
        string s = item.Trim();
        if (s.Length > 0)
          items.Add(s);
      }
      return items.ToArray();
    }

    public static bool TryGetValue(Hashtable table, string key, out object value)
    {
      value = key == null ? null : table[key];
      return value != null;
    }
  }
}
