using System;
using System.Collections.Generic;
using System.Data.Common;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Text;

using Devart.Connectivity.Properties;
using Devart.Connectivity.RestClient;
using Devart.MetadataProvider.Metadata;
using Newtonsoft.Json;

namespace Devart.Connectivity
{
  /// <summary>
  /// Adds a client to the base service: each login builds a fresh client from the subclass factory
  /// and logs it in.
  /// </summary>
  internal abstract class ConnectorService<TClient, TOptions> : ConnectorServiceBase<TOptions>
    where TClient : ConnectorClient<TOptions>
    where TOptions : BaseConnectorOptions
  {
    protected abstract TClient CreateConnectorClient();

    public ConnectorService(TOptions options)
      : base(options)
    {
    }

    public TClient Client { get; private set; }

    protected override void InternalLogin()
    {
      this.Client = this.CreateConnectorClient();
      this.Client.Login();
    }

    protected override void InternalLogout()
    {
      // Client is null when the first login failed before creating it.
      this.Client?.Logout();
    }

    public override void Ping()
    {
      // Needs a prior login, since Client stays null until InternalLogin creates it.
      this.Client.Ping();
    }
  }

  internal abstract class ConnectorServiceBase<TOptions> : IConnectorService
    where TOptions : BaseConnectorOptions
  {
    public ConnectorServiceBase(TOptions options)
    {
      this.Options = options;
      // UtcDates is copied once here, so later changes to the options do not reach the service.
      this.UtcDates = this.Options.UtcDates;
    }

    public TOptions Options
    {
      get;
      private set;
    }

    public IServiceMetadata Metadata
    {
      get;
      private set;
    }

    public bool UtcDates
    {
      get;
      set;
    }

    public virtual IOperation CreateOperation(string name, Dictionary<string, object> options = null)
    {
      throw new NotSupportedException();
    }

    public virtual void Dispose()
    {
      this.Metadata = null;
    }

    protected abstract IServiceMetadata CreateMetadata(IMetadataStore store);

    public abstract void Ping();

    public void Login()
    {
      try
      {
        this.InternalLogin();

        // Metadata is built only once the subclass login has succeeded; a failure in either step
        // takes the catch path.
        this.InitMetadata();
      }
      catch (Exception error)
      {
        // Rolls back a partial login before rethrowing, so Metadata is null after any failed
        // Login.
        this.InternalLogout();
        this.Metadata = null;

        throw error;
      }
    }

    public void Logout()
    {
      this.InternalLogout();
      this.Metadata = null;
    }

    protected abstract void InternalLogin();

    protected abstract void InternalLogout();

    protected virtual void InitMetadata()
    {
      IMetadataStore store = null;

      // With no MetadataServer, CreateMetadata receives a null store.
      if (this.Options.MetadataServer != null)
        store = CreateMetadataStore(this.Options.MetadataServer);

      this.Metadata = CreateMetadata(store);
    }

    private IMetadataStore CreateMetadataStore(string address)
    {
      if (!string.IsNullOrEmpty(address) && address.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
      {
        return new FileMetadataStore(address.Substring("file://".Length));
      }
      else if (!string.IsNullOrEmpty(address))
      {
        // Any other non-empty address must parse as an absolute URI or the Uri constructor throws;
        // a scheme other than http or https yields a null store.
        var uri = new Uri(address);
        if (uri.Scheme == "http" || uri.Scheme == "https")
          return new RestMetadataStore(address);
      }

      return null;
    }
  }

  /// <summary>
  /// Keeps the whole file as one JSON object of string keys and values. The file is read only once,
  /// in the constructor, so later changes made to it from outside are not seen.
  /// </summary>
  internal sealed class FileMetadataStore : IMetadataStore
  {
    private readonly string path;
    private readonly Dictionary<string, string> data;

    public FileMetadataStore(string path)
    {
      if (string.IsNullOrEmpty(path))
        throw new Exception("Path cannot be empty.");

      this.path = path;

      // A missing file starts as an empty map, and the first put creates the file.
      if (File.Exists(path))
        this.data = JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(path));
      else
        this.data = new Dictionary<string, string>();
    }

    #region Methods

    public string GetString(string key)
    {
      string result;
      if (this.data.TryGetValue(key, out result))
        return result;
      else
        return null;
    }

    public void PutString(string key, string value)
    {
      this.data[key] = value;

      // Each put rewrites the whole file with every key, so the cost of a write grows with the
      // number of entries.
      string text = JsonConvert.SerializeObject(this.data);

      File.WriteAllText(this.path, text);
    }

    #endregion
  }

  /// <summary>
  /// Sends every key to one endpoint; the key travels in a request header, not in the URL.
  /// </summary>
  internal sealed class RestMetadataStore : IMetadataStore
  {
    private readonly string address;
    /// <summary>
    /// Puts all of this store's requests into their own connection group, so they use their own
    /// pooled connections.
    /// </summary>
    private readonly string connectionGroupName = "SkyviaMetadataStore";

    public RestMetadataStore(string address)
    {
      this.address = address;
    }

    public string GetString(string key)
    {
#pragma warning disable 0618
      HttpWebRequest request = this.CreateRequest(key);
      request.Method = "GET";

      // Any failure, including a non-success status that GetResponse raises as a WebException, is
      // swallowed and reported as a missing value.
      try
      {
        using (HttpWebResponse response = request.GetResponse() as HttpWebResponse)
        {
          return ReadResponseString(response);
        }
      }
      catch
      {
      }

      return null;
    }

    public void PutString(string key, string value)
    {
      // The body is the UTF-8 value; ContentLength must match this byte count, not the string
      // length.
      byte[] postData = Encoding.UTF8.GetBytes(value);

#pragma warning disable 0618
      HttpWebRequest request = this.CreateRequest(key);
      request.Method = "POST";
      request.ContentType = "text/plain";
      request.ContentLength = postData.Length;

      try
      {
        using (Stream stream = request.GetRequestStream())
        {
          stream.Write(postData, 0, postData.Length);
        }

        // The response is only opened and disposed, which completes the request and releases its
        // connection.
        using (HttpWebResponse response = request.GetResponse() as HttpWebResponse)
        {
        }
      }
      catch
      {
      }
    }

    private HttpWebRequest CreateRequest(string key)
    {
      HttpWebRequest request = (HttpWebRequest)WebRequest.Create(this.address);
      request.Headers.Add("Accept-Encoding", "gzip");
      // The key is passed through EscapeDataString before it is put into the header.
      request.Headers.Add("X-METADATA-KEY", System.Data.Common.ShimUtils.EscapeDataString(key));
      request.UserAgent = "Devart";

      // Sends the POST body at once instead of waiting for a 100-Continue reply.
      request.ServicePoint.Expect100Continue = false;
      request.ConnectionGroupName = this.connectionGroupName;

      return request;
    }

    private static string ReadResponseString(HttpWebResponse response)
    {
      Stream stream = response.GetResponseStream();
      // Gzip is requested in CreateRequest, so a gzip-encoded reply is decompressed here; any
      // other encoding is read as is.
      if ("gzip".Equals(response.ContentEncoding, StringComparison.OrdinalIgnoreCase))
        stream = new GZipStream(stream, CompressionMode.Decompress);

      // Disposing the reader also closes the stream it wraps, and through it the response stream.
      using (StreamReader reader = new StreamReader(stream))
      {
        return reader.ReadToEnd();
      }
    }
  }
}
