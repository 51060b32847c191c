namespace Devart.Data.Salesforce
{
  /// <summary>
  /// Raised by HeaderOptions with the connection-string keyword and the new value.
  /// </summary>
  internal delegate void HeaderOptionChangedHandler(string name, object value);
}
