/*
 * Holds the Salesforce connection settings as typed properties and keeps them in step with the
 * connection string kept by the base builder. Before any instance exists, a static constructor
 * builds two shared tables: the display name of each slot, and a case-insensitive map from every
 * accepted keyword spelling to its slot. Parsed values reach SetAt, which converts the raw value
 * and calls the matching property setter. Each setter first records the value in the base through
 * SetValue, then updates its backing field or the HeaderOptions instance. GetAt and Reset read and
 * restore the same slots, and any slot without a case here falls through to the base class.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Reflection;
using Devart.Common;

namespace Devart.Data.Salesforce
{
  [Obfuscation(Exclude = true)]
  internal class SalesforceConnectionStringBuilder : SqlShimConnectionStringBuilder
  {
    /// <summary>
    /// Each backing field gets its default in two places, the constructor and Reset. Change both
    /// together, or a key that has been reset will hold a different value from the same key in a
    /// new builder.
    /// </summary>
    private string host;
    private string userId;
    private string password;
    private AuthenticationType authenticationType;
    private string token;
    private string sessionId;
    private string organizationId;
    private string refreshToken;
    private string clientId;
    private string clientSecret;
    private bool deferredLogin;
    private string dataCache;
    private string metadataCache;
    private bool upgradeCache;
    private bool cacheAll;
    private int defaultRefreshInterval;
    private bool systemObjects;
    private bool preserveNames;
    private bool includeDeleted;
    private bool checkBatchForDuplicateIds;
    private bool ignoreBlankValues;
    /// <summary>
    /// The default for defaultRefreshInterval. Both the constructor and Reset use this constant, so
    /// the two cannot drift apart.
    /// </summary>
    internal const int DefaultRefreshIntervalValue = 3600;

    /// <summary>
    /// Slots 0 to 22 are left empty here and are filled by AddCommonKeywords with the keywords
    /// shared by the base builder; this class only owns 23 to 51.
    /// </summary>
    private static readonly string[] validKeywords = new string[52];

    /// <summary>
    /// Maps every accepted spelling of a keyword to its slot index. The table ignores case, so
    /// "server" and "Server" match the same entry.
    /// </summary>
    private static readonly Hashtable keywords = Utils.CreateHashtable(true);

    /// <summary>
    /// Holds the six header settings in place of private fields. Each builder creates its own
    /// instance, so setting BatchSize on one builder leaves every other builder unchanged.
    /// </summary>
    private HeaderOptions headerOptions = new HeaderOptions();

    /// <summary>
    /// validKeywords, the keywords table, GetAt, Reset and SetAt all index by the slot numbers of
    /// the nested Keywords class, so a key always reads and resets its own property.
    /// </summary>
    static SalesforceConnectionStringBuilder()
    {
      // validKeywords keeps one spelling per slot, the spaced form where there is one. Alternate
      // spellings such as "Server" or "Uid" go only into the keywords table below.
      validKeywords[Keywords.Host] = "Host";
      validKeywords[Keywords.UserId] = "User Id";
      validKeywords[Keywords.Password] = "Password";
      validKeywords[Keywords.AuthenticationType] = "Authentication Type";
      validKeywords[Keywords.Token] = "Security Token";
      validKeywords[Keywords.SessionId] = "Session Id";
      validKeywords[Keywords.OrganizationId] = "Organization Id";
      validKeywords[Keywords.RefreshToken] = "Refresh Token";
      validKeywords[Keywords.ClientId] = "Client Id";
      validKeywords[Keywords.ClientSecret] = "Client Secret";
      validKeywords[Keywords.DeferredLogin] = "Deferred Login";
      validKeywords[Keywords.DataCache] = "Data Cache";
      validKeywords[Keywords.MetadataCache] = "Metadata Cache";
      validKeywords[Keywords.UpgradeCache] = "Upgrade Cache";
      validKeywords[Keywords.CacheAll] = "Cache All";
      validKeywords[Keywords.DefaultRefreshInterval] = "Default Refresh Interval";
      validKeywords[Keywords.SystemObjects] = "System Objects";
      validKeywords[Keywords.PreserveNames] = "Preserve Names";
      // The six header slots take their only spelling from the HeaderOptions constants. The
      // keywords table adds no other spelling for them, so only that exact form is accepted,
      // though in any case.
      validKeywords[Keywords.BatchSize] = HeaderOptions.BatchSizeKeyword;
      validKeywords[Keywords.UpdateMru] = HeaderOptions.UpdateMruKeyword;
      validKeywords[Keywords.TriggerAutoResponseEmail] = HeaderOptions.TriggerAutoResponseEmailKeyword;
      validKeywords[Keywords.TriggerOtherEmail] = HeaderOptions.TriggerOtherEmailKeyword;
      validKeywords[Keywords.TriggerUserEmail] = HeaderOptions.TriggerUserEmailKeyword;
      validKeywords[Keywords.UseAssignmentRules] = HeaderOptions.UseAssignmentRulesKeyword;
      validKeywords[Keywords.IncludeDeleted] = "Include Deleted";
      validKeywords[Keywords.CheckBatchForDuplicateIds] = "Check Batch For Duplicate Ids";
      validKeywords[Keywords.IgnoreBlankValues] = "Ignore Blank Values";
      // SObjects and Refresh Metadata have no property: the options read them, the builder
      // carries them as written.
      validKeywords[50] = "SObjects";
      validKeywords[51] = "Refresh Metadata";

      // Hashtable.Add throws on a key that is already present. Because this table ignores case, a
      // new spelling that differs from an existing one only in case makes the static constructor
      // fail. Spellings must differ by more than case, as "Session Id" and "SessionId" do through
      // the space.
      keywords.Add("Host", Keywords.Host);
      keywords.Add("Server", Keywords.Host);
      keywords.Add("User Id", Keywords.UserId);
      keywords.Add("UserId", Keywords.UserId);
      keywords.Add("User", Keywords.UserId);
      keywords.Add("Uid", Keywords.UserId);
      keywords.Add("Password", Keywords.Password);
      keywords.Add("Pwd", Keywords.Password);
      keywords.Add("AuthenticationType", Keywords.AuthenticationType);
      keywords.Add("Authentication Type", Keywords.AuthenticationType);
      keywords.Add("Security Token", Keywords.Token);
      keywords.Add("SecurityToken", Keywords.Token);
      keywords.Add("SessionId", Keywords.SessionId);
      keywords.Add("Session Id", Keywords.SessionId);
      keywords.Add("OrganizationId", Keywords.OrganizationId);
      keywords.Add("Organization Id", Keywords.OrganizationId);
      keywords.Add("RefreshToken", Keywords.RefreshToken);
      keywords.Add("Refresh Token", Keywords.RefreshToken);
      keywords.Add("ClientId", Keywords.ClientId);
      keywords.Add("Client Id", Keywords.ClientId);
      keywords.Add("ClientSecret", Keywords.ClientSecret);
      keywords.Add("Client Secret", Keywords.ClientSecret);
      // "Token" is a further alias for the Security Token slot. Note that it is not next to the
      // other Security Token entries.
      keywords.Add("Token", Keywords.Token);
      keywords.Add("Deferred Login", Keywords.DeferredLogin);
      keywords.Add("DeferredLogin", Keywords.DeferredLogin);
      keywords.Add("Data Cache", Keywords.DataCache);
      keywords.Add("DataCache", Keywords.DataCache);
      keywords.Add("Metadata Cache", Keywords.MetadataCache);
      keywords.Add("MetadataCache", Keywords.MetadataCache);
      keywords.Add("Upgrade Cache", Keywords.UpgradeCache);
      keywords.Add("UpgradeCache", Keywords.UpgradeCache);
      keywords.Add("Cache All", Keywords.CacheAll);
      keywords.Add("CacheAll", Keywords.CacheAll);
      keywords.Add("DefaultRefreshInterval", Keywords.DefaultRefreshInterval);
      keywords.Add("Default Refresh Interval", Keywords.DefaultRefreshInterval);
      keywords.Add("System Objects", Keywords.SystemObjects);
      keywords.Add("SystemObjects", Keywords.SystemObjects);
      keywords.Add("Preserve Names", Keywords.PreserveNames);
      keywords.Add("PreserveNames", Keywords.PreserveNames);
      keywords.Add(HeaderOptions.BatchSizeKeyword, Keywords.BatchSize);
      keywords.Add(HeaderOptions.UpdateMruKeyword, Keywords.UpdateMru);
      keywords.Add(HeaderOptions.TriggerAutoResponseEmailKeyword, Keywords.TriggerAutoResponseEmail);
      keywords.Add(HeaderOptions.TriggerOtherEmailKeyword, Keywords.TriggerOtherEmail);
      keywords.Add(HeaderOptions.TriggerUserEmailKeyword, Keywords.TriggerUserEmail);
      keywords.Add(HeaderOptions.UseAssignmentRulesKeyword, Keywords.UseAssignmentRules);
      keywords.Add("Include Deleted", Keywords.IncludeDeleted);
      keywords.Add("IncludeDeleted", Keywords.IncludeDeleted);
      keywords.Add("Check Batch For Duplicate Ids", Keywords.CheckBatchForDuplicateIds);
      keywords.Add("CheckBatchForDuplicateIds", Keywords.CheckBatchForDuplicateIds);
      keywords.Add("Ignore Blank Values", Keywords.IgnoreBlankValues);
      keywords.Add("IgnoreBlankValues", Keywords.IgnoreBlankValues);
      // The two literal slots get one spelling each, the same text stored for them in
      // validKeywords.
      keywords.Add("SObjects", 50);
      keywords.Add("Refresh Metadata", 51);
      // Runs once per type, after slots 23 to 51 are in place in both tables. Both tables are
      // static, so every instance shares what they hold once this returns.
      SqlShimConnectionStringBuilder.AddCommonKeywords(validKeywords, keywords);
    }

    /// <summary>
    /// Chains with null, which the other constructor treats as having no connection string, so
    /// every property keeps its default.
    /// </summary>
    public SalesforceConnectionStringBuilder()
      : this(null)
    {
    }

    /// <summary>
    /// Both static tables are passed to the base constructor, so all instances work from the same
    /// keyword set.
    /// </summary>
    public SalesforceConnectionStringBuilder(string connectionString)
      : base(validKeywords, keywords)
    {
      // Defaults are assigned before the connection string is parsed, so parsed keys override them
      // and absent keys keep them. Moving this block below the assignment at the end would
      // overwrite every parsed value with its default.
      host = "";
      userId = "";
      password = "";
      // UserNamePassword is also what ConvertToAuthenticationType returns for empty text, so an
      // empty "Authentication Type" value gives the same result as leaving the key out.
      authenticationType = AuthenticationType.UserNamePassword;
      token = "";
      sessionId = "";
      organizationId = "";
      refreshToken = "";
      clientId = "";
      clientSecret = "";
      // DeferredLogin, UpgradeCache, SystemObjects and PreserveNames start as true. The other
      // booleans start as false.
      deferredLogin = true;
      dataCache = "";
      metadataCache = "";
      upgradeCache = true;
      cacheAll = false;
      defaultRefreshInterval = DefaultRefreshIntervalValue;
      systemObjects = true;
      preserveNames = true;
      includeDeleted = false;
      checkBatchForDuplicateIds = false;
      ignoreBlankValues = false;

      // Null and empty text both skip parsing. Any other text goes to the ConnectionString setter
      // of the base.
      if (connectionString != null && connectionString != "")
        ConnectionString = connectionString;
    }

    /// <summary>
    /// RefreshProperties.All makes a property grid re-read every property after this one changes.
    /// The other properties in this class carry the same attribute.
    /// </summary>
    [Category("Login")]
    [ResDescription("SalesforceConnectionString_Host")]
    [Editor("Devart.Data.Salesforce.Design.SalesforceDataSourceEditor, Devart.Data.Salesforce.Design",
      "System.Drawing.Design.UITypeEditor, System.Drawing")]
    [RefreshProperties(RefreshProperties.All)]
    [DisplayName("Host")]
    public string Host
    {
      get
      {
        return host;
      }
      // SetValue runs before the field is written, so if it throws, the field keeps its old value.
      // Every setter in this class follows this order.
      set
      {
        SetValue("Host", value);
        host = value;
      }
    }

    [Category("Login")]
    [ResDescription("SalesforceConnectionString_User")]
    [DisplayName("User Id")]
    [RefreshProperties(RefreshProperties.All)]
    public string UserId
    {
      get
      {
        return userId;
      }
      set
      {
        SetValue("User Id", value);
        userId = value;
      }
    }

    /// <summary>
    /// PasswordPropertyText makes a property grid mask this value. SecurityToken, SessionId,
    /// OrganizationId, RefreshToken, ClientId and ClientSecret carry it too.
    /// </summary>
    [PasswordPropertyText(true)]
    [ResDescription("DbConnection_Password")]
    [DisplayName("Password")]
    [RefreshProperties(RefreshProperties.All)]
    [Category("Login")]
    public string Password
    {
      get
      {
        return password;
      }
      set
      {
        SetValue("Password", value);
        password = value;
      }
    }

    [PasswordPropertyText(true)]
    [Category("Login")]
    [ResDescription("SalesforceConnectionString_SecurityToken")]
    [RefreshProperties(RefreshProperties.All)]
    [DisplayName("Security Token")]
    public string SecurityToken
    {
      get
      {
        return token;
      }
      set
      {
        SetValue("Security Token", value);
        token = value;
      }
    }

    /// <summary>
    /// Obsolete and Browsable(false) keep this property off the property grid, as they do for the
    /// caching properties below. The key is still parsed through SetAt and restored through Reset
    /// like any other.
    /// </summary>
    [DisplayName("System Objects")]
    [ResDescription("SalesforceConnectionString_SystemObjects")]
    [Obsolete]
    [Category("Caching")]
    [RefreshProperties(RefreshProperties.All)]
    [Browsable(false)]
    public bool SystemObjects
    {
      get
      {
        return systemObjects;
      }
      set
      {
        SetValue("system objects", value);
        systemObjects = value;
      }
    }

    [ResDescription("SalesforceConnectionString_PreserveNames")]
    [DisplayName("Preserve Names")]
    [RefreshProperties(RefreshProperties.All)]
    [Browsable(false)]
    [Obsolete]
    [Category("Caching")]
    public bool PreserveNames
    {
      get
      {
        return preserveNames;
      }
      set
      {
        SetValue("preserve names", value);
        preserveNames = value;
      }
    }

    /// <summary>
    /// Defaults to true, unlike most booleans here. It plays no part in the loginOnly comparison of
    /// EquivalentTo.
    /// </summary>
    [ResDescription("ConnectionString_DeferredLogin")]
    [DisplayName("Deferred Login")]
    [Browsable(false)]
    [Category("Security")]
    [RefreshProperties(RefreshProperties.All)]
    [Obsolete]
    public bool DeferredLogin
    {
      get
      {
        return deferredLogin;
      }
      set
      {
        SetValue("Deferred Login", value);
        deferredLogin = value;
      }
    }

    [Category("Security")]
    [ResDescription("SalesforceConnectionString_AuthenticationType")]
    [RefreshProperties(RefreshProperties.All)]
    [DisplayName("Authentication Type")]
    public AuthenticationType Authentication
    {
      get
      {
        return authenticationType;
      }
      // The enum is written into the string as its integer. ConvertToAuthenticationType reads back
      // both the digit texts 0 to 3 and the names.
      set
      {
        SetValue("Authentication Type", (int)value);
        authenticationType = value;
      }
    }

    [Category("Security")]
    [ResDescription("SalesforceConnectionString_RefreshToken")]
    [DisplayName("Session Id")]
    [RefreshProperties(RefreshProperties.All)]
    [PasswordPropertyText(true)]
    public string SessionId
    {
      get
      {
        return sessionId;
      }
      set
      {
        SetValue("Session Id", value);
        sessionId = value;
      }
    }

    [Category("Security")]
    [ResDescription("SalesforceConnectionString_RefreshToken")]
    [RefreshProperties(RefreshProperties.All)]
    [DisplayName("Organization Id")]
    [PasswordPropertyText(true)]
    public string OrganizationId
    {
      get
      {
        return organizationId;
      }
      set
      {
        SetValue("Organization Id", value);
        organizationId = value;
      }
    }

    [Category("Security")]
    [ResDescription("SalesforceConnectionString_RefreshToken")]
    [RefreshProperties(RefreshProperties.All)]
    [DisplayName("Refresh Token")]
    [PasswordPropertyText(true)]
    public string RefreshToken
    {
      get
      {
        return refreshToken;
      }
      set
      {
        SetValue("Refresh Token", value);
        refreshToken = value;
      }
    }

    [Category("Security")]
    [ResDescription("SalesforceConnectionString_ClientId")]
    [RefreshProperties(RefreshProperties.All)]
    [DisplayName("Client Id")]
    [PasswordPropertyText(true)]
    public string ClientId
    {
      get
      {
        return clientId;
      }
      set
      {
        SetValue("Client Id", value);
        clientId = value;
      }
    }

    [Category("Security")]
    [ResDescription("SalesforceConnectionString_ClientSecret")]
    [RefreshProperties(RefreshProperties.All)]
    [DisplayName("Client Secret")]
    [PasswordPropertyText(true)]
    public string ClientSecret
    {
      get
      {
        return clientSecret;
      }
      set
      {
        SetValue("Client Secret", value);
        clientSecret = value;
      }
    }

    [Category("Header Options")]
    [ResDescription("HeaderOptions_BatchSize")]
    [RefreshProperties(RefreshProperties.All)]
    [DisplayName("Batch Size")]
    public int BatchSize
    {
      // The default BatchSize comes from HeaderOptions itself; Reset sets it back to that default.
      get { return headerOptions.BatchSize; }
      // No range check happens here. The int goes straight to SetValue and then to HeaderOptions.
      set
      {
        SetValue(HeaderOptions.BatchSizeKeyword, value);
        headerOptions.BatchSize = value;
      }
    }

    [Category("Header Options")]
    [ResDescription("HeaderOptions_UpdateMru")]
    [RefreshProperties(RefreshProperties.All)]
    [DisplayName("Update MRU")]
    public bool UpdateMru
    {
      get { return headerOptions.UpdateMru; }
      set
      {
        SetValue(HeaderOptions.UpdateMruKeyword, value);
        headerOptions.UpdateMru = value;
      }
    }

    [Category("Header Options")]
    [ResDescription("HeaderOptions_TriggerAutoResponseEmail")]
    [RefreshProperties(RefreshProperties.All)]
    [DisplayName("Trigger AutoResponse Email")]
    public bool TriggerAutoResponseEmail
    {
      get { return headerOptions.TriggerAutoResponseEmail; }
      set
      {
        SetValue(HeaderOptions.TriggerAutoResponseEmailKeyword, value);
        headerOptions.TriggerAutoResponseEmail = value;
      }
    }

    [Category("Header Options")]
    [ResDescription("HeaderOptions_TriggerOtherEmail")]
    [RefreshProperties(RefreshProperties.All)]
    [DisplayName("Trigger Other Email")]
    public bool TriggerOtherEmail
    {
      get { return headerOptions.TriggerOtherEmail; }
      set
      {
        SetValue(HeaderOptions.TriggerOtherEmailKeyword, value);
        headerOptions.TriggerOtherEmail = value;
      }
    }

    [Category("Header Options")]
    [ResDescription("HeaderOptions_TriggerUserEmail")]
    [RefreshProperties(RefreshProperties.All)]
    [DisplayName("Trigger User Email")]
    public bool TriggerUserEmail
    {
      get { return headerOptions.TriggerUserEmail; }
      set
      {
        SetValue(HeaderOptions.TriggerUserEmailKeyword, value);
        headerOptions.TriggerUserEmail = value;
      }
    }

    [Category("Header Options")]
    [ResDescription("HeaderOptions_UseAssignmentRules")]
    [RefreshProperties(RefreshProperties.All)]
    [DisplayName("Use Assignment Rules")]
    public bool UseAssignmentRules
    {
      get { return headerOptions.UseAssignmentRules; }
      set
      {
        SetValue(HeaderOptions.UseAssignmentRulesKeyword, value);
        headerOptions.UseAssignmentRules = value;
      }
    }

    [ResDescription("ConnectionString_DataCache")]
    [Obsolete]
    [Category("Caching")]
    [RefreshProperties(RefreshProperties.All)]
    [DisplayName("Data Cache")]
    [Browsable(false)]
    public string DataCache
    {
      get
      {
        return dataCache;
      }
      set
      {
        SetValue("Data Cache", value);
        dataCache = value;
      }
    }

    [ResDescription("ConnectionString_MetadataCache")]
    [Obsolete]
    [Category("Caching")]
    [RefreshProperties(RefreshProperties.All)]
    [DisplayName("Metadata Cache")]
    [Browsable(false)]
    public string MetadataCache
    {
      get
      {
        return metadataCache;
      }
      set
      {
        SetValue("Metadata Cache", value);
        metadataCache = value;
      }
    }

    [ResDescription("ConnectionString_UpgradeCache")]
    [Obsolete]
    [Category("Caching")]
    [RefreshProperties(RefreshProperties.All)]
    [DisplayName("Upgrade Cache")]
    [Browsable(false)]
    public bool UpgradeCache
    {
      get
      {
        return upgradeCache;
      }
      set
      {
        SetValue("upgrade cache", value);
        upgradeCache = value;
      }
    }

    [ResDescription("ConnectionString_CacheAll")]
    [Obsolete]
    [Category("Caching")]
    [RefreshProperties(RefreshProperties.All)]
    [DisplayName("Cache All")]
    [Browsable(false)]
    public bool CacheAll
    {
      get
      {
        return cacheAll;
      }
      set
      {
        SetValue("cache all", value);
        cacheAll = value;
      }
    }

    /// <summary>
    /// Starts at DefaultRefreshIntervalValue, 3600, in both the constructor and Reset. The setter
    /// accepts any int, including zero or a negative number.
    /// </summary>
    [ResDescription("ConnectionString_DefaultRefreshInterval")]
    [Obsolete]
    [Category("Caching")]
    [RefreshProperties(RefreshProperties.All)]
    [DisplayName("Default Refresh Interval")]
    [Browsable(false)]
    public int DefaultRefreshInterval
    {
      get
      {
        return defaultRefreshInterval;
      }
      set
      {
        SetValue("default refresh interval", value);
        defaultRefreshInterval = value;
      }
    }

    [ResDescription("SalesforceConnectionString_IncludeDeleted")]
    [Category("Behavior")]
    [RefreshProperties(RefreshProperties.All)]
    [DisplayName("Include Deleted")]
    public bool IncludeDeleted
    {
      get
      {
        return includeDeleted;
      }
      set
      {
        SetValue("Include Deleted", value);
        includeDeleted = value;
      }
    }

    /// <summary>
    /// Unlike its neighbours, it is protected and has no designer attributes. Outside the class
    /// hierarchy it is reached only through its key, by way of SetAt and GetAt.
    /// </summary>
    protected bool CheckBatchForDuplicateIds
    {
      get
      {
        return checkBatchForDuplicateIds;
      }
      set
      {
        SetValue("Check Batch For Duplicate Ids", value);
        checkBatchForDuplicateIds = value;
      }
    }

    [ResDescription("SalesforceConnectionString_IgnoreBlankValues")]
    [Category("Behavior")]
    [RefreshProperties(RefreshProperties.All)]
    [DisplayName("Ignore Blank Values")]
    public bool IgnoreBlankValues
    {
      get
      {
        return ignoreBlankValues;
      }
      set
      {
        SetValue("Ignore Blank Values", value);
        ignoreBlankValues = value;
      }
    }

    /// <summary>
    /// Returns false for null or for a builder of another type, before loginOnly is checked. With
    /// loginOnly true, only the fields listed below are compared. DeferredLogin, UpgradeCache,
    /// DefaultRefreshInterval, the header options, IncludeDeleted, CheckBatchForDuplicateIds and
    /// IgnoreBlankValues are left out. With loginOnly false, the one-argument base comparison
    /// decides.
    /// </summary>
    public override bool EquivalentTo(DbConnectionStringBuilder connectionStringBuilder, bool loginOnly)
    {
      SalesforceConnectionStringBuilder other = connectionStringBuilder as SalesforceConnectionStringBuilder;
      if (other == null)
        return false;
      // Password uses ==, so it matches only on exact ordinal text. The Utils.Compare flag is true
      // for UserId and Host and false for the token, session and client values. For the two cache
      // paths the flag is the negation of IsCaseSensitiveFileSystem.
      if (loginOnly)
        return
          this.Password == other.Password &&
          this.Authentication == other.Authentication &&
          Utils.Compare(this.UserId, other.UserId, true) &&
          Utils.Compare(this.Host, other.Host, true) &&
          Utils.Compare(this.SecurityToken, other.SecurityToken, false) &&
          Utils.Compare(this.SessionId, other.SessionId, false) &&
          Utils.Compare(this.OrganizationId, other.OrganizationId, false) &&
          Utils.Compare(this.RefreshToken, other.RefreshToken, false) &&
          Utils.Compare(this.ClientId, other.ClientId, false) &&
          Utils.Compare(this.ClientSecret, other.ClientSecret, false) &&
          Utils.Compare(this.DataCache, other.DataCache, !SqlShimUtils.IsCaseSensitiveFileSystem) &&
          Utils.Compare(this.MetadataCache, other.MetadataCache, !SqlShimUtils.IsCaseSensitiveFileSystem) &&
          this.SystemObjects == other.SystemObjects &&
          this.PreserveNames == other.PreserveNames &&
          this.CacheAll == other.CacheAll;
      else
        return base.EquivalentTo(connectionStringBuilder);
    }

    /// <summary>
    /// Returns the property value boxed, so Authentication comes back as the enum and not the
    /// integer its setter wrote. Slots 0 to 22 and the two slots without a property, 50 and 51,
    /// have no case here and fall to the base.
    /// </summary>
    protected override object GetAt(int index)
    {
      switch (index)
      {
        case Keywords.Host:
          return Host;
        case Keywords.UserId:
          return UserId;
        case Keywords.Password:
          return Password;
        case Keywords.AuthenticationType:
          return Authentication;
        case Keywords.Token:
          return SecurityToken;
        case Keywords.SessionId:
          return SessionId;
        case Keywords.OrganizationId:
          return OrganizationId;
        case Keywords.RefreshToken:
          return RefreshToken;
        case Keywords.ClientId:
          return ClientId;
        case Keywords.ClientSecret:
          return ClientSecret;
        case Keywords.DeferredLogin:
          return DeferredLogin;
        case Keywords.DataCache:
          return DataCache;
        case Keywords.MetadataCache:
          return MetadataCache;
        case Keywords.UpgradeCache:
          return UpgradeCache;
        case Keywords.CacheAll:
          return CacheAll;
        case Keywords.DefaultRefreshInterval:
          return DefaultRefreshInterval;
        case Keywords.SystemObjects:
          return SystemObjects;
        case Keywords.PreserveNames:
          return PreserveNames;
        case Keywords.BatchSize:
          return BatchSize;
        case Keywords.UpdateMru:
          return UpdateMru;
        case Keywords.TriggerAutoResponseEmail:
          return TriggerAutoResponseEmail;
        case Keywords.TriggerOtherEmail:
          return TriggerOtherEmail;
        case Keywords.TriggerUserEmail:
          return TriggerUserEmail;
        case Keywords.UseAssignmentRules:
          return UseAssignmentRules;
        case Keywords.IncludeDeleted:
          return IncludeDeleted;
        case Keywords.CheckBatchForDuplicateIds:
          return CheckBatchForDuplicateIds;
        case Keywords.IgnoreBlankValues:
          return IgnoreBlankValues;
        default:
          return base.GetAt(index);
      }
    }

    /// <summary>
    /// Writes the backing fields or HeaderOptions directly instead of going through the setters, so
    /// no SetValue call is made. The values match the constructor defaults. The header booleans go
    /// back to false and BatchSize to HeaderOptions.DefaultBatchSize.
    /// </summary>
    protected override void Reset(int index)
    {
      switch (index)
      {
        case Keywords.Host:
          host = "";
          break;
        case Keywords.UserId:
          userId = "";
          break;
        case Keywords.Password:
          password = "";
          break;
        case Keywords.AuthenticationType:
          authenticationType = AuthenticationType.UserNamePassword;
          break;
        case Keywords.Token:
          token = "";
          break;
        case Keywords.SessionId:
          sessionId = "";
          break;
        case Keywords.OrganizationId:
          organizationId = "";
          break;
        case Keywords.RefreshToken:
          refreshToken = "";
          break;
        case Keywords.ClientId:
          clientId = "";
          break;
        case Keywords.ClientSecret:
          clientSecret = "";
          break;
        case Keywords.DeferredLogin:
          deferredLogin = true;
          break;
        case Keywords.DataCache:
          dataCache = "";
          break;
        case Keywords.MetadataCache:
          metadataCache = "";
          break;
        case Keywords.UpgradeCache:
          upgradeCache = true;
          break;
        case Keywords.CacheAll:
          cacheAll = false;
          break;
        case Keywords.DefaultRefreshInterval:
          defaultRefreshInterval = DefaultRefreshIntervalValue;
          break;
        case Keywords.SystemObjects:
          systemObjects = true;
          break;
        case Keywords.PreserveNames:
          preserveNames = true;
          break;
        case Keywords.BatchSize:
          headerOptions.BatchSize = HeaderOptions.DefaultBatchSize;
          break;
        case Keywords.UpdateMru:
          headerOptions.UpdateMru = false;
          break;
        case Keywords.TriggerAutoResponseEmail:
          headerOptions.TriggerAutoResponseEmail = false;
          break;
        case Keywords.TriggerOtherEmail:
          headerOptions.TriggerOtherEmail = false;
          break;
        case Keywords.TriggerUserEmail:
          headerOptions.TriggerUserEmail = false;
          break;
        case Keywords.UseAssignmentRules:
          headerOptions.UseAssignmentRules = false;
          break;
        case Keywords.IncludeDeleted:
          includeDeleted = false;
          break;
        case Keywords.CheckBatchForDuplicateIds:
          checkBatchForDuplicateIds = false;
          break;
        case Keywords.IgnoreBlankValues:
          ignoreBlankValues = false;
          break;
        default:
          base.Reset(index);
          break;
      }
    }

    /// <summary>
    /// Each case converts the raw value with DbConnectionStringUtil and then assigns through the
    /// property, so parsing also ends in SetValue. If the conversion throws, the property is never
    /// assigned. For example, index 37 with "true" becomes CacheAll = true through
    /// ConvertToBoolean.
    /// </summary>
    protected override void SetAt(int index, string keyword, object value)
    {
      switch (index)
      {
        case Keywords.Host:
          Host = DbConnectionStringUtil.ConvertToString(value);
          break;
        case Keywords.UserId:
          UserId = DbConnectionStringUtil.ConvertToString(value);
          break;
        case Keywords.Password:
          Password = DbConnectionStringUtil.ConvertToString(value);
          break;
        case Keywords.AuthenticationType:
          // Uses ConvertToAuthenticationType rather than DbConnectionStringUtil, so the value may
          // be the enum itself, a digit text, or a name in any case.
          Authentication = ConvertToAuthenticationType(value);
          break;
        case Keywords.Token:
          SecurityToken = DbConnectionStringUtil.ConvertToString(value);
          break;
        case Keywords.SessionId:
          SessionId = DbConnectionStringUtil.ConvertToString(value);
          break;
        case Keywords.OrganizationId:
          OrganizationId = DbConnectionStringUtil.ConvertToString(value);
          break;
        case Keywords.RefreshToken:
          RefreshToken = DbConnectionStringUtil.ConvertToString(value);
          break;
        case Keywords.ClientId:
          ClientId = DbConnectionStringUtil.ConvertToString(value);
          break;
        case Keywords.ClientSecret:
          ClientSecret = DbConnectionStringUtil.ConvertToString(value);
          break;
        case Keywords.DeferredLogin:
          DeferredLogin = DbConnectionStringUtil.ConvertToBoolean(value);
          break;
        case Keywords.DataCache:
          DataCache = DbConnectionStringUtil.ConvertToString(value);
          break;
        case Keywords.MetadataCache:
          MetadataCache = DbConnectionStringUtil.ConvertToString(value);
          break;
        case Keywords.UpgradeCache:
          UpgradeCache = DbConnectionStringUtil.ConvertToBoolean(value);
          break;
        case Keywords.CacheAll:
          CacheAll = DbConnectionStringUtil.ConvertToBoolean(value);
          break;
        case Keywords.DefaultRefreshInterval:
          DefaultRefreshInterval = DbConnectionStringUtil.ConvertToInt32(value);
          break;
        case Keywords.SystemObjects:
          SystemObjects = DbConnectionStringUtil.ConvertToBoolean(value);
          break;
        case Keywords.PreserveNames:
          PreserveNames = DbConnectionStringUtil.ConvertToBoolean(value);
          break;
        case Keywords.BatchSize:
          BatchSize = DbConnectionStringUtil.ConvertToInt32(value);
          break;
        case Keywords.UpdateMru:
          UpdateMru = DbConnectionStringUtil.ConvertToBoolean(value);
          break;
        case Keywords.TriggerAutoResponseEmail:
          TriggerAutoResponseEmail = DbConnectionStringUtil.ConvertToBoolean(value);
          break;
        case Keywords.TriggerOtherEmail:
          TriggerOtherEmail = DbConnectionStringUtil.ConvertToBoolean(value);
          break;
        case Keywords.TriggerUserEmail:
          TriggerUserEmail = DbConnectionStringUtil.ConvertToBoolean(value);
          break;
        case Keywords.UseAssignmentRules:
          UseAssignmentRules = DbConnectionStringUtil.ConvertToBoolean(value);
          break;
        case Keywords.IncludeDeleted:
          IncludeDeleted = DbConnectionStringUtil.ConvertToBoolean(value);
          break;
        case Keywords.CheckBatchForDuplicateIds:
          CheckBatchForDuplicateIds = DbConnectionStringUtil.ConvertToBoolean(value);
          break;
        case Keywords.IgnoreBlankValues:
          IgnoreBlankValues = DbConnectionStringUtil.ConvertToBoolean(value);
          break;
        // The keyword is passed on only in this branch, which covers slots 0 to 22, 50 and 51.
        default:
          base.SetAt(index, keyword, value);
          break;
      }
    }

    /// <summary>
    /// Produces the same names that ConvertToAuthenticationType matches after lower-casing, so the
    /// result converts back to the same value. Any other enum value throws ArgumentException.
    /// </summary>
    internal static string AuthenticationTypeToString(AuthenticationType value)
    {
      switch (value)
      {
        case AuthenticationType.UserNamePassword:
          return "UserNamePassword";
        case AuthenticationType.AccessRefreshToken:
          return "AccessRefreshToken";
        case AuthenticationType.SessionId:
          return "SessionId";
        case AuthenticationType.ClientCredentials:
          return "ClientCredentials";
      }
      throw new ArgumentException("Invalid authentication type.");
    }

    /// <summary>
    /// A value that is already an AuthenticationType is returned as it is, with no range check.
    /// Anything else becomes text and is lower-cased with the invariant culture, so "SessionId" and
    /// "SESSIONID" both reach the "sessionid" case. Empty text selects UserNamePassword, and text
    /// such as "4" or "token" throws ArgumentException.
    /// </summary>
    internal static AuthenticationType ConvertToAuthenticationType(object value)
    {
      AuthenticationType authenticationType;
      if (value is AuthenticationType)
        authenticationType = (AuthenticationType)value;
      else
      {
        switch (DbConnectionStringUtil.ConvertToString(value).ToLowerInvariant())
        {
          // Only these exact texts match after lower-casing. Any other spelling reaches the
          // default case.
          case "":
          case "0":
          case "usernamepassword":
            authenticationType = AuthenticationType.UserNamePassword;
            break;
          case "1":
          case "accessrefreshtoken":
            authenticationType = AuthenticationType.AccessRefreshToken;
            break;
          case "2":
          case "sessionid":
            authenticationType = AuthenticationType.SessionId;
            break;
          case "3":
          case "clientcredentials":
            authenticationType = AuthenticationType.ClientCredentials;
            break;
          default:
            throw new ArgumentException("Invalid authentication type.");
        }
      }
      return authenticationType;
    }

    /// <summary>
    /// Named slot numbers, used as the indexes of the tables and switches above.
    /// </summary>
    private static class Keywords
    {
      public const int Host = 23;
      public const int UserId = 24;
      public const int Password = 25;
      public const int AuthenticationType = 26;
      public const int Token = 27;
      public const int SessionId = 28;
      public const int OrganizationId = 29;
      public const int RefreshToken = 30;
      public const int ClientId = 31;
      public const int ClientSecret = 32;
      public const int DeferredLogin = 33;
      public const int DataCache = 34;
      public const int MetadataCache = 35;
      public const int UpgradeCache = 36;
      public const int CacheAll = 37;
      public const int DefaultRefreshInterval = 38;
      public const int SystemObjects = 39;
      public const int PreserveNames = 40;
      public const int BatchSize = 41;
      public const int UpdateMru = 42;
      public const int TriggerAutoResponseEmail = 43;
      public const int TriggerOtherEmail = 44;
      public const int TriggerUserEmail = 45;
      public const int UseAssignmentRules = 46;
      public const int IncludeDeleted = 47;
      public const int CheckBatchForDuplicateIds = 48;
      /// <summary>
      /// The named slots end at 49, and 50 and 51 are written as literals in the static
      /// constructor. A new slot therefore needs 52 and a larger validKeywords array.
      /// </summary>
      public const int IgnoreBlankValues = 49;
    }
  }
}
