/*
 * Abstract base connection built on DbConnectionBase. It adds access to the open internal
 * connection and applies per-connection defaults to new commands. InternalConnection casts the
 * base InnerConnection and throws when the connection is not open. Because of this, the metadata
 * members work only on an open connection. CreateDbCommand copies the default timeout and failover
 * retries from the connection options into each new command.
 */
using System;
using System.Data;
using Devart.Common;
using Devart.Connectivity;

namespace Devart.Data
{
  internal abstract class SqlShimConnection : DbConnectionBase, IDbConnection, IDisposable
  {
    internal const int DefaultTimeout = 60;
    internal const int DefaultRefreshIntervalValue = 60 * 60;

    /// <summary>
    /// Static and process-wide; the BaseProviderFactoryWrapper constructor overwrites it.
    /// </summary>
    public static string UserAgent = "Devart ADO.NET";

    internal SqlShimConnection(SqlShimConnectionFactory factory)
      : base(factory) { }

    internal SqlShimConnection(SqlShimConnectionFactory factory, string connectionString)
      : base(factory) { ConnectionString = connectionString; }

    internal SqlShimConnection(SqlShimConnection connection)
      : base(connection) { }

    internal SqlShimInternalConnection InternalConnection
    {
      get
      {
        // Locking on the connection makes reading InnerConnection wait for other code that holds
        // the same lock.
        lock (this)
        {
          SqlShimInternalConnection internalConnection = InnerConnection as SqlShimInternalConnection;
          // The cast gives null both when the connection is closed and when the inner connection
          // is some other type. Either case throws with the "ConnMustOpen" resource message.
          if (internalConnection == null)
            throw new InvalidOperationException(Res.GetString("ConnMustOpen"));
          return internalConnection;
        }
      }
    }

    #region Performance Features

    /// <summary>
    /// Throws InvalidOperationException on a closed connection instead of returning false.
    /// </summary>
    public bool IsMetadataStoreSupported { get { return InternalConnection.IsMetadataStoreSupported; } }

    #endregion

    /// <summary>
    /// Does nothing here; subclasses can override it.
    /// </summary>
    public virtual void Ping()
    {
    }

    #region System.Data.Common.DbConnection overloads

    /// <summary>Creates a command object associated with the connection.</summary>
    /// <returns>A new <see cref="DbCommandBase"/> class instance.</returns>
    protected override System.Data.Common.DbCommand CreateDbCommand()
    {
      // The cast throws InvalidCastException if the base returns a command that does not derive
      // from DbCommandBase.
      DbCommandBase command = (DbCommandBase)base.CreateDbCommand();
      SqlShimConnectionOptions options = ConnectionOptions as SqlShimConnectionOptions;
      if (options != null)
      {
        command.CommandTimeout = options.DefaultCommandTimeout;
        // Only SqlShimCommand instances get FailoverRetries; other commands receive only the
        // timeout.
        if (command as SqlShimCommand != null)
          ((SqlShimCommand)command).FailoverRetries = options.FailoverRetries;
      }
      return command;
    }

    #endregion

    /// <summary>
    /// Like SetMetadataStore below, this needs an open connection, because InternalConnection
    /// throws otherwise.
    /// </summary>
    public void RefreshMetadata() { InternalConnection.RefreshMetadata(); }

    public void SetMetadataStore(IMetadataStore metadataStore) { InternalConnection.SetMetadataStore(metadataStore); }
  }
}
