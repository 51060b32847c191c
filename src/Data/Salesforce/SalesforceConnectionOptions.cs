/*
 * Parses a connection string into the settings the Salesforce provider reads. A static synonym
 * table maps each accepted key spelling to one canonical name. The parsing constructor then looks
 * up every value by that canonical name with a default, and turns the server value into a full
 * SOAP login endpoint. The copy constructor, Clone and UsersConnectionString build independent
 * copies, with the header options cloned rather than shared. Equals and GetHashCode cover every
 * parsed field on top of the base comparison.
 */
using Devart.Common;
using System;
using System.Web;

namespace Devart.Data.Salesforce
{
  internal sealed class SalesforceConnectionOptions : SqlShimConnectionOptions
  { 
    /// <summary>
    /// Maps every accepted key, including spaced and unspaced forms and short aliases, to its
    /// canonical name; shared by all instances and filled once in the static constructor. For
    /// example "uid", "user" and "userid" all resolve to "user id", which is the only key the
    /// constructor reads.
    /// </summary>
    private static readonly System.Collections.Hashtable parseSynonyms;

    private string server;

    private string userId;
    private string password;

    private AuthenticationType authenticationType;
    private string token;
    private string refreshToken;
    private string clientId;
    private string clientSecret;

    private string sessionId;
    private string organizationId;

    private bool deferredLogin;

    private bool systemObjects;
    private bool preserveNames;
    private string sObjects;

    /// <summary>
    /// Defaults to null when the key is absent, unlike most string fields here, which default to an
    /// empty string.
    /// </summary>
    private string dataCache;
    private string metadataCache;
    private bool upgradeCache;
    private bool cacheAll;
    private int defaultRefreshInterval;
    private bool refreshMetadata;

    /// <summary>
    /// Request header settings read from the header keywords; each instance owns its own object.
    /// </summary>
    private HeaderOptions headerOptions;
    private bool includeDeleted;
    private bool checkBatchForDuplicateIds;
    private bool ignoreBlankValues;

