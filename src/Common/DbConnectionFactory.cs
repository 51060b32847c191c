using System.Collections.Generic;

namespace Devart.Common
{
  /// <summary>
  /// Makes the options of a connection string and the internal connections, and pools the internal
  /// connections by their options: Close returns one to its pool, Open takes one from there before
  /// it makes a new one.
  /// </summary>
  internal abstract class DbConnectionFactory
  {
    private readonly Dictionary<DbConnectionOptions, Stack<DbInternalConnection>> pools =
      new Dictionary<DbConnectionOptions, Stack<DbInternalConnection>>();

    public abstract DbConnectionOptions CreateConnectionOptions(string connectionString);

    protected abstract DbInternalConnection CreateInternalConnection(DbConnectionOptions options);

    /// <summary>
    /// A pooled internal connection of the same options, or a new one, opened.
    /// </summary>
    public DbInternalConnection GetConnection(DbConnectionBase owner)
    {
      DbConnectionOptions options = owner.ConnectionOptions;
      lock (pools)
      {
        Stack<DbInternalConnection> pool;
        if (pools.TryGetValue(options, out pool) && pool.Count > 0)
          return pool.Pop();
      }
      DbInternalConnection connection = CreateInternalConnection((DbConnectionOptions)options.Clone());
      connection.Open();
      return connection;
    }

    public void ReturnConnection(DbInternalConnection connection)
    {
      lock (pools)
      {
        Stack<DbInternalConnection> pool;
        if (!pools.TryGetValue(connection.Options, out pool))
        {
          pool = new Stack<DbInternalConnection>();
          pools.Add(connection.Options, pool);
        }
        pool.Push(connection);
      }
    }

    /// <summary>
    /// Closes the pooled internal connections of the connection's options.
    /// </summary>
    public void ClearPool(DbConnectionBase connection)
    {
      if (connection == null || connection.ConnectionOptions == null)
        return;
      Stack<DbInternalConnection> pool;
      lock (pools)
      {
        if (!pools.TryGetValue(connection.ConnectionOptions, out pool))
          return;
        pools.Remove(connection.ConnectionOptions);
      }
      CloseAll(pool);
    }

    /// <summary>
    /// Closes every pooled internal connection; connections in use are not touched, so forced has
    /// nothing more to do here.
    /// </summary>
    public void ClearAllPools(bool forced)
    {
      List<Stack<DbInternalConnection>> all;
      lock (pools)
      {
        all = new List<Stack<DbInternalConnection>>(pools.Values);
        pools.Clear();
      }
      foreach (Stack<DbInternalConnection> pool in all)
        CloseAll(pool);
    }

    private static void CloseAll(Stack<DbInternalConnection> pool)
    {
      foreach (DbInternalConnection connection in pool)
      {
        try
        {
          connection.Close();
        }
        catch
        {
          // A session that can't log out cleanly is dropped all the same.
        }
      }
    }
  }
}
