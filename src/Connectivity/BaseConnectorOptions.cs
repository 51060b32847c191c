using System.Data.Common;

namespace Devart.Connectivity
{
  /// <summary>
  /// This class implements options for Service-based connector.
  /// </summary>
  internal abstract class BaseConnectorOptions
  {

    /// <summary>
    /// Defaults: 5 retries, a 300 ms minimum retry delay, 30 s connect timeout and 60 s command
    /// timeout.
    /// </summary>
    public BaseConnectorOptions()
    {
      FailoverRetries = 5;
      ErrorFailoverMinDelay = 300;
      ConnectionTimeout = 30;
      CommandTimeout = 60;
      UserAgent = "Devart";
    }

    /// <summary>
    /// Copied to the service's UtcDates when the service is built.
    /// </summary>
    public bool UtcDates
    {
      get;
      set;
    }

    /// <summary>
    /// Specifies the parameters of the server where metadata is stored.
    /// </summary>
    /// <example>file://C:/temp/metadata.txt</example>
    public string MetadataServer
    {
      get;
      set;
    }

    /// <summary>
    /// Sets the number of retries after a failure when a retry should be attempted.
    /// </summary>
    public int FailoverRetries
    {
      get;
      set;
    }

    /// <summary>
    /// Sets the minimum delay in milliseconds before a retry after a failure can be attempted.
    /// </summary>
    public int ErrorFailoverMinDelay
    {
      get;
      set;
    }

    /// <summary>
    /// Sets the length of time (in seconds) to wait for a connection to service before terminating the attempt and generating an error.
    /// </summary>
    public int ConnectionTimeout
    {
      get;
      set;
    }

    /// <summary>
    /// Gets or sets the time (in seconds) to wait for the command to execute.
    /// </summary>
    public int CommandTimeout
    {
      get;
      set;
    }

    /// <summary>
    /// Specifies the URL of the server where access token is stored.
    /// </summary>
    public string TokenServer
    {
      get;
      set;
    }

    /// <summary>
    /// Gets or sets user agent value for http headers.
    /// </summary>
    public string UserAgent
    {
      get;
      set;
    }

    /// <summary>
    /// Representing the authorization options for connecting to the service.
    /// </summary>
    public object AuthenticationOptions
    {
      // Only BasicAuthenticationOptions is acted on by the base login; other types are left to
      // derived clients.
      get;
      set;
    }

    /// <summary>
    /// Gets or sets the host name or IP address of the proxy server.
    /// </summary>
    /// <value>
    /// A string containing the host name or IP address of the 
    /// proxy server.
    /// </value>
    public string ProxyHost
    {
      get;
      set;
    }

    /// <summary>
    /// Gets or sets the TCP port number on the proxy server through which
    /// you want to route your connections.
    /// </summary>
    /// <value>
    /// An integer value containing the port number of the proxy server.
    /// </value>
    public int ProxyPort
    {
      // Used only when ProxyHost is set.
      get;
      set;
    }

    /// <summary>
    /// Gets or sets the username associated with the credentials.
    /// </summary>
    /// <value>
    /// A string containing the username associated with the credentials.
    /// </value>
    public string ProxyUser
    {
      // When empty, the proxy is built without explicit credentials.
      get;
      set;
    }

    /// <summary>
    /// Gets or sets the password for the user name associated with the credentials.
    /// </summary>
    /// <value>
    /// A string containing the password associated with the credentials.
    /// </value>
    public string ProxyPassword
    {
      get;
      set;
    }
  }
}