    static SalesforceConnectionOptions()
    {
      // Common keys from the base are registered first; Hashtable.Add throws on a key already
      // present, so a new alias must not repeat an existing entry.
      parseSynonyms = Utils.CreateHashtable(true);
      AddCommonSynonyms(parseSynonyms);

      parseSynonyms.Add("server", "server");
      parseSynonyms.Add("host", "server");
      parseSynonyms.Add("user id", "user id");
      parseSynonyms.Add("userid", "user id");
      parseSynonyms.Add("user", "user id");
      parseSynonyms.Add("uid", "user id");
      parseSynonyms.Add("password", "password");
      parseSynonyms.Add("pwd", "password");
      parseSynonyms.Add("authentication type", "authenticationtype");
      parseSynonyms.Add("authenticationtype", "authenticationtype");
      parseSynonyms.Add("security token", "security token");
      parseSynonyms.Add("securitytoken", "security token");
      parseSynonyms.Add("session id", "sessionid");
      parseSynonyms.Add("sessionid", "sessionid");
      parseSynonyms.Add("organization id", "organizationid");
      parseSynonyms.Add("organizationid", "organizationid");
      parseSynonyms.Add("refresh token", "refreshtoken");
      parseSynonyms.Add("refreshtoken", "refreshtoken");
      parseSynonyms.Add("client id", "clientid");
      parseSynonyms.Add("clientid", "clientid");
      parseSynonyms.Add("client secret", "clientsecret");
      parseSynonyms.Add("clientsecret", "clientsecret");
      // Bare "token" is an alias for the security token, not for the refresh token.
      parseSynonyms.Add("token", "security token");
      parseSynonyms.Add("deferred login", "deferred login");
      parseSynonyms.Add("deferredlogin", "deferred login");
      parseSynonyms.Add("system objects", "system objects");
      parseSynonyms.Add("systemobjects", "system objects");
      parseSynonyms.Add("preserve names", "preserve names");
      parseSynonyms.Add("preservenames", "preserve names");
      parseSynonyms.Add("sobjects", "sobjects");
      parseSynonyms.Add("data cache", "data cache");
      parseSynonyms.Add("datacache", "data cache");
      parseSynonyms.Add("metadata cache", "metadata cache");
      parseSynonyms.Add("metadatacache", "metadata cache");
      parseSynonyms.Add("upgrade cache", "upgrade cache");
      parseSynonyms.Add("upgradecache", "upgrade cache");
      parseSynonyms.Add("cache all", "cache all");
      parseSynonyms.Add("cacheall", "cache all");

      parseSynonyms.Add("default refresh interval", "default refresh interval");
      parseSynonyms.Add("defaultrefreshinterval", "default refresh interval");
      // Only the spaced form of this key is registered, so "refreshmetadata" is not accepted as an
      // alias.
      parseSynonyms.Add("refresh metadata", "refresh metadata");

      // Header keys reuse the keyword constants from HeaderOptions, so the table and the
      // constructor below look up the same strings; each maps only to itself.
      parseSynonyms.Add(Data.Salesforce.HeaderOptions.BatchSizeKeyword, Data.Salesforce.HeaderOptions.BatchSizeKeyword);
      parseSynonyms.Add(Data.Salesforce.HeaderOptions.UpdateMruKeyword, Data.Salesforce.HeaderOptions.UpdateMruKeyword);
      parseSynonyms.Add(Data.Salesforce.HeaderOptions.TriggerAutoResponseEmailKeyword, Data.Salesforce.HeaderOptions.TriggerAutoResponseEmailKeyword);
      parseSynonyms.Add(Data.Salesforce.HeaderOptions.TriggerOtherEmailKeyword, Data.Salesforce.HeaderOptions.TriggerOtherEmailKeyword);
      parseSynonyms.Add(Data.Salesforce.HeaderOptions.TriggerUserEmailKeyword, Data.Salesforce.HeaderOptions.TriggerUserEmailKeyword);
      parseSynonyms.Add(Data.Salesforce.HeaderOptions.UseAssignmentRulesKeyword, Data.Salesforce.HeaderOptions.UseAssignmentRulesKeyword);

      parseSynonyms.Add("include deleted", "include deleted");
      parseSynonyms.Add("includedeleted", "include deleted");
      parseSynonyms.Add("check batch for duplicate ids", "check batch for duplicate ids");
      parseSynonyms.Add("checkbatchforduplicateids", "check batch for duplicate ids");
      parseSynonyms.Add("ignore blank values", "ignore blank values");
      parseSynonyms.Add("ignoreblankvalues", "ignore blank values");
    }

