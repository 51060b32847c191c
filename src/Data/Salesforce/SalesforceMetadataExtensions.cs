/*
 * Adds GetSfType, which maps a metadata field's DbType to a SalesforceType with the shared
 * converter.
 */
using Devart.Connectivity;

namespace Devart.Data.Salesforce
{
  internal static class SalesforceMetadataExtensions
  {
    internal static SalesforceType GetSfType(this IMetadataObjectField mdField)
    {
      return SalesforceUtils.DbTypeToSalesforceType(mdField.DbType);
    }
  }
}
