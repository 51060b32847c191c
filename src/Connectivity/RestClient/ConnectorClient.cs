using System;
using System.Collections.Generic;
using System.Net;
using System.IO;
using System.Text;
using System.Threading;
using Devart.RestClient;

namespace Devart.Connectivity.RestClient
{
  /// <summary>
  /// Base client that holds the login state and runs service calls with one re-login after an
  /// authorization failure and backoff retries after transient failures.
  /// </summary>
  internal abstract class ConnectorClient<TOptions> where TOptions : BaseConnectorOptions
  {
    protected IAuthorizer authorizer = null;
    private readonly DefaultTokenValueConverter tokenValueConverter = new DefaultTokenValueConverter();
    private bool allowRelogin = true;
    private readonly object synObj = new object();
    /// <summary>
    /// Upper bound on a delay that the server asks for: 3 × 60 × 60 × 1000 = 10,800,000 ms, which
    /// is 3 hours.
    /// </summary>
    private const int MaxAllowedDelayInMilliseconds = 3 * 60 * 60 * 1000; // 3hs

    /// <summary>
    /// Initializes a new instance of the ConnectionClient class with the specified parameters.
    /// <param name="options">Session options</param>
    /// </summary>
    /// 
    public ConnectorClient(TOptions options)
    {
      this.Options = options;
      // Timeouts and retry settings are copied at construction, so changes made to Options
      // afterwards do not reach this client.
      this.FailoverRetries = this.Options.FailoverRetries;
      this.ErrorFailoverMinDelay = this.Options.ErrorFailoverMinDelay;
      this.ConnectionTimeout = this.Options.ConnectionTimeout;
      this.CommandTimeout = this.Options.CommandTimeout;
      this.TokenServer = this.Options.TokenServer;
    }

    #region Properties

    public TOptions Options
    {
      get; private set;
    }

    public int ConnectionTimeout
    {
      get;
      set;
    }

    public int CommandTimeout
    {
      get;
      set;
    }

    public int FailoverRetries
    {
      get;
      set;
    }

    protected int ErrorFailoverMinDelay
    {
      get;
      set;
    }

    protected string TokenServer
    {
      get;
      set;
    }

    public ITokenManagerService TokenManagerService
    {
      get;
      set;
    }

    protected virtual ITokenValueConverter TokenValueConverter
    {
      get { return this.tokenValueConverter; }
    }

    #endregion

#region Utils

    protected IWebProxy GetWebProxy()
    {
      if (string.IsNullOrEmpty(this.Options.ProxyHost))
        return null;

      // The port is used as given, so a proxy host without ProxyPort gets port 0.
      var proxy = new WebProxy(this.Options.ProxyHost, this.Options.ProxyPort);
      if (!string.IsNullOrEmpty(this.Options.ProxyUser))
      {
        proxy.UseDefaultCredentials = false;
        proxy.Credentials = new NetworkCredential(this.Options.ProxyUser, this.Options.ProxyPassword);
      }

      return proxy;
    }

#endregion

#region Login/Logout

    /// <summary>
    /// Logs into the service. The steps are as follows:
    ///   <list type="number">
    ///     <item>
    ///       <description>
    ///       Creates the token manager service for the token server, if one is specified.
    ///       </description>
    ///     </item>
    ///     <item>
    ///       <description>
    ///       Runs the regular login, retrying it after transient failures.
    ///       </description>
    ///     </item>
    ///   </list>
    /// </summary>

    public void Login()
    {
      try
      {
        // The token manager is created before login so that the login call can use it.
        this.TokenManagerService = this.CreateTokenManager(this.TokenServer);

        // Login runs as an unauthorized call, so an authorization failure here is never answered
        // with another login; transient errors are still retried.
        this.InvokeApiCall<int>(false, () =>
                  {
                  this.InternalLogin();
                  return 1;
                  });
      }
      catch (Exception error)
      {
        // On failure the partial login state is cleared before the wrapped error is thrown.
        this.InternalLogout();

        this.TokenManagerService = null;

        throw WrapException(error);
      }
    }

    /// <summary>
    /// Logs out from the service. 
    /// It forgets the authorizer and the token manager service.
    /// </summary>
    /// 
    public void Logout()
    {
      this.InternalLogout();

      this.TokenManagerService = null;
    }

    public virtual void Ping()
    {
    }

    public virtual void Dispose()
    {
      this.authorizer = null;
      this.TokenManagerService = null;
    }

#endregion

#region HTTP Authorization