    /// <summary>
    /// Base parsing runs first with the synonym table, then each field is read by its canonical
    /// key, with the default given here used when the key is absent.
    /// </summary>
    public SalesforceConnectionOptions(string connectionString) :
      base(connectionString, parseSynonyms)
    {
      // The server is turned into an endpoint during parsing, so Server holds a full URI; an empty
      // or missing value yields the default login endpoint.
      server = ProcessHostUrl(ConvertValueToString("server", ""));
      userId = ConvertValueToString("user id", "");
      password = ConvertValueToString("password", "");

      // A missing authentication type falls back to user name and password.
      authenticationType = ConvertToAuthenticationType("authenticationtype", AuthenticationType.UserNamePassword);
      refreshToken = ConvertValueToString("refreshtoken", "");
      clientId = ConvertValueToString("clientid", "");
      clientSecret = ConvertValueToString("clientsecret", "");
      token = ConvertValueToString("security token", "");

      sessionId = ConvertValueToString("sessionid", "");
      organizationId = ConvertValueToString("organizationid", "");

      // Login defaults to deferred; system objects, preserve names and upgrade cache also default
      // to true, while every other boolean read here defaults to false.
      deferredLogin = ConvertValueToBoolean("deferred login", true);

      systemObjects = ConvertValueToBoolean("system objects", true);
      preserveNames = ConvertValueToBoolean("preserve names", true);
      sObjects = ConvertValueToString("sobjects", "");

      dataCache = ConvertValueToString("data cache", null);
      metadataCache = ConvertValueToString("metadata cache", null);
      upgradeCache = ConvertValueToBoolean("upgrade cache", true);
      cacheAll = ConvertValueToBoolean("cache all", false);
      defaultRefreshInterval = ConvertValueToInt32("default refresh interval", SalesforceConnectionStringBuilder.DefaultRefreshIntervalValue);
      refreshMetadata = ConvertValueToBoolean("refresh metadata", false);

      // A fresh HeaderOptions is filled from the connection string; batch size falls back to its
      // default constant and the flags to false.
      headerOptions = new HeaderOptions();
      headerOptions.BatchSize = ConvertValueToInt32(HeaderOptions.BatchSizeKeyword, HeaderOptions.DefaultBatchSize);
      headerOptions.UpdateMru = ConvertValueToBoolean(HeaderOptions.UpdateMruKeyword, false);
      headerOptions.TriggerAutoResponseEmail = ConvertValueToBoolean(HeaderOptions.TriggerAutoResponseEmailKeyword, false);
      headerOptions.TriggerOtherEmail = ConvertValueToBoolean(HeaderOptions.TriggerOtherEmailKeyword, false);
      headerOptions.TriggerUserEmail = ConvertValueToBoolean(HeaderOptions.TriggerUserEmailKeyword, false);
      headerOptions.UseAssignmentRules = ConvertValueToBoolean(HeaderOptions.UseAssignmentRulesKeyword, false);

      includeDeleted = ConvertValueToBoolean("include deleted", false);
      checkBatchForDuplicateIds = ConvertValueToBoolean("check batch for duplicate ids", false);
      ignoreBlankValues = ConvertValueToBoolean("ignore blank values", false);
    }

    /// <summary>
    /// Copies field by field; strings are immutable and the rest are values, so only headerOptions
    /// needs a deep copy.
    /// </summary>
    public SalesforceConnectionOptions(SalesforceConnectionOptions from) :
      base(from)
    {
      server = from.server;

      userId = from.userId;
      password = from.password;

      authenticationType = from.authenticationType;
      token = from.token;
      sessionId = from.sessionId;
      organizationId = from.organizationId;
      refreshToken = from.refreshToken;
      clientId = from.clientId;
      clientSecret = from.clientSecret;

      systemObjects = from.systemObjects;
      preserveNames = from.preserveNames;
      sObjects = from.sObjects;

      deferredLogin = from.deferredLogin;

      // Cloned so changing header settings on the copy leaves the source's settings untouched.
      headerOptions = (HeaderOptions)from.headerOptions.Clone();

      dataCache = from.dataCache;
      metadataCache = from.metadataCache;
      upgradeCache = from.upgradeCache;
      cacheAll = from.cacheAll;
      defaultRefreshInterval = from.defaultRefreshInterval;
      refreshMetadata = from.refreshMetadata;
      includeDeleted = from.includeDeleted;
      checkBatchForDuplicateIds = from.checkBatchForDuplicateIds;
      ignoreBlankValues = from.ignoreBlankValues;
    }

    /// <summary>
    /// Returns an independent copy made through the copy constructor.
    /// </summary>
    public override object Clone()
    {
      return new SalesforceConnectionOptions(this);
    }

    public string DataCache
    {
      get { return dataCache; }
    }

    public string MetadataCache
    {
      get { return metadataCache; }
    }

    public bool UpgradeCache
    {
      get { return upgradeCache; }
    }

    public bool CacheAll
    {
      get { return cacheAll; }
    }

    public int DefaultRefreshInterval
    {
      get { return defaultRefreshInterval; }
    }

