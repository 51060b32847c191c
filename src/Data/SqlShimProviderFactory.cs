using System;
using System.Data.Common;

namespace Devart.Data
{
  /// <summary>
  /// Base of the SqlShim provider factories; GetService answers IServiceProvider requests.
  /// </summary>
  internal abstract class SqlShimProviderFactory : DbProviderFactory, IServiceProvider
  {
    protected virtual object GetService(Type serviceType)
    {
      return null;
    }

    object IServiceProvider.GetService(Type serviceType)
    {
      return GetService(serviceType);
    }

    /// <summary>
    /// The entity-framework services of a provider version. This build ships none.
    /// </summary>
    public static object GetEntityService(string provider, string version)
    {
      return null;
    }
  }
}
