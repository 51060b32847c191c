/*
 * Wraps the SqlShimConnection base with Salesforce settings. Each typed property reads from the
 * parsed SalesforceConnectionOptions and writes back through SetConnectionParameter, which
 * rebuilds the whole connection string. Changing credentials, system objects or proxy values
 * closes the connection first, while changing the server reopens an open connection. ProxyOptions
 * and HeaderOptions are built lazily from the current options and subscribed to, so edits on them
 * flow back into the connection string. The metadata helpers and Cache reach the server through
 * InternalConnection.Service cast to ISalesforceService.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Text;
using Devart.Common;
using Devart.Common.LicenseSystem;
using Devart.Connectivity;
using System.ComponentModel;

namespace Devart.Data.Salesforce
{
  [ResDescription("SalesforceConnection_Description")]
  ///<include file='CommonDocs.xml' path='docs/class[@name="SalesforceConnection"]/node()'/>
  internal partial class SalesforceConnection : SqlShimConnection, ICloneable
  {
    /// <summary>
    /// Built lazily by Cache from the current service and dropped in Close, so the next read after
    /// a reopen binds a new cache to the service present then.
    /// </summary>
    private SalesforceCache cache = null;
    /// <summary>
    /// Null means the next ProxyOptions read rebuilds it from ConnectionOptions, which is why the
    /// ConnectionString setter clears it.
    /// </summary>
    private ProxyOptions proxyOptions = null;
    /// <summary>
    /// Lazily cloned from the options' HeaderOptions; unlike proxyOptions it is not cleared when
    /// the connection string changes.
    /// </summary>
    private HeaderOptions headerOptions = null;

    ///<include file='CommonDocs.xml' path='docs/method/method[@name="ctor"]/node()'/>
    public SalesforceConnection() : base(SalesforceConnectionFactory.SingletonInstance)
    {
    }

    ///<include file='CommonDocs.xml' path='docs/method/method[@name="ctor_string"]/node()'/>
    public SalesforceConnection(string connectionString)
      : this()
    {
      ConnectionString = connectionString;
    }

    /// <summary>
    /// Copy constructor used by Clone; the base does the copying, and the lazy fields here start
    /// null, so the copy builds its own proxy, header and cache objects.
    /// </summary>
    internal SalesforceConnection(SalesforceConnection connection)
      : base(connection)
    {
    }

    ///<exclude/>
    public override void Open()
    {
      // Opening an already open connection does nothing.
      if (State != ConnectionState.Open)
      {
        try
        {
          // Null options mean no connection string has been parsed yet.
          if (ConnectionOptions == null)
            throw new InvalidOperationException(Devart.Common.Res.GetString("ConnectionStringNotInitialized"));

          // The license key from the parsed options is checked before base.Open, so a failed check
          // stops the open.
          LicenseAssistant.Validate(((SqlShimConnectionOptions)ConnectionOptions).LicenseKey);
          base.Open();
        }
        catch (Exception)
        {
          // When LocalFailover is set, any exception from the checks or base.Open is swallowed and
          // Open returns normally; otherwise the original exception is rethrown unchanged.
          if (!this.LocalFailover)
            throw;
        }
      }
    }

    ///<exclude/>
    public override void Close()
    {
      base.Close();
      // Clearing the cache makes the next Cache read bind to whatever service exists at that time.
      cache = null;
    }

    ///<exclude/>
    public SalesforceConnection Clone()
    {
      return new SalesforceConnection(this);
    }

    /// <summary>
    /// Creates new object that is a copy of the current connection.
    /// </summary>
    /// <returns>Object that is a copy of the current connection.</returns>
    object ICloneable.Clone()
    {
      return Clone();
    }

    /// <summary>
    /// Creates and returns a <see cref="SalesforceCommand"/> object associated with the connection.
    /// </summary>
    /// <returns>The <b>SalesforceCommand</b> object.</returns>
    ///<include file='CommonDocs.xml' path='docs/method/method[@name="CreateCommand"]/node()'/>
    public new SalesforceCommand CreateCommand()
    {
      // The cast throws InvalidCastException if CreateDbCommand returns a command of another type.
      return (SalesforceCommand)CreateDbCommand();
    }

    ///<include file='CommonDocs.xml' path='docs/method/method[@name="GetUserInfo"]/node()'/>
    public UserInfo GetUserInfo()
    {
      return ((ISalesforceService)InternalConnection.Service).GetUserInfo();
    }

    ///<include file='CommonDocs.xml' path='docs/method/method[@name="GetPicklistColumns"]/node()'/>
    public PicklistColumn[] GetPicklistColumns(string tableName)
    {
      var service = (ISalesforceService)InternalConnection.Service;
      // Picklist data comes from the service's metadata, which must implement the Salesforce
      // metadata interface for this cast to succeed.
      var metadata = (ISalesforceMetadata)service.Metadata;
      return metadata.GetPicklistColumns(tableName);
    }

    ///<include file='CommonDocs.xml' path='docs/method/method[@name="GetUpdatedIds"]/node()'/>
    public string[] GetUpdatedIds(string tableName, DateTime startDate, DateTime endDate)
    {
      var service = (ISalesforceService)InternalConnection.Service;
      // The table name is resolved through metadata to its API name, which is what GetUpdated
      // takes; the latestDate it reports is discarded.
      var mdObject = (SalesforceMetadataObject)service.Metadata.GetObject(tableName);
      DateTime latestDate;
      return service.GetUpdated(mdObject.ApiName, startDate, endDate, out latestDate);
    }

    ///<include file='CommonDocs.xml' path='docs/method/method[@name="GetDeletedIds"]/node()'/>
    public string[] GetDeletedIds(string tableName, DateTime startDate, DateTime endDate)
    {
      var service = (ISalesforceService)InternalConnection.Service;
      // Same resolution as GetUpdatedIds, but for deleted record ids; latestDate is again
      // discarded.
      var mdObject = (SalesforceMetadataObject)service.Metadata.GetObject(tableName);
      DateTime latestDate;
      return service.GetDeleted(mdObject.ApiName, startDate, endDate, out latestDate);
    }

    #region ADO.NET Members
    protected override DbProviderFactory DbProviderFactory
    {
      get { return SalesforceProviderFactory.Instance; }
    }

    /// <include file='Doc/SalesforceConnection.xml' path='///member[@name="P:Devart.Data.Salesforce.SalesforceConnection.HeaderOptions"]/*'/>
    [Browsable(true), Category("Header Options"), RefreshProperties(RefreshProperties.Repaint)]
    [ResDescription("SalesforceConnectionString_HeaderOptions")]
    public HeaderOptions HeaderOptions
    {
      get
      {
        // The first read clones the options' header settings, so edits land on this private copy
        // and reach the connection string only through the PropertyChanged handler.
        if (headerOptions == null)
        {
          var connectionOptions = ConnectionOptions as SalesforceConnectionOptions;
          if (connectionOptions != null)
            headerOptions = (HeaderOptions)connectionOptions.HeaderOptions.Clone();
          else
            headerOptions = new HeaderOptions();
          // Each edit now runs HeaderOptions_PropertyChangedHandler; Dispose removes this
          // subscription.
          headerOptions.PropertyChanged += new HeaderOptionChangedHandler(HeaderOptions_PropertyChangedHandler);
        }
        return headerOptions;
      }
    }

    ///<include file='CommonDocs.xml' path='docs/prop/prop[@name="ConnectionString"]/node()'/>
    [DefaultValue("")]
    [Category("Data")]
    [Editor("Devart.Data.Salesforce.Design.SalesforceConnectionStringEditor, Devart.Data.Salesforce.Design"
      , "System.Drawing.Design.UITypeEditor, System.Drawing"), ResDescription("DbConnectionString_ConnectionString")]
    [RefreshProperties(RefreshProperties.Repaint)]
    public override string ConnectionString
    {
      get
      {
        return base.ConnectionString;
      }
      set
      {
        base.ConnectionString = value;
        // Without this reset the ProxyOptions getter would keep returning values parsed from the
        // previous string.
        proxyOptions = null;
      }
    }

    ///<include file='CommonDocs.xml' path='docs/prop/prop[@name="State"]/node()'/>
    [Browsable(true)]
    [Category("Initialization"), ResDescription("DbConnection_State")]
    [DefaultValue(ConnectionState.Closed), RefreshProperties(RefreshProperties.Repaint)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Editor("Devart.Common.Design.ConnectionStateEditor, Devart.Data.Salesforce.Design"
      , "System.Drawing.Design.UITypeEditor, System.Drawing")]
    public new ConnectionState State
    {
      get
      {
        return base.State;
      }
      set
      {
        // Assigning State is handed to the base's ConnectionStateInternal setter rather than
        // stored here.
        ConnectionStateInternal = value;
      }
    }

    ///<include file='CommonDocs.xml' path='docs/prop/prop[@name="ServerVersion"]/node()'/>
    [ResDescription("DbConnectionString_ServerVersion")]
    [Category("Source"), Browsable(true)]
    public new string ServerVersion
    {
      get
      {
        return base.ServerVersion;
      }
    }

    ///<exclude/>
    [RefreshProperties(RefreshProperties.Repaint)]
    [ResDescription("DbConnection_ConnectionTimeout")]
    [Category("Initialization")]
    [DefaultValue(15)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public new int ConnectionTimeout
    {
      get
      {
        return base.ConnectionTimeout;
      }
      set
      {
        // Equal values skip the string rebuild; unlike the credential setters, this does not close
        // the connection first.
        if (ConnectionTimeout != value)
        {
          SetConnectionParameter("Connection Timeout", value);
        }
      }
    }

    protected override int ConnectionTimeoutInternal
    {
      get
      {
        var connectionOptions = ConnectionOptions as SalesforceConnectionOptions;
        // With no parsed options the timeout falls back to 15, matching the DefaultValue on
        // ConnectionTimeout.
        if (connectionOptions == null)
          return 15;
        return connectionOptions.ConnectionTimeout;
      }
    }

    /// <include file='Doc/SalesforceConnection.xml' path='///member[@name="P:Devart.Data.Salesforce.SalesforceConnection.Host"]/*'/>
    [ResDescription("SalesforceConnectionString_Host")]
    [DisplayName("Host")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [RefreshProperties(RefreshProperties.Repaint)]
    [Editor("Devart.Data.Salesforce.Design.SalesforceDataSourceEditor, Devart.Data.Salesforce.Design"
      , "System.Drawing.Design.UITypeEditor, System.Drawing")]
    [DefaultValue("")]
    [Browsable(true)]
    [Category("Source")]
    public new string DataSource
    {
      get
      {
        // DataSource maps onto DataSourceInternal, which reads and writes the Server key.
        return DataSourceInternal;
      }
      set
      {
        DataSourceInternal = value;
      }
    }

    /// <include file='Doc/SalesforceConnection.xml' path='///member[@name="P:Devart.Data.Salesforce.SalesforceConnection.UserId"]/*'/>
    [RefreshProperties(RefreshProperties.Repaint)]
    [ResDescription("SalesforceConnectionString_User")]
    [DefaultValue("")]
    [Category("Security")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public string UserId
    {
      get
      {
        var connectionOptions = ConnectionOptions as SalesforceConnectionOptions;
        // Returns an empty string rather than null when no options exist, so the setter's
        // comparison also works before a connection string is set.
        if (connectionOptions == null)
          return "";
        return connectionOptions.UserId;
      }
      set
      {
        if (UserId != value)
        {
          // The connection is closed and not reopened, so the caller must call Open again for the
          // new value to be used.
          Close();
          SetConnectionParameter("User Id", value);
        }
      }
    }

    /// <include file='Doc/SalesforceConnection.xml' path='///member[@name="P:Devart.Data.Salesforce.SalesforceConnection.Password"]/*'/>
    [ResDescription("DbConnection_Password")]
    [DefaultValue("")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [RefreshProperties(RefreshProperties.Repaint)]
    [Category("Security")]
    [PasswordPropertyText(true)]
    public string Password
    {
      get
      {
        var connectionOptions = ConnectionOptions as SalesforceConnectionOptions;
        if (connectionOptions == null)
          return "";
        return connectionOptions.Password;
      }
      set
      {
        if (Password != value)
        {
          // Same close-then-rewrite rule as UserId; the Password key changes only when the value
          // differs.
          Close();
          SetConnectionParameter("Password", value);
        }
      }
    }

    /// <include file='Doc/SalesforceConnection.xml' path='///member[@name="P:Devart.Data.Salesforce.SalesforceConnection.SecurityToken"]/*'/>
    [ResDescription("SalesforceConnectionString_SecurityToken")]
    [Category("Security")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [RefreshProperties(RefreshProperties.Repaint)]
    [PasswordPropertyText(true)]
    [DefaultValue("")]
    public string SecurityToken
    {
      get
      {
        var connectionOptions = ConnectionOptions as SalesforceConnectionOptions;
        if (connectionOptions == null)
          return "";
        return connectionOptions.SecurityToken;
      }
      set
      {
        if (SecurityToken != value)
        {
          // Same close-then-rewrite rule as UserId, applied to the Security Token key.
          Close();
          SetConnectionParameter("Security Token", value);
        }
      }
    }

    /// <include file='Doc/SalesforceConnection.xml' path='///member[@name="P:Devart.Data.Salesforce.SalesforceConnection.SystemObjects"]/*'/>
    [Category("Caching")]
    [ResDescription("SalesforceConnectionString_SystemObjects"), DefaultValue(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [RefreshProperties(RefreshProperties.Repaint)]
    public bool SystemObjects
    {
      get
      {
        var connectionOptions = ConnectionOptions as SalesforceConnectionOptions;
        if (connectionOptions == null)
          return false;
        return connectionOptions.SystemObjects;
      }
      set
      {
        if (SystemObjects != value)
        {
          // Same close-then-rewrite rule as UserId, applied to the System Objects key.
          Close();
          SetConnectionParameter("System Objects", value);
        }
      }
    }

    /// <include file='CommonDocs.xml' path='docs/prop/prop[@name="ProxyOptions"]/node()'/>
    [ResDescription("DbConnection_ProxyOptions")]
    [Category("Proxy Options")]
    [RefreshProperties(RefreshProperties.Repaint)]
    [Browsable(true)]
    public ProxyOptions ProxyOptions
    {
      get
      {
        if (proxyOptions == null)
        {
          // Built from the four proxy fields of the parsed options, or from defaults when none
          // exist; the subscription below sends each edit to ProxyOptionsPropertyChanged.
          var connectionOptions = ConnectionOptions as SalesforceConnectionOptions;
          if (connectionOptions != null)
            proxyOptions = new ProxyOptions(
              connectionOptions.ProxyHost, connectionOptions.ProxyPort, connectionOptions.ProxyUser, connectionOptions.ProxyPassword);
          else
            proxyOptions = new ProxyOptions();
          proxyOptions.PropertyChanged += new ProxyOptionsPropertyChanged(ProxyOptionsPropertyChanged);
        }
        return proxyOptions;
      }
      set
      {
        // The event subscription moves from the old object to the new one, so only the current
        // instance feeds changes back; ProxyOptionsChanged then writes all four proxy keys.
        if (proxyOptions != value)
        {
          if (proxyOptions != null)
            proxyOptions.PropertyChanged -= new ProxyOptionsPropertyChanged(ProxyOptionsPropertyChanged);
          if (value != null)
            value.PropertyChanged += new ProxyOptionsPropertyChanged(ProxyOptionsPropertyChanged);
          proxyOptions = value;
          ProxyOptionsChanged();
        }
      }
    }

    [Browsable(false)]
    public SalesforceCache Cache
    {
      get
      {
        // Binds to the service present at the first read after a Close or after construction.
        if (cache == null)
          cache = new SalesforceCache((ISalesforceService)InternalConnection.Service);
        return cache;
      }
    }

    ///<include file='CommonDocs.xml' path='docs/classmethod/method[@name="ClearAllPools"]/node()'/>
    public static void ClearAllPools()
    {
      ClearAllPools(false);
    }

    ///<include file='CommonDocs.xml' path='docs/classmethod/method[@name="ClearAllPools_bool"]/node()'/>
    public static void ClearAllPools(bool forced)
    {
      // Pool management goes to the shared factory singleton, the same instance the default
      // constructor hands to the base.
      SalesforceConnectionFactory.SingletonInstance.ClearAllPools(forced);
    }

    ///<include file='CommonDocs.xml' path='docs/classmethod/method[@name="ClearPool_SalesforceConnection"]/node()'/>
    public static void ClearPool(SalesforceConnection connection)
    {
      SalesforceConnectionFactory.SingletonInstance.ClearPool(connection);
    }
    #endregion ADO.NET Members

    #region IDisposable Members
    ///<exclude/>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        // Unsubscribing stops a header object the caller still holds from calling back into this
        // disposed connection.
        if (headerOptions != null)
          headerOptions.PropertyChanged -= new HeaderOptionChangedHandler(HeaderOptions_PropertyChangedHandler);
      }
      base.Dispose(disposing);
    }
    #endregion IDisposable Members

    #region Inner Members
    protected override string DataSourceInternal
    {
      get
      {
        var connectionOptions = ConnectionOptions as SalesforceConnectionOptions;
        if (connectionOptions == null)
          return "";
        return connectionOptions.Server;
      }
      set
      {
        // Equal values are ignored; an open connection is closed, updated and reopened so the
        // server change takes effect at once, while a closed one only has its string updated.
        if (DataSource != value)
        {
          if (State == ConnectionState.Open)
          {
            Close();
            SetConnectionParameter("Server", value);
            Open();
          }
          else
            SetConnectionParameter("Server", value);
        }
      }
    }

    /// <summary>
    /// Writes all four proxy keys from proxyOptions, or empty strings and ProxyOptions.DefaultPort
    /// when it is null. Each SetConnectionParameter assigns ConnectionString, whose setter nulls
    /// proxyOptions, so the object is saved in oldOptions first. It is restored if it has something
    /// to serialize; otherwise it is dropped and unsubscribed so the next read rebuilds it.
    /// </summary>
    private void ProxyOptionsChanged()
    {
      // Closing first means the new proxy settings take effect on the next Open.
      Close();
      var oldOptions = proxyOptions;
      SetConnectionParameter("Proxy Host", oldOptions == null ?
        string.Empty : oldOptions.Host);
      SetConnectionParameter("Proxy Port", oldOptions == null ?
        ProxyOptions.DefaultPort : oldOptions.Port);
      SetConnectionParameter("Proxy User", oldOptions == null ?
        string.Empty : oldOptions.User);
      SetConnectionParameter("Proxy Password", oldOptions == null ?
        string.Empty : oldOptions.Password);
      if (oldOptions == null || oldOptions.ShouldSerialize())
        proxyOptions = oldOptions;
      else
      {
        proxyOptions = null;
        oldOptions.PropertyChanged -= new ProxyOptionsPropertyChanged(ProxyOptionsPropertyChanged);
      }
    }

    /// <summary>
    /// Handles one edited proxy property by writing the event's name and value as a
    /// connection-string key, with the same save-and-restore of proxyOptions as
    /// ProxyOptionsChanged.
    /// </summary>
    private void ProxyOptionsPropertyChanged(string name, object value)
    {
      Close();
      var oldOptions = proxyOptions;
      SetConnectionParameter(name, value);
      if (oldOptions == null || oldOptions.ShouldSerialize())
        proxyOptions = oldOptions;
      else
      {
        proxyOptions = null;
        oldOptions.PropertyChanged -= new ProxyOptionsPropertyChanged(ProxyOptionsPropertyChanged);
      }
    }

    private void ResetProxyOptions()
    {
      // Clearing first makes ProxyOptionsChanged write an empty host, user and password and the
      // default port.
      proxyOptions = null;
      ProxyOptionsChanged();
    }

    /// <summary>
    /// Proxy settings are persisted only when a proxyOptions object exists and reports something to
    /// serialize.
    /// </summary>
    private bool ShouldSerializeProxyOptions()
    {
      return proxyOptions != null && proxyOptions.ShouldSerialize();
    }

    /// <summary>
    /// All typed setters funnel through here: parse the current string, set one key, and assign the
    /// rebuilt string back. That assignment runs the ConnectionString setter, which also clears
    /// proxyOptions.
    /// </summary>
    private void SetConnectionParameter(string name, object value)
    {
      var builder = new SalesforceConnectionStringBuilder(ConnectionString);
      builder[name] = value;
      ConnectionString = builder.ConnectionString;
    }

    private void HeaderOptions_PropertyChangedHandler(string name, object value)
    {
      // The edited header value is first written into the connection string. Then, if an internal
      // connection of the shim type exists, its service rebuilds headers from headerOptions so the
      // live session uses them without a reopen.
      SetConnectionParameter(name, value);
      var sqlShimConn = this.InnerConnection as SqlShimInternalConnection;
      if (sqlShimConn != null)
        ((ISalesforceService)sqlShimConn.Service).CreateHeaders(headerOptions);
    }

    #endregion Inner Members
  }
}
