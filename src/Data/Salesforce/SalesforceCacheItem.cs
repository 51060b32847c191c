namespace Devart.Data.Salesforce
{
  /// <summary>
  /// The unit of a cache refresh interval.
  /// </summary>
  internal enum RefreshIntervalUnit
  {
    Second,
    Minute,
    Hour
  }

  /// <summary>
  /// A cached table, as SalesforceCache takes and reports it.
  /// </summary>
  internal sealed class SalesforceCacheItem
  {
    public string TableName { get; set; }
  }
}