    private ITokenManagerService CreateTokenManager(string address)
    {
      if (string.IsNullOrEmpty(address))
        return null;

      if (this.TokenValueConverter != null && address.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
      {
        return new FileTokenManagerService(address.Substring("file://".Length),
          this.TokenValueConverter);
      }

      if (this.TokenValueConverter != null && address.StartsWith("reg://", StringComparison.OrdinalIgnoreCase))
      {
        return new RegistryTokenManagerService(address.Substring("reg://".Length),
          this.TokenValueConverter);
      }

      // An address that is not a valid absolute URI throws UriFormatException here, which Login
      // wraps.
      var uri = new Uri(address);

      if (uri.Scheme == "http" || uri.Scheme == "https")
        return new RestTokenManagerService(address);

      return null;
    }


    /// <summary>
    /// Stores a token under the single "Key" entry; a dictionary without that entry reads back as
    /// null.
    /// </summary>
    internal class DefaultTokenValueConverter : ITokenValueConverter
    {
      public string FromDictionary(Dictionary<string, string> list)
      {
        if (list.ContainsKey("Key"))
          return list["Key"];
        else
          return null;
      }

      public Dictionary<string, string> ToDictionary(string token)
      {
        return new Dictionary<string, string> { { "Key", token } };
      }
    }

    #endregion

#region Internal

    protected virtual void InternalLogin()
    {
      if (this.Options.AuthenticationOptions != null)
      {
        if (this.Options.AuthenticationOptions is BasicAuthenticationOptions)
          this.authorizer = new BasicAuthorizer(
            ((BasicAuthenticationOptions)this.Options.AuthenticationOptions).User, (
            (BasicAuthenticationOptions)this.Options.AuthenticationOptions).Password);
      }
    }

    protected virtual void InternalLogout()
    {
      this.authorizer = null;
    }

    /// <summary>
    /// Walks the inner-exception chain and stops at the first WebException. An HTTP 502, 503 or 504
    /// is treated as transient; a response that is not an HttpWebResponse falls through to the
    /// inner exception.
    /// </summary>
    protected virtual bool IsRetriableException(Exception ex)
    {
      while (ex != null)
      {
        var webEx = ex as WebException;
        if (webEx != null)
        {
          if (webEx.Response != null)
          { //real exception
            var webResponse = webEx.Response as HttpWebResponse;
            if (webResponse != null)
            {
              switch ((int)webResponse.StatusCode)
              {
                case 502:
                case 503:
                case 504:
                  return true;
                default:
                  return false;
              }
            }
          }
          else
          { //artificial exception
            //invalid server response, try again
            switch (webEx.Status)
            {
              case System.Net.WebExceptionStatus.NameResolutionFailure:
              case System.Net.WebExceptionStatus.ConnectFailure:
              case System.Net.WebExceptionStatus.SendFailure:
              case System.Net.WebExceptionStatus.PipelineFailure:
              case System.Net.WebExceptionStatus.RequestCanceled:
              case System.Net.WebExceptionStatus.ConnectionClosed:
              case System.Net.WebExceptionStatus.KeepAliveFailure:
              case System.Net.WebExceptionStatus.Timeout:
              case System.Net.WebExceptionStatus.UnknownError:
                return true;
              default:
                return false;
            }
          }
        }

        // The TLS handshake failure is recognised only by its exact English message text, so
        // localized messages are not matched.
        if (ex.Message.Equals("The request was aborted: Could not create SSL/TLS secure channel."))
        {
          return true;
        }

        ex = ex.InnerException;
      }

      return false;
    }

    /// <summary>
    /// Derived clients can return a delay in milliseconds that the server asked for; null or a
    /// value of 0 or less selects exponential backoff.
    /// </summary>
    protected virtual int? GetRetriableDelay(Exception ex)
    {
      return null;
    }

    protected virtual bool IsUnauthorizedException(Exception ex)
    {
      return false;
    }

    /// <summary>
    /// Wraps the exception if it is needed
    /// </summary>
    /// <param name="ex"></param>
    /// <returns></returns>
    protected virtual Exception WrapException(Exception ex)
    {
      return new Exception(ex.Message, ex);
    }

    // Invokes api from connector options if it fails it does try 
    // with relogin if necessary and then failover 
    // and at last it throws the original exception.
    protected T InvokeApiCall<T>(Func<T> call)
    {
      return this.InvokeApiCall(true, call);
    }

    // Invokes api from connector options if it fails it does try 
    // with relogin if necessary and then failover 
    // and at last it throws the original exception.
    // NOTE: Should be synchronized throw the connection
    private T InvokeApiCall<T>(bool authorizedCall, Func<T> call)
    {
      // Upper bound on the backoff delay: 300 × 1000 = 300,000 ms, which is 5 minutes.
      int maxDelayInMilliseconds = 300 * 1000; //5 min
      int retry = 0;

      while (true)
      {
        try
        {
          return call.Invoke();
        }
        catch (Exception ex)
        {
          // An authorization failure is never retried as a transient error; the call either
          // re-logs in once or ends up at the final throw.
          if (this.IsUnauthorizedException(ex))
          {
            var webEx = ex as WebException;
            if (webEx != null && webEx.Response != null)
              webEx.Response.Dispose();

            if (authorizedCall)
            {
              lock (this.synObj)
              {
                // allowRelogin keeps other threads from logging in again while a re-login is
                // running. Setting authorizedCall to false allows only one re-login per call.
                if (this.allowRelogin)
                {
                  this.allowRelogin = false;
                  authorizedCall = false;
                  try
                  {
                    this.InternalLogin();
                  }
                  finally
                  {
                    this.allowRelogin = true;
                  }
                  continue;
                }
              }
            }
          }
          else if (retry < this.FailoverRetries && this.IsRetriableException(ex))
          {
            int initialDelay = this.ErrorFailoverMinDelay;

            int? retriableDelay = this.GetRetriableDelay(ex);
            int delay;
            if (retriableDelay.HasValue && retriableDelay.Value > 0)
            {
              if (retriableDelay.Value > MaxAllowedDelayInMilliseconds)
                throw this.WrapExceptionWithDispose(ex);

              // Jitter between 0 and min(initialDelay, 1000) − 1 ms is taken from TickCount; an
              // initialDelay of 0 takes none.
              int jitter = Math.Abs(Environment.TickCount % (initialDelay < 1000 ? Math.Max(initialDelay, 1) : 1000));
              delay = retriableDelay.Value + jitter;
            }
            else
            {
              // Exponential backoff: with the default 300 ms and retry 2, delay = 4 × 300 + jitter
              // (0–299) ms, which is 1200 to 1499 ms.
              delay = (1 << retry) * initialDelay + Math.Abs(Environment.TickCount % (initialDelay < 1000 ? Math.Max(initialDelay, 1) : 1000));

              // the next retry is at most 5 minutes away. This ensures that we don't wait 30 minutes on the last retry.
              if (delay > maxDelayInMilliseconds)
                delay = maxDelayInMilliseconds;
            }

            // set minimum retry interval
            if (delay < initialDelay)
              delay = initialDelay;

            // Blocks the calling thread for the whole delay.
            Thread.Sleep(delay);
            retry++;
            continue;
          }

          throw this.WrapExceptionWithDispose(ex);
        }
      }
    }


    /// <summary>
    /// WrapExceptionWithDispose method converts the given exception to the exception specific for connector. 
    /// And calls Dispose to that exception, if this exception is inherited from WebException.
    /// After converting to the serializable Exception WebException can not be used.
    /// </summary>
    private Exception WrapExceptionWithDispose(Exception ex)
    {
      // The wrapper is built before the response is disposed, so WrapException can still read the
      // response.
      Exception wrappedEx = this.WrapException(ex);

      var webEx = ex as WebException;
      if (webEx != null && webEx.Response != null)
        webEx.Response.Dispose();

      return wrappedEx;
    }
#endregion

    public Stream CreateDataStream(string data)
    {
      var stream = new MemoryStream();

      byte[] bytes = Encoding.UTF8.GetBytes(data);

      stream.Write(bytes, 0, bytes.Length);
      // Rewinds so the caller reads from the start.
      stream.Position = 0;

      return stream;
    }

    public Stream CreateDataStream(object data)
    {
      var stream = new MemoryStream();
      byte[] bytes;

      // Any value that is neither a string nor a byte[] throws InvalidCastException.
      if (data is string)
      {
        bytes = Encoding.UTF8.GetBytes((string)data);
      }
      else
        bytes = (byte[])data;

      stream.Write(bytes, 0, bytes.Length);
      stream.Position = 0;

      return stream;
    }

  }
}
