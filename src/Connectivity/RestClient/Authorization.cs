using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using Newtonsoft.Json;

namespace Devart.Connectivity.RestClient
{
  /// <summary>
  /// Adds the credentials of a session to a request.
  /// </summary>
  internal interface IAuthorizer
  {
    void Authorize(HttpWebRequest request);
  }

  /// <summary>
  /// HTTP Basic authorization: "Authorization: Basic base64(user:password)".
  /// </summary>
  internal sealed class BasicAuthorizer : IAuthorizer
  {
    private readonly string header;

    public BasicAuthorizer(string user, string password)
    {
      header = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes((user ?? string.Empty) + ":" + (password ?? string.Empty)));
    }

    public void Authorize(HttpWebRequest request)
    {
      request.Headers[HttpRequestHeader.Authorization] = header;
    }
  }

  /// <summary>
  /// Turns a token into the entries that a token manager keeps, and back.
  /// </summary>
  internal interface ITokenValueConverter
  {
    string FromDictionary(Dictionary<string, string> list);

    Dictionary<string, string> ToDictionary(string token);
  }

  /// <summary>
  /// Keeps tokens between sessions under keys.
  /// </summary>
  internal interface ITokenManagerService
  {
    string GetToken(string key);

    void PutToken(string key, string token);
  }

  /// <summary>
  /// Keeps tokens in a JSON file: an object of keys, each holding the converter's entries. The
  /// file is read on each get and rewritten on each put.
  /// </summary>
  internal sealed class FileTokenManagerService : ITokenManagerService
  {
    private readonly string path;
    private readonly ITokenValueConverter converter;
    private readonly object sync = new object();

    public FileTokenManagerService(string path, ITokenValueConverter converter)
    {
      if (string.IsNullOrEmpty(path))
        throw new ArgumentException("Path cannot be empty.");
      this.path = path;
      this.converter = converter;
    }

    private Dictionary<string, Dictionary<string, string>> Load()
    {
      if (!File.Exists(path))
        return new Dictionary<string, Dictionary<string, string>>();
      return JsonConvert.DeserializeObject<Dictionary<string, Dictionary<string, string>>>(File.ReadAllText(path))
        ?? new Dictionary<string, Dictionary<string, string>>();
    }

    public string GetToken(string key)
    {
      lock (sync)
      {
        Dictionary<string, string> entries;
        return Load().TryGetValue(key, out entries) ? converter.FromDictionary(entries) : null;
      }
    }

    public void PutToken(string key, string token)
    {
      lock (sync)
      {
        var data = Load();
        data[key] = converter.ToDictionary(token);
        File.WriteAllText(path, JsonConvert.SerializeObject(data));
      }
    }
  }

  /// <summary>
  /// Tokens in the Windows registry, which this platform does not have.
  /// </summary>
  internal sealed class RegistryTokenManagerService : ITokenManagerService
  {
    public RegistryTokenManagerService(string path, ITokenValueConverter converter)
    {
      throw new PlatformNotSupportedException("A registry token server (reg://) is supported on Windows only.");
    }

    public string GetToken(string key)
    {
      throw new PlatformNotSupportedException();
    }

    public void PutToken(string key, string token)
    {
      throw new PlatformNotSupportedException();
    }
  }

  /// <summary>
  /// Tokens on a token server: GET reads and POST writes the token of the key that the
  /// X-TOKEN-KEY header names. A failed call reads as no token.
  /// </summary>
  internal sealed class RestTokenManagerService : ITokenManagerService
  {
    private static readonly HttpClient Client = new HttpClient();
    private readonly string address;

    public RestTokenManagerService(string address)
    {
      this.address = address;
    }

    private HttpRequestMessage CreateRequest(HttpMethod method, string key)
    {
      var request = new HttpRequestMessage(method, address);
      request.Headers.Add("X-TOKEN-KEY", System.Data.Common.ShimUtils.EscapeDataString(key));
      return request;
    }

    public string GetToken(string key)
    {
      try
      {
        using (var response = Client.Send(CreateRequest(HttpMethod.Get, key)))
        {
          if (!response.IsSuccessStatusCode)
            return null;
          using (var reader = new StreamReader(response.Content.ReadAsStream()))
            return reader.ReadToEnd();
        }
      }
      catch (HttpRequestException)
      {
        return null;
      }
    }

    public void PutToken(string key, string token)
    {
      var request = CreateRequest(HttpMethod.Post, key);
      request.Content = new StringContent(token ?? string.Empty, Encoding.UTF8, "text/plain");
      try
      {
        using (Client.Send(request))
        {
        }
      }
      catch (HttpRequestException)
      {
      }
    }
  }
}
