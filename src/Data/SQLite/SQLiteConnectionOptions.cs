namespace Devart.Data.SQLite
{
  /// <summary>
  /// The settings of a connection string that the embedded engine uses, read through
  /// SQLiteConnectionStringBuilder (which rejects unknown keys and bad values).
  /// </summary>
  internal class SQLiteConnectionOptions
  {
    public SQLiteConnectionOptions(string connectionString)
    {
      var builder = new SQLiteConnectionStringBuilder(connectionString);
      ConnectionString = connectionString;
      DataSource = builder.DataSource;
      DefaultCommandTimeout = builder.DefaultCommandTimeout;
    }

    public string ConnectionString { get; private set; }

    /// <summary>
    /// The database file, or ":memory:" for a database that lives as long as its connection.
    /// </summary>
    public string DataSource { get; private set; }

    public int DefaultCommandTimeout { get; private set; }
  }
}
