namespace Devart.SchemaProvider.Common
{
  /// <summary>
  /// Connectivity/MetadataObjects.cs imports this namespace but uses none of its types; this
  /// empty class only makes the namespace exist.
  /// </summary>
  internal static class SchemaProviderCommon
  {
  }
}
