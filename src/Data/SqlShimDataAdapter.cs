using System.Data.Common;

namespace Devart.Data
{
  /// <summary>
  /// Base of the SqlShim data adapters; DbDataAdapter does the work.
  /// </summary>
  internal abstract class SqlShimDataAdapter : DbDataAdapter
  {
  }
}