    public bool DeferredLogin
    {
      get { return deferredLogin; }
    }

    public bool RefreshMetadata
    {
      get { return refreshMetadata; }
    }

    public string Server
    {
      get { return server; }
    }

    public string UserId
    {
      get { return userId; }
    }

    public string Password
    {
      get { return password; }
    }

    public AuthenticationType Authentication
    {
      get { return authenticationType; }
    }

    public string SecurityToken
    {
      get { return token; }
    }

    public string RefreshToken
    {
      get { return refreshToken; }
    }

    public string ClientId
    {
      get { return clientId; }
    }

    public string ClientSecret
    {
      get { return clientSecret; }
    }

    public string SessionId
    {
      get { return sessionId; }
    }

    public string OrganizationId
    {
      get { return organizationId; }
    }

    public bool SystemObjects
    {
      get { return systemObjects; }
    }

    public bool PreserveNames
    {
      get { return preserveNames; }
    }

    public string SObjects
    {
      get { return sObjects; }
    }

    public HeaderOptions HeaderOptions
    {
      get { return headerOptions; }
    }

    public bool IncludeDeleted
    {
      get { return includeDeleted; }
    }

    public bool CheckBatchForDuplicateIds
    {
      get { return checkBatchForDuplicateIds; }
    }

    public bool IgnoreBlankValues
    {
      get { return ignoreBlankValues; }
    }

    /// <summary>
    /// A null or non-matching type yields false; otherwise the base comparison must hold and every
    /// field must match, with both cache paths compared by the base pathComparison and header
    /// options by their own Equals.
    /// </summary>
    public override bool Equals(object obj)
    {
      SalesforceConnectionOptions opts = obj as SalesforceConnectionOptions;
      if (opts == null)
        return false;
      return base.Equals(obj) &&
        this.server == opts.server &&
        this.userId == opts.userId &&
        this.deferredLogin == opts.deferredLogin &&
        this.password == opts.password &&
        this.authenticationType == opts.authenticationType &&
        this.token == opts.token &&
        this.sessionId == opts.sessionId &&
        this.organizationId == opts.organizationId &&
        this.refreshToken == opts.refreshToken &&
        this.clientId == opts.clientId &&
        this.clientSecret == opts.clientSecret &&
        this.systemObjects == opts.systemObjects &&
        this.preserveNames == opts.preserveNames &&
        this.sObjects == opts.sObjects &&
        this.refreshMetadata == opts.refreshMetadata &&
        this.cacheAll == opts.cacheAll &&
        this.upgradeCache == opts.upgradeCache &&
        this.defaultRefreshInterval == opts.defaultRefreshInterval &&
        String.Equals(dataCache, opts.dataCache, pathComparison) &&
        String.Equals(metadataCache, opts.metadataCache, pathComparison) &&
        headerOptions.Equals(opts.headerOptions) &&
        includeDeleted == opts.includeDeleted &&
        checkBatchForDuplicateIds == opts.checkBatchForDuplicateIds &&
        ignoreBlankValues == opts.ignoreBlankValues;
    }

    /// <summary>
    /// When the password is to be hidden and the base reports it as not persistable, the parameters
    /// are removed from a copy so this instance keeps its values; both the proxy password and the
    /// password are stripped and the resulting string returned. Otherwise the base string is
    /// returned as is.
    /// </summary>
    public override string UsersConnectionString(bool hidePassword)
    {
      if (hidePassword && !HasPersistablePassword)
      {
        SalesforceConnectionOptions opts = new SalesforceConnectionOptions(this);
        opts.RemoveParameter(ProxyOptions.ProxyPasswordKeyword);
        return opts.RemoveParameter("Password");
      }
      else
        return base.ToString();
    }

