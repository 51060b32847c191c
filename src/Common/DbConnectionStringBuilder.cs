namespace Devart.Common
{
  /// <summary>
  /// Base of the provider connection-string builders: adds a comparison that may look at the login
  /// settings only.
  /// </summary>
  internal abstract class DbConnectionStringBuilder : System.Data.Common.DbConnectionStringBuilder
  {
    public virtual bool EquivalentTo(DbConnectionStringBuilder connectionStringBuilder, bool loginOnly)
    {
      return base.EquivalentTo(connectionStringBuilder);
    }
  }
}
