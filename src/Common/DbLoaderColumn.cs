using System.Data;

namespace Devart.Common
{
  /// <summary>
  /// A column of a loader: its name and type.
  /// </summary>
  internal abstract class DbLoaderColumn
  {
    public virtual string Name { get; set; }

    public virtual DbType DbType { get; set; }
  }
}
