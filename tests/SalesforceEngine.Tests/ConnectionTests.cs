using System;
using System.Data;
using Devart.Data.Salesforce;
using Xunit;

namespace SalesforceEngine.Tests
{
  public class ConnectionTests
  {
    // Every spelling that the builder takes, the options take too, with the same meaning: the
    // builder's own connection string parses to the same options.
    [Theory]
    [InlineData("host=h;Uid=u;Token=t;AuthenticationType=2;SessionId=s;OrganizationId=o")]
    [InlineData("RefreshToken=r;ClientId=c;ClientSecret=x;Authentication Type=ClientCredentials")]
    [InlineData("SystemObjects=false;DataCache=d;MetadataCache=m;UpgradeCache=false;Batch Size=100")]
    [InlineData("License Key=k;Local Failover=true;Read Only=true;Proxy Port=8080;Connect Timeout=5;Persist Security Info=true")]
    [InlineData("SObjects=Account;Refresh Metadata=true")]
    public void BuilderAndOptionsAcceptTheSameKeys(string connectionString)
    {
      var options = new SalesforceConnectionOptions(connectionString);
      var builder = new SalesforceConnectionStringBuilder(connectionString);
      // The builder rewrites the string it was given, so the options are compared rather than the
      // text. The round trip must give equal options, whatever key spelling or order the builder
      // writes.
      Assert.Equal(options, new SalesforceConnectionOptions(builder.ConnectionString));
    }

    [Fact]
    public void UnknownKeysAreRejectedByBoth()
    {
      // An unknown key fails both parsers in the same way, with ArgumentException.
      Assert.Throws<ArgumentException>(() => new SalesforceConnectionOptions("Host=h;Colour=blue"));
      Assert.Throws<ArgumentException>(() => new SalesforceConnectionStringBuilder("Host=h;Colour=blue"));
    }

    [Fact]
    public void ParameterTypeComesFromTheTypeSetElseFromTheValue()
    {
      Assert.Equal(DbType.Int32, new SalesforceParameter("p", 5).DbType);
      Assert.Equal(DbType.String, new SalesforceParameter("p").DbType);
      Assert.Equal(DbType.Date, new SalesforceParameter("p", SalesforceType.Date).DbType);

      var parameter = new SalesforceParameter("p", SalesforceType.String) { Value = 2.5 };
      // Resetting drops the type that SalesforceType.String fixed, so the type is taken from the
      // value again: 2.5 gives Double.
      parameter.ResetDbType();
      Assert.Equal(DbType.Double, parameter.DbType);

      Assert.True(new SalesforceParameter("p", ParameterDirection.Input, true, "c", DataRowVersion.Current, 1).IsNullable);
      // DbType.Guid is refused outright instead of being mapped to some other type.
      Assert.Throws<NotSupportedException>(() => parameter.DbType = DbType.Guid);
    }
  }
}
