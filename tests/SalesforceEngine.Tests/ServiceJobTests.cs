using System;
using System.Data;
using System.Linq;
using Devart.Data.Salesforce;
using Xunit;

namespace SalesforceEngine.Tests
{
  /// <summary>
  /// One test per job, through SalesforceConnection and SalesforceCommand against the stand-in.
  /// </summary>
  public class ServiceJobTests : IClassFixture<StandInFixture>
  {
    private readonly StandInFixture standIn;

    public ServiceJobTests(StandInFixture standIn)
    {
      this.standIn = standIn;
    }

    private static object Scalar(SalesforceConnection connection, string sql, params (string, object)[] parameters)
    {
      SalesforceCommand command = new SalesforceCommand(sql, connection);
      foreach (var (name, value) in parameters)
        command.Parameters.Add(new SalesforceParameter(name, value));
      return command.ExecuteScalar();
    }

    private static string InsertLead(SalesforceConnection connection, string lastName)
    {
      return (string)Scalar(connection, "INSERT INTO Lead (LastName, Company) VALUES (:name, 'Jobs Inc') RETURNING Id", ("name", lastName));
    }

    [Fact]
    public void QueryReadsRows()
    {
      using SalesforceConnection connection = standIn.Open();
      using IDataReader reader = new SalesforceCommand("SELECT Id, Name FROM Account WHERE Name = :name", connection) { Parameters = { new SalesforceParameter("name", "Globex") } }.ExecuteReader();
      Assert.True(reader.Read());
      Assert.Equal(("001Dn0000aAcc02IAB", "Globex"), (reader.GetString(0), reader.GetString(1)));
      Assert.False(reader.Read());
    }

    [Fact]
    public void UpdateChangesTheRecord()
    {
      using SalesforceConnection connection = standIn.Open();
      string id = InsertLead(connection, "Before");
      SalesforceCommand update = new SalesforceCommand("UPDATE Lead SET LastName = 'After' WHERE Id = :id", connection) { Parameters = { new SalesforceParameter("id", id) } };
      Assert.Equal(1, update.ExecuteNonQuery());
      Assert.Equal("After", Scalar(connection, "SELECT LastName FROM Lead WHERE Id = :id", ("id", id)));
    }

    [Fact]
    public void DeleteRemovesTheRecord()
    {
      using SalesforceConnection connection = standIn.Open();
      string id = InsertLead(connection, "Deleted");
      SalesforceCommand delete = new SalesforceCommand("DELETE FROM Lead WHERE Id = :id", connection) { Parameters = { new SalesforceParameter("id", id) } };
      Assert.Equal(1, delete.ExecuteNonQuery());
      Assert.Null(Scalar(connection, "SELECT LastName FROM Lead WHERE Id = :id", ("id", id)));
    }

    [Fact]
    public void ProceduresCallTheService()
    {
      using SalesforceConnection connection = standIn.Open();
      Assert.Equal("005Dn0000aUsr01IAB", Scalar(connection, "CALL getuserid()"));
      string id = InsertLead(connection, "Updated");
      SalesforceCommand command = new SalesforceCommand("CALL getupdated('Lead', :start, :end)", connection)
      {
        Parameters = { new SalesforceParameter("start", DateTime.UtcNow.AddDays(-1)), new SalesforceParameter("end", DateTime.UtcNow.AddDays(1)) }
      };
      using IDataReader reader = command.ExecuteReader();
      bool found = false;
      while (reader.Read())
        found |= reader.GetString(0) == id;
      Assert.True(found);
    }

    [Fact]
    public void ReportRunsThroughRest()
    {
      using SalesforceConnection connection = standIn.Open();
      using IDataReader reader = new SalesforceCommand("CALL runreport('00ODn0000aRep01')", connection).ExecuteReader();
      Assert.True(reader.Read());
      Assert.Equal(5, reader.FieldCount);
    }

    [Fact]
    public void NativeSoqlReadsRows()
    {
      using SalesforceConnection connection = standIn.Open();
      using IDataReader reader = new SalesforceCommand("SOQL:SELECT Id, Name FROM Account WHERE Name = 'Globex'", connection).ExecuteReader();
      Assert.True(reader.Read());
      Assert.Equal("Globex", reader.GetString(reader.GetOrdinal("Name")));
    }

    [Fact]
    public void BadQueryFailsWithTheServiceError()
    {
      using SalesforceConnection connection = standIn.Open();
      SalesforceException error = Assert.Throws<SalesforceException>(() => Scalar(connection, "SOQL:SELECT Nope FROM Account"));
      Assert.Equal("INVALID_FIELD", error.Cause);
    }

    [Fact]
    public void OpenRefusesEveryLicenceKey()
    {
      using SalesforceConnection connection = new SalesforceConnection(standIn.ConnectionString + ";License Key=any");
      Assert.Throws<InvalidOperationException>(() => connection.Open());
      Assert.Equal(ConnectionState.Closed, connection.State);
    }

    [Fact]
    public void LocalFailoverLeavesTheConnectionClosed()
    {
      using SalesforceConnection connection = new SalesforceConnection(standIn.ConnectionString + ";Local Failover=true");
      connection.Open();
      Assert.Equal(ConnectionState.Closed, connection.State);
      Assert.Null(connection.InnerConnection);
    }
  }
}
