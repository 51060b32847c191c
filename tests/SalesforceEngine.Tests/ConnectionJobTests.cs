using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using Devart.Connectivity;
using Devart.Data;
using Devart.Data.Salesforce;
using Xunit;

namespace SalesforceEngine.Tests
{
  /// <summary>
  /// More jobs against the stand-in: deleted rows, change feeds, connection methods, paging,
  /// DataAdapter, joins and aggregates, custom objects.
  /// </summary>
  public class ConnectionJobTests : IClassFixture<StandInFixture>
  {
    private static readonly DateTime Start = DateTime.UtcNow.AddDays(-1), End = DateTime.UtcNow.AddDays(1);
    private readonly StandInFixture standIn;

    public ConnectionJobTests(StandInFixture standIn)
    {
      this.standIn = standIn;
    }

    private static SalesforceCommand Command(SalesforceConnection connection, string sql, params (string, object)[] parameters)
    {
      SalesforceCommand command = new SalesforceCommand(sql, connection);
      foreach (var (name, value) in parameters)
        command.Parameters.Add(new SalesforceParameter(name, value));
      return command;
    }

    // The rows as "v1|v2" strings, and the result set they came from.
    private static List<string> Rows(SalesforceCommand command, out IResultSet resultSet)
    {
      using SqlShimDataReader reader = (SqlShimDataReader)command.ExecuteReader();
      resultSet = (IResultSet)typeof(SqlShimDataReader).GetField("resultSet", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(reader);
      List<string> rows = new List<string>();
      while (reader.Read())
        rows.Add(string.Join("|", Enumerable.Range(0, reader.FieldCount).Select(i => Convert.ToString(reader.GetValue(i)))));
      return rows;
    }

    private static List<string> Rows(SalesforceCommand command)
    {
      return Rows(command, out _);
    }

    private static string InsertDeletedLead(SalesforceConnection connection, string lastName)
    {
      string id = (string)Command(connection, "INSERT INTO Lead (LastName, Company) VALUES (:name, 'Jobs Inc') RETURNING Id", ("name", lastName)).ExecuteScalar();
      Command(connection, "DELETE FROM Lead WHERE Id = :id", ("id", id)).ExecuteNonQuery();
      return id;
    }

    [Fact]
    public void DeletedRowsNeedQueryAll()
    {
      using SalesforceConnection connection = standIn.Open();
      string id = InsertDeletedLead(connection, "Gone");
      string sql = "SELECT LastName FROM Lead WHERE Id = :id";
      Assert.Empty(Rows(Command(connection, sql, ("id", id))));
      SalesforceCommand queryAll = Command(connection, sql, ("id", id));
      queryAll.QueryAll = true;
      Assert.Equal(new[] { "Gone" }, Rows(queryAll));
      using SalesforceConnection includeDeleted = standIn.Open("Include Deleted=true");
      Assert.Equal(new[] { "Gone" }, Rows(Command(includeDeleted, sql, ("id", id))));
    }

    [Fact]
    public void ChangeFeedsFindTheRecords()
    {
      using SalesforceConnection connection = standIn.Open();
      string id = InsertDeletedLead(connection, "Fed");
      Assert.Contains(id, connection.GetDeletedIds("Lead", Start, End));
      Assert.Contains(id, Rows(Command(connection, "CALL getdeleted('Lead', :s, :e)", ("s", Start), ("e", End))));
      Assert.Contains(id + "|Fed", Rows(Command(connection, "CALL getadvanceddeleted('Lead', :s, :e, true, false, 'Id,LastName')", ("s", Start), ("e", End))));
      string updated = (string)Command(connection, "INSERT INTO Lead (LastName, Company) VALUES ('Kept', 'Jobs Inc') RETURNING Id").ExecuteScalar();
      Assert.Contains(updated, connection.GetUpdatedIds("Lead", Start, End));
      Assert.Equal(new[] { "00ODn0000aRep01MAB|All Accounts", "00ODn0000aRep02MAB|Open Opportunities" }, Rows(Command(connection, "CALL getreports()")));
    }

    [Fact]
    public void ConnectionDescribesUserAndPicklists()
    {
      using SalesforceConnection connection = standIn.Open();
      UserInfo user = connection.GetUserInfo();
      Assert.Equal(("005Dn0000aUsr01IAB", "admin@standin.example"), (user.UserID, user.UserName));
      PicklistColumn[] columns = connection.GetPicklistColumns("Invoice__c");
      Assert.Equal(new[] { "Status__c", "Tags__c" }, columns.Select(c => c.Name));
      Assert.True(columns[1].IsMultiPicklist);
      Assert.Equal(new[] { "Urgent", "Export", "Recurring" }, columns[1].Values.Select(v => v.Value));
      Assert.Equal("Draft", columns[0].Values.Single(v => v.DefaultValue).Value);
    }

    // Two rows a batch: the rest come through queryMore, or through the chunked reader; a clone
    // keeps the option.
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void PagedQueryReadsEveryRow(bool optimize)
    {
      using SalesforceConnection connection = standIn.Open("Batch Size=2");
      SalesforceCommand command = Command(connection, "SELECT Name FROM Account");
      command.OptimizeQuery = optimize;
      Assert.Equal(new[] { "Acme Corporation", "Globex", "Initech", "Umbrella Farms" }, Rows(command, out IResultSet resultSet));
      Assert.Equal(optimize, resultSet is ChunkedRemoteResultSet);
      Rows(command.Clone(), out resultSet);
      Assert.Equal(optimize, resultSet is ChunkedRemoteResultSet);
    }

    [Fact]
    public void AdapterFillsAndCommandBuilderUpdates()
    {
      using SalesforceConnection connection = standIn.Open();
      SalesforceDataAdapter adapter = new SalesforceDataAdapter("SELECT Id, LastName, Company FROM Lead WHERE Company = 'Initrode'", connection);
      new SalesforceCommandBuilder(adapter);
      DataTable table = new DataTable();
      Assert.Equal(1, adapter.Fill(table));
      table.Rows[0]["LastName"] = "Adapted";
      table.Rows.Add(null, "Added", "Initrode");
      Assert.Equal(2, adapter.Update(table));
      Assert.Equal(new[] { "Adapted", "Added" }, Rows(Command(connection, "SELECT LastName FROM Lead WHERE Company = 'Initrode'")));
    }

    // What SOQL can express goes remote as one query (the join through the relationship); the
    // rest runs on the local engine over the rows fetched.
    [Theory]
    [InlineData("SELECT c.LastName, a.Name FROM Contact c JOIN Account a ON c.AccountId = a.Id", "Coyote|Acme Corporation;Runner|Acme Corporation;Scorpio|Globex", false)]
    [InlineData("SELECT a.Name, c.LastName FROM Account a LEFT JOIN Contact c ON c.AccountId = a.Id AND c.Title = 'CEO'", "Acme Corporation|Runner;Globex|;Initech|;Umbrella Farms|", true)]
    [InlineData("SELECT Name FROM Account WHERE Industry = 'Energy' UNION SELECT LastName FROM Contact WHERE Title = 'CEO'", "Globex;Runner", true)]
    [InlineData("SELECT Industry, COUNT(Id) FROM Account GROUP BY Industry ORDER BY Industry", "Agriculture|1;Energy|1;Technology|2", false)]
    [InlineData("SELECT Industry, COUNT(*) FROM Account GROUP BY Industry HAVING COUNT(*) > 1 OR Industry = 'Energy' ORDER BY Industry DESC", "Technology|2;Energy|1", true)]
    public void QueryRunsWhereItCan(string sql, string rows, bool local)
    {
      using SalesforceConnection connection = standIn.Open();
      Assert.Equal(rows.Split(';'), Rows(Command(connection, sql), out IResultSet resultSet));
      Assert.Equal(local, !(resultSet is RemoteResultSet));
    }

    // The outer filter binds one use of Account only: the subquery counts every account, and its
    // caption is the statement's own text.
    [Fact]
    public void SubqueryOnTheOuterTableSeesEveryRow()
    {
      using SalesforceConnection connection = standIn.Open();
      SalesforceCommand command = Command(connection, "SELECT Name, (SELECT COUNT(*) FROM Account) FROM Account WHERE Name = 'Initech'");
      Assert.Equal(new[] { "Initech|4" }, Rows(command));
      using var reader = command.ExecuteReader();
      Assert.Equal("(SELECT COUNT(*) FROM \"Account\")", reader.GetName(1));
    }

    [Fact]
    public void CustomObjectInsertKeepsTheFieldTypes()
    {
      using SalesforceConnection connection = standIn.Open();
      object id = Command(connection, "INSERT INTO Invoice__c (Name, Due_Date__c, Amount__c, Paid__c, Tags__c) VALUES ('INV-9', :due, :amount, :paid, :tags) RETURNING Id",
        ("due", new DateTime(2025, 3, 1)), ("amount", 12.5m), ("paid", true), ("tags", "Urgent;Recurring")).ExecuteScalar();
      using IDataReader reader = Command(connection, "SELECT Due_Date__c, Amount__c, Paid__c, Tags__c FROM Invoice__c WHERE Id = :id", ("id", id)).ExecuteReader();
      Assert.True(reader.Read());
      Assert.Equal(new object[] { new DateTime(2025, 3, 1), 12.5, true, "Urgent;Recurring" }, Enumerable.Range(0, 4).Select(reader.GetValue));
    }

    // Without Preserve Names the object and fields go by their trimmed names; the loader must
    // still send the API names (Invoice__c, Paid__c).
    [Theory]
    [InlineData("BulkV1")]
    [InlineData("BulkV2")]
    [InlineData("Soap")]
    public void LoaderSendsTheApiNames(string batchApi)
    {
      using SalesforceConnection connection = standIn.Open("Preserve Names=false");
      SalesforceLoader loader = new SalesforceLoader("Invoice", connection) { BatchApi = Enum.Parse<SalesforceLoaderBatchApi>(batchApi) };
      loader.Columns.Add("Name", SalesforceType.String);
      loader.Columns.Add("Paid", SalesforceType.Boolean);
      loader.Open();
      loader.SetValue(0, batchApi);
      loader.SetValue(1, true);
      loader.NextRow();
      loader.Close();
      SalesforceLoaderResult result = loader.GetResults().Single();
      Assert.True(result.Success, result.ErrorText);
      Assert.Equal(new[] { batchApi + "|True" }, Rows(Command(connection, "SELECT Name, Paid FROM Invoice WHERE Id = :id", ("id", result.Id))));
    }
  }
}
