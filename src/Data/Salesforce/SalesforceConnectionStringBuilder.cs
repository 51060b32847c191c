using System;
using System.Collections;
using System.ComponentModel;
using System.Reflection;
using Devart.Common;

namespace Devart.Data.Salesforce
{
  /// <summary>
  /// Keywords are stored by name, so this type is kept out of renaming to keep its property names
  /// and keyword strings in step.
  /// </summary>
  [Obfuscation(Exclude = true)]
  internal class SalesforceConnectionStringBuilder : SqlShimConnectionStringBuilder
  {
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
    /// Default for DefaultRefreshInterval, used both in the constructor and in Reset so the two
    /// cannot drift apart.
    /// </summary>
    internal const int DefaultRefreshIntervalValue = 3600;

    /// <summary>
    /// Slots 0 to 22 are left empty here and are filled by AddCommonKeywords with the keywords
    /// shared by the base builder; this class only owns 23 to 51.
    /// </summary>
    private static readonly string[] validKeywords = new string[52];

    /// <summary>
    /// Maps every accepted spelling of a keyword to its slot index. Utils.CreateHashtable(true) is
    /// given a flag, presumably for case-insensitive lookup, which would let "server" and "Server"
    /// match the same entry.
    /// </summary>
    private static readonly Hashtable keywords = Utils.CreateHashtable(true);

    /// <summary>
    /// Batch size, MRU, e-mail trigger and assignment rule options live in this object rather than
    /// in fields, and the matching properties read and write through it.
    /// </summary>
    private HeaderOptions headerOptions = new HeaderOptions();

