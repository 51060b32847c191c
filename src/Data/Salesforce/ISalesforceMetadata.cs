namespace Devart.Data.Salesforce
{
  internal interface ISalesforceMetadata
  {
    /// <summary>
    /// The report as a read-only object whose fields are its detail columns.
    /// </summary>
    SalesforceReportMetadataObject GetReportObject(string reportId);

    /// <summary>
    /// The fields of the object that have picklist values.
    /// </summary>
    PicklistColumn[] GetPicklistColumns(string objectName);
  }
}
