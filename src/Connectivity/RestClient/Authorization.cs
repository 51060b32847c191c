using System;
using System.Collections.Generic;
using System.Text;

namespace Devart.Connectivity.RestClient
{
  /// <summary>
  /// The credentials of a session.
  /// </summary>
  internal interface IAuthorizer
  {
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
  }

  /// <summary>
  /// Tokens in a JSON file: an object of keys, each holding the converter's entries.
  /// </summary>
  internal sealed class FileTokenManagerService : ITokenManagerService
  {
    private readonly string path;
    private readonly ITokenValueConverter converter;

    public FileTokenManagerService(string path, ITokenValueConverter converter)
    {
      if (string.IsNullOrEmpty(path))
        throw new ArgumentException("Path cannot be empty.");
      this.path = path;
      this.converter = converter;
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
  }

  /// <summary>
  /// Tokens on a token server (an http or https address).
  /// </summary>
  internal sealed class RestTokenManagerService : ITokenManagerService
  {
    private readonly string address;

    public RestTokenManagerService(string address)
    {
      this.address = address;
    }
  }
}
