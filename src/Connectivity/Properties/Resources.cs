namespace Devart.Connectivity.Properties
{
  /// <summary>
  /// The resources of the connector services; ConnectorServices.cs imports this namespace and
  /// uses none of them yet.
  /// </summary>
  internal static class Resources
  {
  }
}
