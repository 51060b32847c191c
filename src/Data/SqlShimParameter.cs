using System;
using Devart.Common;

namespace Devart.Data
{
  /// <summary>
  /// Base of the provider parameters of the SqlShim providers; Clone copies the common values and
  /// lets the provider copy its type (CloneInternal).
  /// </summary>
  internal abstract class SqlShimParameter : DbParameterBase, ICloneable
  {
    protected virtual void CloneInternal(SqlShimParameter clone)
    {
    }

    public SqlShimParameter Clone()
    {
      SqlShimParameter clone = (SqlShimParameter)Activator.CreateInstance(GetType(), true);
      clone.ParameterName = ParameterName;
      clone.Value = Value;
      clone.Size = Size;
      clone.Direction = Direction;
      clone.IsNullable = IsNullable;
      clone.Precision = Precision;
      clone.Scale = Scale;
      clone.SourceColumn = SourceColumn;
      clone.SourceVersion = SourceVersion;
      clone.SourceColumnNullMapping = SourceColumnNullMapping;
      CloneInternal(clone);
      return clone;
    }

    object ICloneable.Clone()
    {
      return Clone();
    }
  }
}
