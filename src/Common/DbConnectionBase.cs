using System;
using System.Data;
using System.Data.Common;

namespace Devart.Common
{
  /// <summary>
  /// Base of the provider connections: the connection string becomes options through the
  /// factory, Open takes an internal connection (a session) from the factory's pool and Close gives
  /// it back. Transactions are not supported.
  /// </summary>
  internal abstract class DbConnectionBase : DbConnection
  {
    private readonly DbConnectionFactory factory;
    private DbConnectionOptions options;
    private DbInternalConnection innerConnection;
    private ConnectionState state = ConnectionState.Closed;
    private bool opened;

    protected DbConnectionBase(DbConnectionFactory factory)
    {
      this.factory = factory;
    }

    /// <summary>
    /// Only the factory and a clone of the options are copied; the new connection starts closed,
    /// with no session.
    /// </summary>
    protected DbConnectionBase(DbConnectionBase connection)
      : this(connection.factory)
    {
      if (connection.options != null)
        options = (DbConnectionOptions)connection.options.Clone();
    }

    public override string ConnectionString
    {
      // opened is passed as hidePassword: once this connection has been opened, the string comes
      // back without its passwords.
      get { return options == null ? "" : options.UsersConnectionString(opened); }
      set
      {
        // An open session keeps the options it was opened with; the new ones apply from the next
        // Open.
        options = string.IsNullOrEmpty(value) ? null : factory.CreateConnectionOptions(value);
        // A newly set string is shown in full again until the next Open.
        opened = false;
      }
    }

    internal DbConnectionOptions ConnectionOptions
    {
      get { return options; }
    }

    internal DbInternalConnection InnerConnection
    {
      get { return innerConnection; }
    }

    public override ConnectionState State
    {
      get { return state; }
    }

    protected ConnectionState ConnectionStateInternal
    {
      set
      {
        // Values other than Open and Closed are ignored.
        if (value == ConnectionState.Open)
          Open();
        else if (value == ConnectionState.Closed)
          Close();
      }
    }

    public override string ServerVersion
    {
      get { return innerConnection == null ? "" : innerConnection.ServerVersion; }
    }

    public override int ConnectionTimeout
    {
      get { return ConnectionTimeoutInternal; }
    }

    protected virtual int ConnectionTimeoutInternal
    {
      get { return 15; }
    }

    public override string DataSource
    {
      get { return DataSourceInternal; }
    }

    protected virtual string DataSourceInternal
    {
      get { return ""; }
      set { }
    }

    public override string Database
    {
      get { return ""; }
    }

    public bool LocalFailover
    {
      get { return options != null && options.LocalFailover; }
    }

    public override void ChangeDatabase(string databaseName)
    {
      throw new NotSupportedException("This provider has no databases to change to.");
    }

    public override void Open()
    {
      OpenInternal();
    }

    /// <summary>
    /// Takes a session from the factory; the provider's Open checks what it must before it comes
    /// here.
    /// </summary>
    internal void OpenInternal()
    {
      // Opening an open connection does nothing and raises no StateChange.
      if (state == ConnectionState.Open)
        return;
      if (options == null)
        throw new InvalidOperationException(Res.GetString("ConnectionStringNotInitialized"));
      // The session is taken before the state changes, so a failing GetConnection leaves the
      // connection closed.
      innerConnection = factory.GetConnection(this);
      state = ConnectionState.Open;
      opened = true;
      OnStateChange(new StateChangeEventArgs(ConnectionState.Closed, ConnectionState.Open));
    }

    public override void Close()
    {
      // Closing a closed connection does nothing and raises no second StateChange.
      if (innerConnection == null)
        return;
      DbInternalConnection connection = innerConnection;
      // The field is cleared before the session goes back to the pool, so this connection no
      // longer refers to a session another owner may take.
      innerConnection = null;
      state = ConnectionState.Closed;
      factory.ReturnConnection(connection);
      OnStateChange(new StateChangeEventArgs(ConnectionState.Open, ConnectionState.Closed));
    }

    protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
    {
      throw new NotSupportedException("Transactions are not supported by this provider.");
    }

    protected override DbCommand CreateDbCommand()
    {
      DbCommand command = DbProviderFactory.CreateCommand();
      command.Connection = this;
      return command;
    }

    #region GetSchema

    public override DataTable GetSchema()
    {
      return GetSchema("MetaDataCollections", null);
    }

    public override DataTable GetSchema(string collectionName)
    {
      return GetSchema(collectionName, null);
    }

    /// <summary>
    /// MetaDataCollections lists the collections; Tables (restriction: table name) and Columns
    /// (restrictions: table name, column name) come from the session's metadata.
    /// </summary>
    public override DataTable GetSchema(string collectionName, string[] restrictionValues)
    {
      Utils.CheckArgumentNull(collectionName, "collectionName");
      if (Utils.CompareInvariant(collectionName, "MetaDataCollections"))
      {
        DataTable table = new DataTable("MetaDataCollections");
        table.Columns.Add("CollectionName", typeof(string));
        table.Columns.Add("NumberOfRestrictions", typeof(int));
        table.Columns.Add("NumberOfIdentifierParts", typeof(int));
        // The restriction counts match what is passed on: none, then table name, then table name
        // and column name.
        table.Rows.Add("MetaDataCollections", 0, 0);
        table.Rows.Add("Tables", 1, 1);
        table.Rows.Add("Columns", 2, 2);
        return table;
      }
      if (!Utils.CompareInvariant(collectionName, "Tables") && !Utils.CompareInvariant(collectionName, "Columns"))
        throw new ArgumentException(string.Format("The schema collection '{0}' is not supported; use MetaDataCollections, Tables or Columns.", collectionName));
      // MetaDataCollections works while closed; Tables and Columns need an open session.
      if (innerConnection == null)
        throw new InvalidOperationException(Res.GetString("ConnMustOpen"));
      // The session always gets the canonical name, and an empty array in place of null
      // restrictions.
      return innerConnection.GetSchema(Utils.CompareInvariant(collectionName, "Tables") ? "Tables" : "Columns", restrictionValues ?? new string[0]);
    }

    #endregion

    protected override void Dispose(bool disposing)
    {
      if (disposing)
        Close();
      base.Dispose(disposing);
    }
  }
}
