using System;
using System.IO;

namespace Devart.Data
{
  /// <summary>
  /// Quoting of names with double quotes, as the SQL parser reads them.
  /// </summary>
  internal static class SqlShimUtils
  {
    private static readonly Lazy<bool> caseSensitiveFileSystem = new Lazy<bool>(() =>
    {
      string temp = Path.GetTempPath();
      return !Directory.Exists(temp.ToUpperInvariant()) || !Directory.Exists(temp.ToLowerInvariant());
    });

    public static bool IsCaseSensitiveFileSystem
    {
      get { return caseSensitiveFileSystem.Value; }
    }

    public static bool IsQuoted(string name)
    {
      return name != null && name.Length >= 2 && name[0] == '"' && name[name.Length - 1] == '"';
    }

    /// <summary>
    /// A name needs quotes unless it is a plain identifier: a letter or _, then letters, digits or _.
    /// </summary>
    public static bool NeedQuote(string name)
    {
      if (string.IsNullOrEmpty(name))
        return false;
      if (!(char.IsLetter(name[0]) || name[0] == '_'))
        return true;
      foreach (char c in name)
        if (!(char.IsLetterOrDigit(c) || c == '_'))
          return true;
      return false;
    }

    public static string QuoteIfNeed(string name)
    {
      return NeedQuote(name) ? "\"" + name + "\"" : name;
    }

    /// <summary>
    /// Drops the quotes of a quoted name, turning doubled quotes inside into one.
    /// </summary>
    public static string UnQuote(string name)
    {
      if (!IsQuoted(name))
        return name;
      return name.Substring(1, name.Length - 2).Replace("\"\"", "\"");
    }
  }
}
