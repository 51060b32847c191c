namespace Devart.Data.Salesforce
{
  internal partial class SalesforceConnection
  {
    /// <summary>
    /// The parsed connection string, typed; null while no connection string is set.
    /// </summary>
    internal new SalesforceConnectionOptions ConnectionOptions
    {
      get { return (SalesforceConnectionOptions)base.ConnectionOptions; }
    }
  }
}
