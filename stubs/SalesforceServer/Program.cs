// A stand-in for Salesforce: the program that serves the partner SOAP API over the records of seed.json.
namespace SalesforceServer;

public static class Program
{
  public static void Main(string[] args) => Build(args).Run();

  // Builds the app over seed.json beside the assembly; args as for `dotnet run` (e.g. --urls http://127.0.0.1:5055).
  public static WebApplication Build(string[] args)
  {
    var builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, ContentRootPath = AppContext.BaseDirectory });
    builder.Logging.SetMinimumLevel(LogLevel.Warning);
    var app = builder.Build();
    var store = Store.Load(Path.Combine(AppContext.BaseDirectory, "seed.json"));
    var soap = new SoapHandler(store);
    app.MapPost("/services/Soap/u/{version}", soap.Handle);
    app.MapPost("/services/Soap/u/{version}/{orgId}", soap.Handle);
    new BulkHandler(store, soap).Map(app);
    new OAuthHandler(store, soap).Map(app);
    return app;
  }

  // Starts the app in-process on url (http://127.0.0.1:0 picks a free port; read it from app.Urls).
  public static WebApplication Start(string url)
  {
    var app = Build(new[] { "--urls", url });
    app.StartAsync().GetAwaiter().GetResult();
    return app;
  }
}
