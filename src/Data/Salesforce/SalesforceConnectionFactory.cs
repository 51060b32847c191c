using System;
using Devart.Common;
using Devart.Connectivity;

namespace Devart.Data.Salesforce
{
  /// <summary>
  /// Makes the Salesforce options and sessions; one instance serves every SalesforceConnection, so
  /// they share its pools.
  /// </summary>
  internal sealed class SalesforceConnectionFactory : SqlShimConnectionFactory
  {
    public static readonly SalesforceConnectionFactory SingletonInstance = new SalesforceConnectionFactory();

    private SalesforceConnectionFactory()
    {
    }

    public override DbConnectionOptions CreateConnectionOptions(string connectionString)
    {
      return new SalesforceConnectionOptions(connectionString);
    }

    protected override IService CreateService(SqlShimConnectionOptions options)
    {
      return new SalesforceService((SalesforceConnectionOptions)options, SqlShimConnection.UserAgent);
    }
  }
}
