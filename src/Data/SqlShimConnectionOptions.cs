using System;
using System.Collections;
using Devart.Common;

namespace Devart.Data
{
  /// <summary>
  /// The keys that every SqlShim provider shares: timeouts, failover, proxy, licence key, read-only,
  /// local failover and persist security info. Providers add their own keys to the synonym table
  /// after AddCommonSynonyms.
  /// </summary>
  internal abstract class SqlShimConnectionOptions : DbConnectionOptions
  {
    /// <summary>
    /// File paths compare without case where the file system ignores it.
    /// </summary>
    protected static readonly StringComparison pathComparison =
      SqlShimUtils.IsCaseSensitiveFileSystem ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;

    private readonly int connectionTimeout;
    private readonly int defaultCommandTimeout;
    private readonly int failoverRetries;
    private readonly string proxyHost;
    private readonly int proxyPort;
    private readonly string proxyUser;
    private readonly string proxyPassword;
    private readonly string licenseKey;
    private readonly bool readOnly;
    private readonly bool localFailover;
    private readonly bool persistSecurityInfo;

    /// <summary>
    /// Adds the common keys with their spellings; the canonical names are lower case with spaces.
    /// </summary>
    protected static void AddCommonSynonyms(Hashtable synonyms)
    {
      // Hashtable.Add throws on a key that is already present, so a provider must not add any of
      // these spellings again.
      synonyms.Add("connection timeout", "connection timeout");
      synonyms.Add("connectiontimeout", "connection timeout");
      synonyms.Add("connect timeout", "connection timeout");
      synonyms.Add("default command timeout", "default command timeout");
      synonyms.Add("defaultcommandtimeout", "default command timeout");
      synonyms.Add("failover retries", "failover retries");
      synonyms.Add("failoverretries", "failover retries");
      synonyms.Add("proxy host", "proxy host");
      synonyms.Add("proxyhost", "proxy host");
      synonyms.Add("proxy port", "proxy port");
      synonyms.Add("proxyport", "proxy port");
      synonyms.Add("proxy user", "proxy user");
      synonyms.Add("proxyuser", "proxy user");
      synonyms.Add("proxy password", "proxy password");
      synonyms.Add("proxypassword", "proxy password");
      synonyms.Add("license key", "license key");
      synonyms.Add("licensekey", "license key");
      synonyms.Add("readonly", "readonly");
      synonyms.Add("read only", "readonly");
      synonyms.Add("local failover", "local failover");
      synonyms.Add("localfailover", "local failover");
      synonyms.Add("persist security info", "persist security info");
      synonyms.Add("persistsecurityinfo", "persist security info");
    }

    protected SqlShimConnectionOptions(string connectionString, Hashtable synonyms)
      : base(connectionString, synonyms)
    {
      // Defaults when a key is absent: 15 for the connection timeout, DefaultTimeout for commands,
      // 3 failover retries and 3128 for the proxy port. Text keys default to empty strings and
      // flags to false.
      connectionTimeout = ConvertValueToInt32("connection timeout", 15);
      defaultCommandTimeout = ConvertValueToInt32("default command timeout", SqlShimConnection.DefaultTimeout);
      failoverRetries = ConvertValueToInt32("failover retries", 3);
      proxyHost = ConvertValueToString("proxy host", "");
      proxyPort = ConvertValueToInt32("proxy port", 3128);
      proxyUser = ConvertValueToString("proxy user", "");
      proxyPassword = ConvertValueToString("proxy password", "");
      licenseKey = ConvertValueToString("license key", "");
      readOnly = ConvertValueToBoolean("readonly", false);
      localFailover = ConvertValueToBoolean("local failover", false);
      persistSecurityInfo = ConvertValueToBoolean("persist security info", false);
    }

    /// <summary>
    /// Copies the parsed values instead of parsing the connection string again.
    /// </summary>
    protected SqlShimConnectionOptions(SqlShimConnectionOptions from)
      : base(from)
    {
      connectionTimeout = from.connectionTimeout;
      defaultCommandTimeout = from.defaultCommandTimeout;
      failoverRetries = from.failoverRetries;
      proxyHost = from.proxyHost;
      proxyPort = from.proxyPort;
      proxyUser = from.proxyUser;
      proxyPassword = from.proxyPassword;
      licenseKey = from.licenseKey;
      readOnly = from.readOnly;
      localFailover = from.localFailover;
      persistSecurityInfo = from.persistSecurityInfo;
    }

    public int ConnectionTimeout { get { return connectionTimeout; } }

    public int DefaultCommandTimeout { get { return defaultCommandTimeout; } }

    public int FailoverRetries { get { return failoverRetries; } }

    public string ProxyHost { get { return proxyHost; } }

    public int ProxyPort { get { return proxyPort; } }

    public string ProxyUser { get { return proxyUser; } }

    public string ProxyPassword { get { return proxyPassword; } }

    public string LicenseKey { get { return licenseKey; } }

    public bool Readonly { get { return readOnly; } }

    public override bool LocalFailover { get { return localFailover; } }

    /// <summary>
    /// Persist Security Info: the connection string keeps its passwords after Open.
    /// </summary>
    public bool HasPersistablePassword { get { return persistSecurityInfo; } }

    public static int GetHashCodeOfPath(string path)
    {
      // A null path hashes to 0.
      if (path == null)
        return 0;
      // The path is lower-cased where the file system ignores case, so "Data" and "data" hash
      // alike, in step with pathComparison.
      return SqlShimUtils.IsCaseSensitiveFileSystem ? path.GetHashCode() : path.ToLowerInvariant().GetHashCode();
    }

    public override bool Equals(object obj)
    {
      SqlShimConnectionOptions other = obj as SqlShimConnectionOptions;
      // Every field takes part, passwords and licence key included, so options that differ in any
      // key are not equal.
      return other != null && base.Equals(obj) &&
        connectionTimeout == other.connectionTimeout &&
        defaultCommandTimeout == other.defaultCommandTimeout &&
        failoverRetries == other.failoverRetries &&
        proxyHost == other.proxyHost &&
        proxyPort == other.proxyPort &&
        proxyUser == other.proxyUser &&
        proxyPassword == other.proxyPassword &&
        licenseKey == other.licenseKey &&
        readOnly == other.readOnly &&
        localFailover == other.localFailover &&
        persistSecurityInfo == other.persistSecurityInfo;
    }

    public override int GetHashCode()
    {
      // Uses only fields that Equals also compares, so equal options always hash alike. The shift
      // spreads the command timeout: 30 becomes 7680 before the XOR. proxyHost must not be null
      // here, or GetHashCode throws.
      return base.GetHashCode() ^ connectionTimeout ^ (defaultCommandTimeout << 8) ^ proxyHost.GetHashCode() ^ proxyPort;
    }
  }
}
