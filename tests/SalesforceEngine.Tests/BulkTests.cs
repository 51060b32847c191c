using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using Devart.Data;
using Devart.Data.Salesforce;
using Devart.Data.Salesforce.Bulk;
using Xunit;

namespace SalesforceEngine.Tests
{
  /// <summary>
  /// The Bulk API and loader jobs against the stand-in: a bulk query, SalesforceLoader through
  /// each batch API, DmlLoader.
  /// </summary>
  public class BulkTests : IClassFixture<StandInFixture>
  {
    private readonly StandInFixture standIn;

    public BulkTests(StandInFixture standIn)
    {
      this.standIn = standIn;
    }

    private static string NameOf(SalesforceConnection connection, string id)
    {
      SalesforceCommand command = new SalesforceCommand("SELECT Name FROM Account WHERE Id = :id", connection);
      command.Parameters.Add(new SalesforceParameter("id", id));
      return (string)command.ExecuteScalar();
    }

    [Fact]
    public void BulkQueryReadsEveryRow()
    {
      using SalesforceConnection connection = standIn.Open();
      SalesforceCommand command = new SalesforceCommand("SELECT Id, Name FROM Account WHERE Name = 'Globex' OR Name = 'Initech'", connection) { BulkQuery = true };
      using SqlShimDataReader reader = (SqlShimDataReader)command.ExecuteReader();
      // The rows come from a Bulk API query job, not from the SOAP query.
      Assert.IsType<BulkQueryResultSet_Csv>(typeof(SqlShimDataReader).GetField("resultSet", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(reader));
      List<string> names = new List<string>();
      while (reader.Read())
        names.Add(reader.GetString(1));
      Assert.Equal(new[] { "Globex", "Initech" }, names.OrderBy(n => n));
    }

    // A multi-select value with XML special characters is escaped in the Bulk V1 XML batch.
    [Fact]
    public void BulkV1LoaderEscapesMultiSelectValues()
    {
      using SalesforceConnection connection = standIn.Open();
      SalesforceLoader loader = new SalesforceLoader("Invoice__c", connection) { BatchApi = SalesforceLoaderBatchApi.BulkV1 };
      loader.Columns.Add("Name", SalesforceType.String);
      loader.Columns.Add("Tags__c", SalesforceType.String);
      loader.Open();
      loader.SetValue(0, "INV-TAGS");
      loader.SetValue(1, "R&D;<Export>");
      loader.NextRow();
      loader.Close();
      SalesforceLoaderResult result = loader.GetResults().Single();
      Assert.True(result.Success, result.ErrorText);
      SalesforceCommand command = new SalesforceCommand("SELECT Tags__c FROM Invoice__c WHERE Id = :id", connection);
      command.Parameters.Add(new SalesforceParameter("id", result.Id));
      Assert.Equal("R&D;<Export>", command.ExecuteScalar());
    }

    // SOAP has no hard delete: the rows are deleted, not dropped (slip 4).
    [Fact]
    public void SoapLoaderHardDeleteDeletesRows()
    {
      using SalesforceConnection connection = standIn.Open();
      SalesforceCommand insert = new SalesforceCommand("INSERT INTO Account (Name) VALUES ('To hard delete') RETURNING Id", connection);
      string id = (string)insert.ExecuteScalar();
      SalesforceLoader loader = new SalesforceLoader("Account", connection, false) { Mode = SalesforceLoaderMode.HardDelete };
      loader.Columns.Add("Id", SalesforceType.String);
      loader.Open();
      loader.SetValue(0, id);
      loader.NextRow();
      loader.Close();
      Assert.True(loader.GetResults().Single().Success);
      Assert.Null(NameOf(connection, id));
    }

    [Fact]
    public void DmlLoaderInsertsAndReportsIds()
    {
      using SalesforceConnection connection = standIn.Open();
      DmlLoader loader = new DmlLoader("Account", LoaderMode.Insert, connection);
      loader.Columns.Add(new SqlShimLoaderColumn("Name", DbType.String));
      loader.Open();
      loader.SetValue(0, "Dml loaded");
      loader.NextRow();
      loader.Close();
      LoaderResult result = loader.GetResults().Single();
      Assert.True(result.Success, result.ErrorText);
      Assert.Equal("Dml loaded", NameOf(connection, (string)result.Id));
    }

    // A row left unsent by Close(false) is dropped, not sent with the next row after reopening.
    [Fact]
    public void DmlLoaderDropsTheUnsentRowOnClose()
    {
      using SalesforceConnection connection = standIn.Open();
      DmlLoader loader = new DmlLoader("Account", LoaderMode.Insert, connection);
      loader.Columns.Add(new SqlShimLoaderColumn("Name", DbType.String));
      loader.Columns.Add(new SqlShimLoaderColumn("Phone", DbType.String));
      loader.Open();
      loader.SetValue(0, "Unsent");
      loader.SetValue(1, "555-0199");
      loader.Close(false);
      loader.Open();
      loader.SetValue(0, "Sent after reopen");
      loader.NextRow();
      loader.Close();
      SalesforceCommand command = new SalesforceCommand("SELECT Phone FROM Account WHERE Id = :id", connection);
      command.Parameters.Add(new SalesforceParameter("id", loader.GetResults().Single().Id));
      Assert.Equal(DBNull.Value, command.ExecuteScalar());
    }
  }
}
