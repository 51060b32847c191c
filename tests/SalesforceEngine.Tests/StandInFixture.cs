using System;
using System.Linq;
using Devart.Data.Salesforce;
using Microsoft.AspNetCore.Builder;

namespace SalesforceEngine.Tests
{
  /// <summary>
  /// The stand-in for Salesforce, started in-process on 127.0.0.1 with a free port.
  /// </summary>
  public sealed class StandInFixture : IDisposable
  {
    private readonly WebApplication app;

    public StandInFixture()
    {
      app = SalesforceServer.Program.Start("http://127.0.0.1:0");
      Url = app.Urls.First();
    }

    public string Url { get; }

    public string ConnectionString
    {
      get { return "Host=" + Url + ";User Id=admin@standin.example;Password=Passw0rd;Security Token=TOKEN123"; }
    }

    /// <summary>
    /// A connection opened through the internal open path behind the licence check, with more
    /// connection-string options if given.
    /// </summary>
    internal SalesforceConnection Open(string options = null)
    {
      SalesforceConnection connection = new SalesforceConnection(ConnectionString + ";" + options);
      connection.OpenInternal();
      return connection;
    }

    public void Dispose()
    {
      app.StopAsync().GetAwaiter().GetResult();
    }
  }
}
