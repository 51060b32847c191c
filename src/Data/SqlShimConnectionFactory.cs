using Devart.Common;
using Devart.Connectivity;

namespace Devart.Data
{
  /// <summary>
  /// Makes the provider's options and its sessions: an internal connection over a new service.
  /// Pooling is the base factory's.
  /// </summary>
  internal abstract class SqlShimConnectionFactory : DbConnectionFactory
  {
    protected abstract IService CreateService(SqlShimConnectionOptions options);

    protected override DbInternalConnection CreateInternalConnection(DbConnectionOptions options)
    {
      SqlShimConnectionOptions shimOptions = (SqlShimConnectionOptions)options;
      return new SqlShimInternalConnection(shimOptions, CreateService(shimOptions));
    }
  }
}
