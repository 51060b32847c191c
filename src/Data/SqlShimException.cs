using System;
using System.Data.Common;

namespace Devart.Data
{
  /// <summary>
  /// An error of a SqlShim provider; a fatal one means the session can't go on.
  /// </summary>
  [Serializable]
  internal class SqlShimException : DbException
  {
    public SqlShimException(string message)
      : base(message)
    {
    }

    public SqlShimException(string message, Exception innerException)
      : base(message, innerException)
    {
    }

    public bool IsFatal { get; set; }
  }
}
