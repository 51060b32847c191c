namespace Devart.Data.Salesforce
{
  /// <summary>
  /// The loader message keys under the names that SalesforceLoader uses.
  /// </summary>
  internal partial class SalesforceRes
  {
    internal const string SalesforceLoader_CallingMethod = "SalesforceLoader_CallingMethod";
    internal const string SalesforceLoader_ChangingProperty = "SalesforceLoader_ChangingProperty";
    internal const string SalesforceLoader_CloseFailed = "SalesforceLoader_CloseFailed";
    internal const string SalesforceLoader_ColumnNotExternalId = "SalesforceLoader_ColumnNotExternalId";
    internal const string SalesforceLoader_ColumnNotFKColumn = "SalesforceLoader_ColumnNotFKColumn";
    internal const string SalesforceLoader_ColumnNotLookupId = "SalesforceLoader_ColumnNotLookupId";
    internal const string SalesforceLoader_GetResultsFailed = "SalesforceLoader_GetResultsFailed";
    internal const string SalesforceLoader_GetResultsInvalidBatch = "SalesforceLoader_GetResultsInvalidBatch";
    internal const string SalesforceLoader_GetResultsInvalidState = "SalesforceLoader_GetResultsInvalidState";
    internal const string SalesforceLoader_InvalidBufferSize = "SalesforceLoader_InvalidBufferSize";
    internal const string SalesforceLoader_MarkColumnAsExternalId = "SalesforceLoader_MarkColumnAsExternalId";
    internal const string SalesforceLoader_NextRowFailed = "SalesforceLoader_NextRowFailed";
    internal const string SalesforceLoader_OpenFailed = "SalesforceLoader_OpenFailed";
  }
}