    /// <summary>
    /// Each slot number must be the same in validKeywords, in the keywords table, in GetAt, Reset
    /// and SetAt, and in the nested Keywords class. If one of them is moved alone, a key would read
    /// or reset a different property.
    /// </summary>
    static SalesforceConnectionStringBuilder()
    {
      // validKeywords holds the one canonical name per slot, and that name is the one written back
      // out. The synonyms below exist only for parsing.
      validKeywords[23] = "Host";
      validKeywords[24] = "User Id";
      validKeywords[25] = "Password";
      validKeywords[26] = "Authentication Type";
      validKeywords[27] = "Security Token";
      validKeywords[28] = "Session Id";
      validKeywords[29] = "Organization Id";
      validKeywords[30] = "Refresh Token";
      validKeywords[31] = "Client Id";
      validKeywords[32] = "Client Secret";
      validKeywords[33] = "Deferred Login";
      validKeywords[34] = "Data Cache";
      validKeywords[35] = "Metadata Cache";
      validKeywords[36] = "Upgrade Cache";
      validKeywords[37] = "Cache All";
      validKeywords[38] = "Default Refresh Interval";
      validKeywords[39] = "System Objects";
      validKeywords[40] = "Preserve Names";
      validKeywords[41] = HeaderOptions.BatchSizeKeyword;
      validKeywords[42] = HeaderOptions.UpdateMruKeyword;
      validKeywords[43] = HeaderOptions.TriggerAutoResponseEmailKeyword;
      validKeywords[44] = HeaderOptions.TriggerOtherEmailKeyword;
      validKeywords[45] = HeaderOptions.TriggerUserEmailKeyword;
      validKeywords[46] = HeaderOptions.UseAssignmentRulesKeyword;
      validKeywords[47] = "Include Deleted";
      validKeywords[48] = "Check Batch For Duplicate Ids";
      validKeywords[49] = "Ignore Blank Values";
      // SObjects and Refresh Metadata have no property: the options read them, the builder
      // carries them as written.
      validKeywords[50] = "SObjects";
      validKeywords[51] = "Refresh Metadata";

      // Hashtable.Add throws on a duplicate key, so any new alias must not clash with one already
      // listed here or with the common keywords added after.
      keywords.Add("Host", 23);
      keywords.Add("Server", 23);
      keywords.Add("User Id", 24);
      keywords.Add("UserId", 24);
      keywords.Add("User", 24);
      keywords.Add("Uid", 24);
      keywords.Add("Password", 25);
      keywords.Add("Pwd", 25);
      keywords.Add("AuthenticationType", 26);
      keywords.Add("Authentication Type", 26);
      keywords.Add("Security Token", 27);
      keywords.Add("SecurityToken", 27);
      keywords.Add("SessionId", 28);
      keywords.Add("Session Id", 28);
      keywords.Add("OrganizationId", 29);
      keywords.Add("Organization Id", 29);
      keywords.Add("RefreshToken", 30);
      keywords.Add("Refresh Token", 30);
      keywords.Add("ClientId", 31);
      keywords.Add("Client Id", 31);
      keywords.Add("ClientSecret", 32);
      keywords.Add("Client Secret", 32);
      // "Token" is a further alias for slot 27 (Security Token). Note that it is not next to the
      // other slot 27 entries.
      keywords.Add("Token", 27);
      keywords.Add("Deferred Login", 33);
      keywords.Add("DeferredLogin", 33);
      keywords.Add("Data Cache", 34);
      keywords.Add("DataCache", 34);
      keywords.Add("Metadata Cache", 35);
      keywords.Add("MetadataCache", 35);
      keywords.Add("Upgrade Cache", 36);
      keywords.Add("UpgradeCache", 36);
      keywords.Add("Cache All", 37);
      keywords.Add("CacheAll", 37);
      keywords.Add("DefaultRefreshInterval", 38);
      keywords.Add("Default Refresh Interval", 38);
      keywords.Add("System Objects", 39);
      keywords.Add("SystemObjects", 39);
      keywords.Add("Preserve Names", 40);
      keywords.Add("PreserveNames", 40);
      keywords.Add(HeaderOptions.BatchSizeKeyword, 41);
      keywords.Add(HeaderOptions.UpdateMruKeyword, 42);
      keywords.Add(HeaderOptions.TriggerAutoResponseEmailKeyword, 43);
      keywords.Add(HeaderOptions.TriggerOtherEmailKeyword, 44);
      keywords.Add(HeaderOptions.TriggerUserEmailKeyword, 45);
      keywords.Add(HeaderOptions.UseAssignmentRulesKeyword, 46);
      keywords.Add("Include Deleted", 47);
      keywords.Add("IncludeDeleted", 47);
      keywords.Add("Check Batch For Duplicate Ids", 48);
      keywords.Add("CheckBatchForDuplicateIds", 48);
      keywords.Add("Ignore Blank Values", 49);
      keywords.Add("IgnoreBlankValues", 49);
      keywords.Add("SObjects", 50);
      keywords.Add("Refresh Metadata", 51);
      // This must run after the local entries so that the shared keywords fill their own lower
      // slots in the same two tables.
      SqlShimConnectionStringBuilder.AddCommonKeywords(validKeywords, keywords);
    }

    public SalesforceConnectionStringBuilder()
      : this(null)
    {
    }

