using System;
using System.Data;
using System.Globalization;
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

    [Fact]
    public void ReportRunsThroughRest()
    {
      using SalesforceConnection connection = standIn.Open();
      using IDataReader reader = new SalesforceCommand("CALL runreport('00ODn0000aRep01')", connection).ExecuteReader();
      Assert.True(reader.Read());
      // The report comes back as one row of five columns.
      Assert.Equal(5, reader.FieldCount);
    }

    // The date range goes out as Gregorian dates whatever the current culture's calendar.
    [Fact]
    public void ReportDateRangeIgnoresTheCultureCalendar()
    {
      using SalesforceConnection connection = standIn.Open();
      CultureInfo culture = CultureInfo.CurrentCulture;
      // The default calendar of th-TH is the Thai Buddhist one, whose years run 543 ahead of
      // Gregorian. A culture-formatted range would miss the report's rows.
      CultureInfo.CurrentCulture = new CultureInfo("th-TH");
      try
      {
        object name = Scalar(connection, "CALL runreport('00ODn0000aRep01', :s, :e)", ("s", new DateTime(2000, 1, 1)), ("e", new DateTime(2100, 1, 1)));
        Assert.Equal("Acme Corporation", name);
      }
      finally
      {
        // The culture is restored even on failure, so later tests on this thread format normally.
        CultureInfo.CurrentCulture = culture;
      }
    }

    [Fact]
    public void CountOnlySoqlGivesNoRows()
    {
      using SalesforceConnection connection = standIn.Open();
      // COUNT() returns only a total and no records, so ExecuteScalar has no first row and gives
      // null.
      Assert.Null(Scalar(connection, "SOQL:SELECT COUNT() FROM Account"));
    }

    [Fact]
    public void BadQueryFailsWithTheServiceError()
    {
      using SalesforceConnection connection = standIn.Open();
      SalesforceException error = Assert.Throws<SalesforceException>(() => Scalar(connection, "SOQL:SELECT Nope FROM Account"));
      // Cause carries the service's error code, not a local one.
      Assert.Equal("INVALID_FIELD", error.Cause);
    }

    [Fact]
    public void LocalFailoverLeavesTheConnectionClosed()
    {
      using SalesforceConnection connection = new SalesforceConnection(standIn.ConnectionString + ";Local Failover=true");
      // Open returns without throwing. The assertions require that the connection stays Closed and
      // has no inner connection.
      connection.Open();
      Assert.Equal(ConnectionState.Closed, connection.State);
      Assert.Null(connection.InnerConnection);
    }
  }
}
