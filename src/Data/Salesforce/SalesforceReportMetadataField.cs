using Devart.Connectivity;

namespace Devart.Data.Salesforce
{
  /// <summary>
  /// A detail column of a report: named by its label, with the column's API name.
  /// </summary>
  internal sealed class SalesforceReportMetadataField : MetadataField
  {
    internal string ApiName { get; set; }
  }
}
