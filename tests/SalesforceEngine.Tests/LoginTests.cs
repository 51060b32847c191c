using System.Reflection;
using Devart.Data.Internal.PartnerService;
using Devart.Data.Salesforce;
using Xunit;

namespace SalesforceEngine.Tests
{
  /// <summary>
  /// The logins other than user name and password, against the stand-in's SOAP endpoint and OAuth
  /// token route (client id, secret and refresh token of seed.json).
  /// </summary>
  public class LoginTests : IClassFixture<StandInFixture>
  {
    private const string ClientOptions = "Client Id=3MVG9StandInClientId;Client Secret=StandInClientSecret";
    private readonly StandInFixture standIn;

    public LoginTests(StandInFixture standIn)
    {
      this.standIn = standIn;
    }

    private static object Globex(SalesforceConnection connection)
    {
      return new SalesforceCommand("SELECT Name FROM Account WHERE Name = 'Globex'", connection).ExecuteScalar();
    }

    [Fact]
    public void SessionIdOfAUserNameLoginOpensASession()
    {
      using SalesforceConnection first = standIn.Open("Deferred Login=false");
      // Deferred Login=false makes Open log in at once, so the session header is already set here.
      object service = first.InternalConnection.Service;
      // Read by reflection from the private sessionHeader field. Renaming that field breaks this
      // test, not the product.
      string sessionId = ((SessionHeader)service.GetType().GetField("sessionHeader", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(service)).sessionId;
      using SalesforceConnection connection = standIn.Open("Authentication Type=SessionId;Organization Id=00DDn0000aOrg01;Session Id=" + sessionId);
      Assert.Equal("Globex", Globex(connection));
    }

    [Theory]
    [InlineData("Authentication Type=AccessRefreshToken;Refresh Token=5Aep861StandInRefreshToken;" + ClientOptions)]
    [InlineData("Authentication Type=ClientCredentials;" + ClientOptions)]
    public void OAuthTokenOpensASession(string options)
    {
      using SalesforceConnection connection = standIn.Open(options);
      Assert.Equal("Globex", Globex(connection));
    }

    [Fact]
    public void BadRefreshTokenIsRefusedAtOpenOrWithDeferredLoginAtTheFirstCall()
    {
      const string bad = "Authentication Type=AccessRefreshToken;Refresh Token=wrong;" + ClientOptions;
      // With deferred login off, the refused refresh surfaces from Open as HTTP 400 with the OAuth
      // error invalid_grant.
      SalesforceException e = Assert.Throws<SalesforceException>(() => standIn.Open(bad + ";Deferred Login=false"));
      Assert.Equal((400, "invalid_grant"), (e.Code, e.Cause));
      using SalesforceConnection deferred = standIn.Open(bad);
      Assert.Equal("invalid_grant", Assert.Throws<SalesforceException>(() => Globex(deferred)).Cause);
    }
  }
}
