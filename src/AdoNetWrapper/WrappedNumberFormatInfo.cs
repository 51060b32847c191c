using System.Globalization;

namespace Devart.AdoNetWrapper
{
  /// <summary>
  /// The WrappedNumberFormatInfo class is a wrapper for a NumberFormat CultureInfo class.
  /// </summary>
  /// 
  internal static class WrappedNumberFormatInfo
  {
    /// <summary>
    /// This is a clone, so setting DecimalSeparator changes only this shared copy and leaves the
    /// current culture alone; the clone is taken once, from whatever culture is current when the
    /// class first loads.
    /// </summary>
    static private NumberFormatInfo numberFormat = CultureInfo.CurrentCulture.NumberFormat.Clone() as NumberFormatInfo;

    /// <summary>
    /// Changes the current NumberDecimalSeparator.
    /// </summary>
    /// 
    internal static char DecimalSeparator
    {
      // The setter mutates the shared instance, so every caller that already holds NumberFormat
      // sees the new separator.
      set { numberFormat.NumberDecimalSeparator = value.ToString(); }
    }

    /// <summary>
    /// Gets a copy of the current NumberFormatInfo.
    /// </summary>
    /// 
    internal static NumberFormatInfo NumberFormat
    {
      get { return numberFormat; }
    }
  }
}
