using System;
using System.Collections;
using System.ComponentModel;
using Devart.Common;

namespace Devart.Data
{
  /// <summary>
  /// Connection-string builder over numbered keyword slots: slots 0–22 hold the common keys (filled
  /// by AddCommonKeywords; slots left null are unused), a provider owns the slots above. The
  /// keyword table maps every spelling, in any letter case, to its slot; the base store keeps each
  /// value under the slot's canonical name.
  /// </summary>
  internal abstract class SqlShimConnectionStringBuilder : Devart.Common.DbConnectionStringBuilder
  {
    /// <summary>
    /// Slot numbers are the indexes into validKeywords and the values in the keywords table. Slots
    /// 0 to 10 are taken by the keys below.
    /// </summary>
    private const int ConnectionTimeoutSlot = 0;
    private const int DefaultCommandTimeoutSlot = 1;
    private const int FailoverRetriesSlot = 2;
    private const int ProxyHostSlot = 3;
    private const int ProxyPortSlot = 4;
    private const int ProxyUserSlot = 5;
    private const int ProxyPasswordSlot = 6;
    private const int LicenseKeySlot = 7;
    private const int ReadonlySlot = 8;
    private const int LocalFailoverSlot = 9;
    private const int PersistSecurityInfoSlot = 10;

    private readonly string[] validKeywords;
    private readonly Hashtable keywords;

    private int connectionTimeout;
    private int defaultCommandTimeout;
    private int failoverRetries;
    private string proxyHost;
    private int proxyPort;
    private string proxyUser;
    private string proxyPassword;
    private string licenseKey;
    private bool readOnly;
    private bool localFailover;
    private bool persistSecurityInfo;

    /// <summary>
    /// validKeywords must have room for slot 10. Hashtable.Add throws if a spelling is already in
    /// the table.
    /// </summary>
    protected static void AddCommonKeywords(string[] validKeywords, Hashtable keywords)
    {
      validKeywords[ConnectionTimeoutSlot] = "Connection Timeout";
      validKeywords[DefaultCommandTimeoutSlot] = "Default Command Timeout";
      validKeywords[FailoverRetriesSlot] = "Failover Retries";
      validKeywords[ProxyHostSlot] = "Proxy Host";
      validKeywords[ProxyPortSlot] = "Proxy Port";
      validKeywords[ProxyUserSlot] = "Proxy User";
      validKeywords[ProxyPasswordSlot] = "Proxy Password";
      validKeywords[LicenseKeySlot] = "License Key";
      validKeywords[ReadonlySlot] = "Readonly";
      validKeywords[LocalFailoverSlot] = "Local Failover";
      validKeywords[PersistSecurityInfoSlot] = "Persist Security Info";

      // The same spellings as SqlShimConnectionOptions.AddCommonSynonyms.
      keywords.Add("Connection Timeout", ConnectionTimeoutSlot);
      keywords.Add("ConnectionTimeout", ConnectionTimeoutSlot);
      keywords.Add("Connect Timeout", ConnectionTimeoutSlot);
      keywords.Add("Default Command Timeout", DefaultCommandTimeoutSlot);
      keywords.Add("DefaultCommandTimeout", DefaultCommandTimeoutSlot);
      keywords.Add("Failover Retries", FailoverRetriesSlot);
      keywords.Add("FailoverRetries", FailoverRetriesSlot);
      keywords.Add("Proxy Host", ProxyHostSlot);
      keywords.Add("ProxyHost", ProxyHostSlot);
      keywords.Add("Proxy Port", ProxyPortSlot);
      keywords.Add("ProxyPort", ProxyPortSlot);
      keywords.Add("Proxy User", ProxyUserSlot);
      keywords.Add("ProxyUser", ProxyUserSlot);
      keywords.Add("Proxy Password", ProxyPasswordSlot);
      keywords.Add("ProxyPassword", ProxyPasswordSlot);
      keywords.Add("License Key", LicenseKeySlot);
      keywords.Add("LicenseKey", LicenseKeySlot);
      keywords.Add("Readonly", ReadonlySlot);
      keywords.Add("Read Only", ReadonlySlot);
      keywords.Add("Local Failover", LocalFailoverSlot);
      keywords.Add("LocalFailover", LocalFailoverSlot);
      keywords.Add("Persist Security Info", PersistSecurityInfoSlot);
      keywords.Add("PersistSecurityInfo", PersistSecurityInfoSlot);
    }

    /// <summary>
    /// Both tables are held by reference, not copied.
    /// </summary>
    protected SqlShimConnectionStringBuilder(string[] validKeywords, Hashtable keywords)
    {
      this.validKeywords = validKeywords;
      this.keywords = keywords;
      // Only the common slots get their defaults here. Reset is virtual, so a provider's override
      // runs before that provider's constructor body.
      for (int i = 0; i <= PersistSecurityInfoSlot; i++)
        Reset(i);
    }

