using System;
using Devart.Connectivity;
using Devart.Connectivity.Sql;

namespace Devart.Data.Salesforce
{
  /// <summary>
  /// The Salesforce session: partner SOAP calls, report REST calls, Bulk API calls and the SQL
  /// operations over them.
  /// </summary>
  internal interface ISalesforceService : ISqlConnectorService, IService
  {
    new IServiceCache Cache { get; }

    new IServiceMetadata Metadata { get; }

    /// <summary>
    /// Keeps the "__c" suffix of custom object and field names.
    /// </summary>
    bool PreserveNames { get; }

    /// <summary>
    /// Leaves NULL and empty values out of inserts and updates instead of setting fields to null.
    /// </summary>
    bool IgnoreBlankValues { get; }

    /// <summary>
    /// The timeout of a call, in seconds.
    /// </summary>
    int SendTimeout { set; }
  }
}
