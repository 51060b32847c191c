// A stand-in for Salesforce: the OAuth token endpoint (refresh_token and client_credentials grants).
namespace SalesforceServer;

public sealed class OAuthHandler
{
  readonly Store store;
  readonly SoapHandler soap;

  public OAuthHandler(Store store, SoapHandler soap)
  {
    this.store = store;
    this.soap = soap;
  }

  public void Map(WebApplication app)
  {
    app.MapPost("/services/oauth2/token", Token);
  }

  // The client id and secret of seed.json's "oauth", and for refresh_token its refresh token (the
  // secret may be left out there); the answer is a new session of the seeded user on this host.
  async Task Token(HttpContext ctx)
  {
    var form = await ctx.Request.ReadFormAsync();
    string grant = form["grant_type"], secret = form["client_secret"];
    bool valid = store.ClientId != null && form["client_id"] == store.ClientId && grant switch
    {
      "refresh_token" => form["refresh_token"] == store.RefreshToken && (secret == null || secret == store.ClientSecret),
      "client_credentials" => secret == store.ClientSecret,
      _ => false
    };
    if (!valid)
    {
      ctx.Response.StatusCode = 400;
      await ctx.Response.WriteAsJsonAsync(new { error = "invalid_grant" });
      return;
    }
    string sid;
    lock (store.Sync)
      sid = soap.NewSession();
    var baseUrl = ctx.Request.Scheme + "://" + ctx.Request.Host.Value;
    await ctx.Response.WriteAsJsonAsync(new { access_token = sid, instance_url = baseUrl, token_type = "Bearer" });
  }
}
