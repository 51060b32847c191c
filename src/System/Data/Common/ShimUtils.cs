namespace System.Data.Common
{
  internal static class ShimUtils
  {
    /// <summary>
    /// The text with every character that a URI (or a header value) can't hold as is escaped.
    /// </summary>
    internal static string EscapeDataString(string text)
    {
      return Uri.EscapeDataString(text ?? string.Empty);
    }
  }
}
