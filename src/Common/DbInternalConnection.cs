using System.Data;

namespace Devart.Common
{
  /// <summary>
  /// The session behind an open connection; the factory pools it between uses.
  /// </summary>
  internal abstract class DbInternalConnection
  {
    protected DbInternalConnection(DbConnectionOptions options)
    {
      Options = options;
    }

    public DbConnectionOptions Options { get; private set; }

    public virtual string ServerVersion
    {
      get { return ""; }
    }

    public abstract void Open();

    public abstract void Close();

    /// <summary>
    /// Answers the Tables and Columns schema collections; restrictions are table name, then column
    /// name (null or empty means any).
    /// </summary>
    public abstract DataTable GetSchema(string collectionName, string[] restrictionValues);
  }
}
