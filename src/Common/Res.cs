using System.Globalization;
using System.Resources;

namespace Devart.Common
{
  /// <summary>
  /// Messages of the common classes, read from the embedded Devart.Common.Res resources.
  /// </summary>
  internal static class Res
  {
    internal const string Loader_ReadonlySource = "Loader_ReadonlySource";

    private static readonly ResourceManager strings = new ResourceManager("Devart.Common.Res", typeof(Res).Assembly);

    internal static string GetString(string name)
    {
      return strings.GetString(name, CultureInfo.InvariantCulture);
    }

    internal static string GetString(string name, params object[] args)
    {
      return string.Format(CultureInfo.InvariantCulture, GetString(name), args);
    }
  }
}