    #region Common keys

    [Category("Initialization")]
    [DisplayName("Connection Timeout")]
    [RefreshProperties(RefreshProperties.All)]
    public int ConnectionTimeout
    {
      get { return connectionTimeout; }
      // The store is written first, so the field changes only if SetValue returns normally.
      set { SetValue("Connection Timeout", value); connectionTimeout = value; }
    }

    [Category("Initialization")]
    [DisplayName("Default Command Timeout")]
    [RefreshProperties(RefreshProperties.All)]
    public int DefaultCommandTimeout
    {
      get { return defaultCommandTimeout; }
      set { SetValue("Default Command Timeout", value); defaultCommandTimeout = value; }
    }

    [Category("Behavior")]
    [DisplayName("Failover Retries")]
    [RefreshProperties(RefreshProperties.All)]
    public int FailoverRetries
    {
      get { return failoverRetries; }
      set { SetValue("Failover Retries", value); failoverRetries = value; }
    }

    [Category("Proxy Options")]
    [DisplayName("Proxy Host")]
    [RefreshProperties(RefreshProperties.All)]
    public string ProxyHost
    {
      get { return proxyHost; }
      set { SetValue("Proxy Host", value); proxyHost = value; }
    }

    [Category("Proxy Options")]
    [DisplayName("Proxy Port")]
    [RefreshProperties(RefreshProperties.All)]
    public int ProxyPort
    {
      get { return proxyPort; }
      set { SetValue("Proxy Port", value); proxyPort = value; }
    }

    [Category("Proxy Options")]
    [DisplayName("Proxy User")]
    [RefreshProperties(RefreshProperties.All)]
    public string ProxyUser
    {
      get { return proxyUser; }
      set { SetValue("Proxy User", value); proxyUser = value; }
    }

    [Category("Proxy Options")]
    [DisplayName("Proxy Password")]
    [PasswordPropertyText(true)]
    [RefreshProperties(RefreshProperties.All)]
    public string ProxyPassword
    {
      get { return proxyPassword; }
      set { SetValue("Proxy Password", value); proxyPassword = value; }
    }

    [Category("Security")]
    [DisplayName("License Key")]
    [RefreshProperties(RefreshProperties.All)]
    public string LicenseKey
    {
      get { return licenseKey; }
      set { SetValue("License Key", value); licenseKey = value; }
    }

    [Category("Behavior")]
    [DisplayName("Readonly")]
    [RefreshProperties(RefreshProperties.All)]
    public bool Readonly
    {
      get { return readOnly; }
      set { SetValue("Readonly", value); readOnly = value; }
    }

    [Category("Behavior")]
    [DisplayName("Local Failover")]
    [RefreshProperties(RefreshProperties.All)]
    public bool LocalFailover
    {
      get { return localFailover; }
      set { SetValue("Local Failover", value); localFailover = value; }
    }

    [Category("Security")]
    [DisplayName("Persist Security Info")]
    [RefreshProperties(RefreshProperties.All)]
    public bool PersistSecurityInfo
    {
      get { return persistSecurityInfo; }
      set { SetValue("Persist Security Info", value); persistSecurityInfo = value; }
    }

    #endregion

    #region Slots

    protected virtual object GetAt(int index)
    {
      switch (index)
      {
        case ConnectionTimeoutSlot: return ConnectionTimeout;
        case DefaultCommandTimeoutSlot: return DefaultCommandTimeout;
        case FailoverRetriesSlot: return FailoverRetries;
        case ProxyHostSlot: return ProxyHost;
        case ProxyPortSlot: return ProxyPort;
        case ProxyUserSlot: return ProxyUser;
        case ProxyPasswordSlot: return ProxyPassword;
        case LicenseKeySlot: return LicenseKey;
        case ReadonlySlot: return Readonly;
        case LocalFailoverSlot: return LocalFailover;
        case PersistSecurityInfoSlot: return PersistSecurityInfo;
        default:
          // A slot with no property of its own keeps its value in the store as written.
          object value;
          // Returns "" for a provider slot that has no value set.
          return base.TryGetValue(validKeywords[index], out value) ? value : "";
      }
    }

    protected virtual void Reset(int index)
    {
      switch (index)
      {
        // These are the same defaults as SqlShimConnectionOptions: 15, DefaultTimeout, 3 retries
        // and port 3128.
        case ConnectionTimeoutSlot: connectionTimeout = 15; break;
        case DefaultCommandTimeoutSlot: defaultCommandTimeout = SqlShimConnection.DefaultTimeout; break;
        case FailoverRetriesSlot: failoverRetries = 3; break;
        case ProxyHostSlot: proxyHost = ""; break;
        case ProxyPortSlot: proxyPort = 3128; break;
        case ProxyUserSlot: proxyUser = ""; break;
        case ProxyPasswordSlot: proxyPassword = ""; break;
        case LicenseKeySlot: licenseKey = ""; break;
        case ReadonlySlot: readOnly = false; break;
        case LocalFailoverSlot: localFailover = false; break;
        case PersistSecurityInfoSlot: persistSecurityInfo = false; break;
      }
    }