    /// <summary>
    /// Fields are set to their defaults before ConnectionString is assigned, so parsing overrides
    /// only the keys that are present. Null and the empty string both leave every default in place.
    /// </summary>
    public SalesforceConnectionStringBuilder(string connectionString)
      : base(validKeywords, keywords)
    {
      host = "";
      userId = "";
      password = "";
      authenticationType = AuthenticationType.UserNamePassword;
      token = "";
      sessionId = "";
      organizationId = "";
      refreshToken = "";
      clientId = "";
      clientSecret = "";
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

      if (connectionString != null && connectionString != "")
        ConnectionString = connectionString;
    }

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
      set
      {
        // SetValue is called before the field is assigned. If SetValue throws, the field keeps its
        // old value, so the connection string and the property stay in step.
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
        // This keyword is lower case while the registered one is "System Objects". That only
        // matches if the keyword lookup ignores case.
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
      set
      {
        // The enum is stored as its integer value, and ConvertToAuthenticationType accepts "0" to
        // "3" when it is parsed back.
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
      // The default BatchSize comes from HeaderOptions itself; Reset sets it to 2000.
      get { return headerOptions.BatchSize; }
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
    /// This property is protected and carries no designer attributes, so it is not shown in the
    /// property grid, but it can still be set through its keyword.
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
    /// With loginOnly, two builders match when their credentials, host and the listed cache options
    /// agree. Other options such as batch size or IncludeDeleted are ignored, so builders that
    /// differ only in those compare as equal. Without loginOnly, the base comparison is used.
    /// </summary>
    public override bool EquivalentTo(DbConnectionStringBuilder connectionStringBuilder, bool loginOnly)
    {
      SalesforceConnectionStringBuilder other = connectionStringBuilder as SalesforceConnectionStringBuilder;
      // Any other builder type is never equivalent, even if its connection string text is
      // identical.
      if (other == null)
        return false;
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
    /// Returns the typed property value for a slot. Indexes below 23 go to the base class.
    /// </summary>
    protected override object GetAt(int index)
    {
      switch (index)
      {
        case 23:
          return Host;
        case 24:
          return UserId;
        case 25:
          return Password;
        case 26:
          return Authentication;
        case 27:
          return SecurityToken;
        case 28:
          return SessionId;
        case 29:
          return OrganizationId;
        case 30:
          return RefreshToken;
        case 31:
          return ClientId;
        case 32:
          return ClientSecret;
        case 33:
          return DeferredLogin;
        case 34:
          return DataCache;
        case 35:
          return MetadataCache;
        case 36:
          return UpgradeCache;
        case 37:
          return CacheAll;
        case 38:
          return DefaultRefreshInterval;
        case 39:
          return SystemObjects;
        case 40:
          return PreserveNames;
        case 41:
          return BatchSize;
        case 42:
          return UpdateMru;
        case 43:
          return TriggerAutoResponseEmail;
        case 44:
          return TriggerOtherEmail;
        case 45:
          return TriggerUserEmail;
        case 46:
          return UseAssignmentRules;
        case 47:
          return IncludeDeleted;
        case 48:
          return CheckBatchForDuplicateIds;
        case 49:
          return IgnoreBlankValues;
        default:
          return base.GetAt(index);
      }
    }

    /// <summary>
    /// Restores the same defaults the constructor sets, without calling SetValue. Indexes not
    /// listed here go to the base class.
    /// </summary>
    protected override void Reset(int index)
    {
      switch (index)
      {
        case 23:
          host = "";
          break;
        case 24:
          userId = "";
          break;
        case 25:
          password = "";
          break;
        case 26:
          authenticationType = AuthenticationType.UserNamePassword;
          break;
        case 27:
          token = "";
          break;
        case 28:
          sessionId = "";
          break;
        case 29:
          organizationId = "";
          break;
        case 30:
          refreshToken = "";
          break;
        case 31:
          clientId = "";
          break;
        case 32:
          clientSecret = "";
          break;
        case 33:
          deferredLogin = true;
          break;
        case 34:
          dataCache = "";
          break;
        case 35:
          metadataCache = "";
          break;
        case 36:
          upgradeCache = true;
          break;
        case 37:
          cacheAll = false;
          break;
        case 38:
          defaultRefreshInterval = DefaultRefreshIntervalValue;
          break;
        case 39:
          systemObjects = true;
          break;
        case 40:
          preserveNames = true;
          break;
        case 41:
          // Reset has no constant for the default batch size, so this value has to be kept equal
          // to the HeaderOptions default by hand.
          headerOptions.BatchSize = 2000;
          break;
        case 42:
          headerOptions.UpdateMru = false;
          break;
        case 43:
          headerOptions.TriggerAutoResponseEmail = false;
          break;
        case 44:
          headerOptions.TriggerOtherEmail = false;
          break;
        case 45:
          headerOptions.TriggerUserEmail = false;
          break;
        case 46:
          headerOptions.UseAssignmentRules = false;
          break;
        case 47:
          includeDeleted = false;
          break;
        case 48:
          checkBatchForDuplicateIds = false;
          break;
        case 49:
          ignoreBlankValues = false;
          break;
        default:
          base.Reset(index);
          break;
      }
    }

    /// <summary>
    /// Goes through the public setters so that each converted value is also written back into the
    /// connection string. A conversion that fails throws before anything changes.
    /// </summary>
    protected override void SetAt(int index, string keyword, object value)
    {
      switch (index)
      {
        case 23:
          Host = DbConnectionStringUtil.ConvertToString(value);
          break;
        case 24:
          UserId = DbConnectionStringUtil.ConvertToString(value);
          break;
        case 25:
          Password = DbConnectionStringUtil.ConvertToString(value);
          break;
        case 26:
          Authentication = ConvertToAuthenticationType(value);
          break;
        case 27:
          SecurityToken = DbConnectionStringUtil.ConvertToString(value);
          break;
        case 28:
          SessionId = DbConnectionStringUtil.ConvertToString(value);
          break;
        case 29:
          OrganizationId = DbConnectionStringUtil.ConvertToString(value);
          break;
        case 30:
          RefreshToken = DbConnectionStringUtil.ConvertToString(value);
          break;
        case 31:
          ClientId = DbConnectionStringUtil.ConvertToString(value);
          break;
        case 32:
          ClientSecret = DbConnectionStringUtil.ConvertToString(value);
          break;
        case 33:
          DeferredLogin = DbConnectionStringUtil.ConvertToBoolean(value);
          break;
        case 34:
          DataCache = DbConnectionStringUtil.ConvertToString(value);
          break;
        case 35:
          MetadataCache = DbConnectionStringUtil.ConvertToString(value);
          break;
        case 36:
          UpgradeCache = DbConnectionStringUtil.ConvertToBoolean(value);
          break;
        case 37:
          CacheAll = DbConnectionStringUtil.ConvertToBoolean(value);
          break;
        case 38:
          DefaultRefreshInterval = DbConnectionStringUtil.ConvertToInt32(value);
          break;
        case 39:
          SystemObjects = DbConnectionStringUtil.ConvertToBoolean(value);
          break;
        case 40:
          PreserveNames = DbConnectionStringUtil.ConvertToBoolean(value);
          break;
        case 41:
          BatchSize = DbConnectionStringUtil.ConvertToInt32(value);
          break;
        case 42:
          UpdateMru = DbConnectionStringUtil.ConvertToBoolean(value);
          break;
        case 43:
          TriggerAutoResponseEmail = DbConnectionStringUtil.ConvertToBoolean(value);
          break;
        case 44:
          TriggerOtherEmail = DbConnectionStringUtil.ConvertToBoolean(value);
          break;
        case 45:
          TriggerUserEmail = DbConnectionStringUtil.ConvertToBoolean(value);
          break;
        case 46:
          UseAssignmentRules = DbConnectionStringUtil.ConvertToBoolean(value);
          break;
        case 47:
          IncludeDeleted = DbConnectionStringUtil.ConvertToBoolean(value);
          break;
        case 48:
          CheckBatchForDuplicateIds = DbConnectionStringUtil.ConvertToBoolean(value);
          break;
        case 49:
          IgnoreBlankValues = DbConnectionStringUtil.ConvertToBoolean(value);
          break;
        default:
          base.SetAt(index, keyword, value);
          break;
      }
    }

    /// <summary>
    /// Gives the canonical name for each enum member. Any value outside the four names throws,
    /// including a numeric enum value that has no name.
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
    /// Accepts the enum itself, its name, or its number as text, in any letter case. For example,
    /// "SessionId", "sessionid" and "2" all give SessionId.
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
          // An empty value means the default, UserNamePassword, and matches what Reset sets.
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
          // Any other text, such as "4" or a misspelt name, throws instead of falling back to the
          // default.
          default:
            throw new ArgumentException("Invalid authentication type.");
        }
      }
      return authenticationType;
    }

    /// <summary>
    /// Named slot numbers that mirror the literals used above; each must equal the index used in
    /// the tables and switches.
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
      public const int IgnoreBlankValues = 49;
    }
  }
}