    /// <summary>
    /// Combines field hashes with bitwise OR. Each boolean and the refresh interval is shifted left
    /// by a counter j that runs from 0 for deferredLogin to 6 for defaultRefreshInterval, so a true
    /// flag (hash 1) sets its own bit instead of all landing on bit 0. Cache paths use the base
    /// path hash, as Equals uses the path comparison for them.
    /// </summary>
    public override int GetHashCode()
    {
      int j = 0;
      return base.GetHashCode() |
        server.GetHashCode() |
        userId.GetHashCode() |
        password.GetHashCode() |
        authenticationType.GetHashCode() |
        token.GetHashCode() |
        sessionId.GetHashCode() |
        organizationId.GetHashCode() |
        refreshToken.GetHashCode() |
        clientId.GetHashCode() |
        clientSecret.GetHashCode() |
        deferredLogin.GetHashCode() << j++ |
        systemObjects.GetHashCode() << j++ |
        preserveNames.GetHashCode() << j++ |
        refreshMetadata.GetHashCode() << j++ |
        cacheAll.GetHashCode() << j++ |
        upgradeCache.GetHashCode() << j++ |
        defaultRefreshInterval.GetHashCode() << j++ |
        SqlShimConnectionOptions.GetHashCodeOfPath(dataCache) |
        SqlShimConnectionOptions.GetHashCodeOfPath(metadataCache) |
        sObjects.GetHashCode() |
        headerOptions.GetHashCode() |
        includeDeleted.GetHashCode() |
        checkBatchForDuplicateIds.GetHashCode() |
        ignoreBlankValues.GetHashCode();
    }

    /// <summary>
    /// Reads the raw string, using the text form of defaultValue when the key is absent, and parses
    /// it with the connection string builder's converter, so both accept the same spellings.
    /// </summary>
    private AuthenticationType ConvertToAuthenticationType(string keyName, AuthenticationType defaultValue)
    {
      return SalesforceConnectionStringBuilder.ConvertToAuthenticationType(ConvertValueToString(keyName, SalesforceConnectionStringBuilder.AuthenticationTypeToString(defaultValue)));
    }

    /// <summary>
    /// Turns a server value into an absolute SOAP endpoint. Empty input and the well-known login
    /// host names map to fixed endpoints. Any other value gains an https scheme if it has none, a
    /// trailing slash, and the SOAP API path after whatever path it already has.
    /// </summary>
    private string ProcessHostUrl(string url)
    {
      if (String.IsNullOrEmpty(url))
        return "https://login.salesforce.com/services/Soap/u/64.0";

      // process well-known hosts
      if (String.Equals(url, "login.salesforce.com", StringComparison.InvariantCultureIgnoreCase) ||
        String.Equals(url, "salesforce.com", StringComparison.InvariantCultureIgnoreCase))
        return "https://login.salesforce.com/services/Soap/u/64.0";

      // Host names match only exactly, ignoring case; a value with a scheme or a trailing slash
      // skips these shortcuts and takes the general path below.
      if (String.Equals(url, "login.database.com", StringComparison.InvariantCultureIgnoreCase) ||
        String.Equals(url, "database.com", StringComparison.InvariantCultureIgnoreCase))
        return "https://login.database.com/services/Soap/u/64.0";

      string nurl = url;
      // An explicit http scheme is kept; only a value with no scheme at all gets https.
      if (!nurl.StartsWith("https://", StringComparison.InvariantCultureIgnoreCase) &&
        !nurl.StartsWith("http://", StringComparison.InvariantCultureIgnoreCase))
        nurl = "https://" + nurl;

      // nurl cannot be empty here, since empty input returned earlier, so reading its last
      // character stays in range.
      if (nurl[nurl.Length - 1] != '/')
        nurl += "/";

      nurl += "services/Soap/u/64.0";

      // Parsing as an absolute Uri throws UriFormatException for a malformed value, so a bad
      // server setting fails in the constructor; AbsoluteUri returns the normalized, escaped form.
      Uri u = new Uri(nurl, UriKind.Absolute);
      return u.AbsoluteUri;
    }
  }
}
