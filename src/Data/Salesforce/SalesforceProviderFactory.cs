/*
 * A provider factory whose Create methods hand out a new connection, command, builder, adapter or
 * parameter object on every call. GetService fetches an entity service once, on the first request,
 * and keeps it in a static field. Every instance and every requested service type then gets that
 * same object.
 */
using System.Data.Common;

namespace Devart.Data.Salesforce
{
  internal sealed class SalesforceProviderFactory : SqlShimProviderFactory
  {
    /// <summary>
    /// One shared factory instance, though more can still be constructed.
    /// </summary>
    public static SalesforceProviderFactory Instance = new SalesforceProviderFactory();

    static object entityService = null;

    public override DbConnection CreateConnection()
    {
      return new SalesforceConnection();
    }

    public override DbCommand CreateCommand()
    {
      return new SalesforceCommand();
    }

    public override DbConnectionStringBuilder CreateConnectionStringBuilder()
    {
      return new SalesforceConnectionStringBuilder();
    }

    public override DbDataAdapter CreateDataAdapter()
    {
      return new SalesforceDataAdapter();
    }

    public override DbParameter CreateParameter()
    {
      return new SalesforceParameter();
    }

    public override DbCommandBuilder CreateCommandBuilder()
    {
      return new SalesforceCommandBuilder();
    }

    protected override object GetService(System.Type serviceType)
    {
      // Lazy lookup on first request; serviceType is not consulted, so any type gets the cached
      // service.
      if (entityService == null)
      {
        entityService = SqlShimProviderFactory.GetEntityService("Salesforce", "3.0.17");
      }

      return entityService;
    }
  }
}
