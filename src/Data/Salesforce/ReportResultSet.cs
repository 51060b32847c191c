using System;
using System.Collections.Generic;
using System.Linq;
using Devart.Connectivity;
using Newtonsoft.Json.Linq;

namespace Devart.Data.Salesforce
{
  /// <summary>
  /// The detail rows of a report run: one row per factMap["T!T"].rows entry, one string column
  /// per detail column of the report (its label text), matched to the run's detailColumns by API
  /// name.
  /// </summary>
  internal sealed class ReportResultSet : MemoryRowReader
  {
    private readonly List<object[]> rows = new List<object[]>();
    private int next;

    /// <summary>
    /// Runs the report as it is saved.
    /// </summary>
    internal ReportResultSet(ISalesforceService service, string reportId, string body)
      : this(service, ((ISalesforceMetadata)service.Metadata).GetReportObject(reportId), reportId, body)
    {
    }

    /// <summary>
    /// Runs the report with the body that ReportQueryGenerator made (filters, date range, sort).
    /// </summary>
    internal ReportResultSet(ISalesforceService service, SalesforceReportMetadataObject mdReport, string reportId, string body)
      : base(mdReport.Fields.CreateFieldInfoCollection(), 0)
    {
      JObject result = service.RunReport(reportId, body);
      var apiNames = mdReport.Fields.Select(f => ((SalesforceReportMetadataField)f).ApiName).ToArray();
      var runColumns = result?["reportMetadata"]?["detailColumns"] as JArray;
      var positions = apiNames.Select(name => runColumns == null ? -1 :
        runColumns.Select((c, i) => new { Name = (string)c, Index = i }).Where(c => c.Name == name).Select(c => c.Index).DefaultIfEmpty(-1).First()).ToArray();

      var detailRows = result?["factMap"]?["T!T"]?["rows"] as JArray;
      if (detailRows == null)
        return;
      foreach (JToken row in detailRows)
      {
        var cells = row["dataCells"] as JArray;
        var values = new object[apiNames.Length];
        for (int i = 0; i < values.Length; i++)
        {
          if (cells == null || positions[i] < 0 || positions[i] >= cells.Count)
            continue;
          var label = cells[positions[i]]["label"];
          values[i] = label == null || label.Type == JTokenType.Null ? null : (string)label;
        }
        rows.Add(values);
      }
    }

    public override bool HasRows
    {
      get { return rows.Count > 0; }
    }

    protected override object[] NextRow()
    {
      return next < rows.Count ? rows[next++] : null;
    }
  }
}
