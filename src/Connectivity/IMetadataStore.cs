namespace Devart.Connectivity
{
  /// <summary>
  /// Keeps the service metadata as strings under keys between sessions.
  /// </summary>
  public interface IMetadataStore
  {
    string GetString(string key);

    void PutString(string key, string value);
  }
}