    protected virtual void SetAt(int index, string keyword, object value)
    {
      switch (index)
      {
        // A common key is converted to its type and set through its property. The property stores
        // the converted value under the canonical name.
        case ConnectionTimeoutSlot: ConnectionTimeout = DbConnectionStringUtil.ConvertToInt32(value); break;
        case DefaultCommandTimeoutSlot: DefaultCommandTimeout = DbConnectionStringUtil.ConvertToInt32(value); break;
        case FailoverRetriesSlot: FailoverRetries = DbConnectionStringUtil.ConvertToInt32(value); break;
        case ProxyHostSlot: ProxyHost = DbConnectionStringUtil.ConvertToString(value); break;
        case ProxyPortSlot: ProxyPort = DbConnectionStringUtil.ConvertToInt32(value); break;
        case ProxyUserSlot: ProxyUser = DbConnectionStringUtil.ConvertToString(value); break;
        case ProxyPasswordSlot: ProxyPassword = DbConnectionStringUtil.ConvertToString(value); break;
        case LicenseKeySlot: LicenseKey = DbConnectionStringUtil.ConvertToString(value); break;
        case ReadonlySlot: Readonly = DbConnectionStringUtil.ConvertToBoolean(value); break;
        case LocalFailoverSlot: LocalFailover = DbConnectionStringUtil.ConvertToBoolean(value); break;
        case PersistSecurityInfoSlot: PersistSecurityInfo = DbConnectionStringUtil.ConvertToBoolean(value); break;
        // A provider slot that is not overridden stores the value as given, unconverted.
        default: SetValue(keyword, value); break;
      }
    }

    private int GetIndex(string keyword)
    {
      Utils.CheckArgumentNull(keyword, "keyword");
      object index;
      // An unknown spelling throws ArgumentException, so the indexer and SetValue reject every key
      // that is not in the table.
      if (Utils.TryGetValue(keywords, keyword, out index))
        return (int)index;
      throw new ArgumentException(string.Format("Keyword not supported: '{0}'.", keyword));
    }

    /// <summary>
    /// Stores the value in the connection string under the slot's canonical name.
    /// </summary>
    protected void SetValue(string keyword, object value)
    {
      // Every spelling maps to one canonical name, so "ProxyHost" and "Proxy Host" write the same
      // entry. A null value removes that entry.
      string name = validKeywords[GetIndex(keyword)];
      if (value == null)
        base.Remove(name);
      else
        base[name] = value;
    }

    #endregion

    #region DbConnectionStringBuilder

    public override object this[string keyword]
    {
      get { return GetAt(GetIndex(keyword)); }
      set
      {
        int index = GetIndex(keyword);
        // Null clears the key: the entry is removed and the slot returns to its default, as Remove
        // does.
        if (value == null)
        {
          base.Remove(validKeywords[index]);
          Reset(index);
        }
        else
          SetAt(index, keyword, value);
      }
    }

    public override void Clear()
    {
      base.Clear();
      // Provider slots are reset as well. Null entries mark unused slots and are skipped.
      for (int i = 0; i < validKeywords.Length; i++)
        if (validKeywords[i] != null)
          Reset(i);
    }

    public override bool ContainsKey(string keyword)
    {
      Utils.CheckArgumentNull(keyword, "keyword");
      // True for any known spelling, whether or not a value is set.
      return keywords.ContainsKey(keyword);
    }

    public override bool Remove(string keyword)
    {
      Utils.CheckArgumentNull(keyword, "keyword");
      object index;
      // An unknown keyword gives false. A known one gives true even when nothing was stored.
      if (!Utils.TryGetValue(keywords, keyword, out index))
        return false;
      base.Remove(validKeywords[(int)index]);
      Reset((int)index);
      return true;
    }

    public override bool ShouldSerialize(string keyword)
    {
      Utils.CheckArgumentNull(keyword, "keyword");
      object index;
      // Gives false for an unknown keyword instead of throwing.
      return Utils.TryGetValue(keywords, keyword, out index) && base.ShouldSerialize(validKeywords[(int)index]);
    }

    public override bool TryGetValue(string keyword, out object value)
    {
      object index;
      // A known keyword always succeeds and returns the default when no value is set.
      if (Utils.TryGetValue(keywords, keyword, out index))
      {
        value = GetAt((int)index);
        return true;
      }
      value = null;
      return false;
    }

    public override bool IsFixedSize
    {
      // The keyword set is fixed by the tables; only the values change.
      get { return true; }
    }

    #endregion
  }
}
