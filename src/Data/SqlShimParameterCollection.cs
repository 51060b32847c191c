using System;
using Devart.Common;

namespace Devart.Data
{
  /// <summary>
  /// The parameters of a SqlShim command, of the provider's parameter type T.
  /// </summary>
  internal class SqlShimParameterCollection<T> : DbParameterBaseCollection where T : SqlShimParameter
  {
    private readonly SqlShimCommand parent;

    internal SqlShimParameterCollection(SqlShimCommand parent)
    {
      this.parent = parent;
    }

    public T Add(T value)
    {
      base.Add(value);
      return value;
    }

    public new T this[int index]
    {
      // Throws InvalidCastException if the stored parameter is not a T.
      get { return (T)GetParameter(index); }
      set { SetParameter(index, value); }
    }

    public new T this[string parameterName]
    {
      get { return (T)GetParameter(parameterName); }
      set { SetParameter(parameterName, value); }
    }

    protected override void ValidateType(object value)
    {
      // Null throws ArgumentNullException, and any other type throws InvalidCastException,
      // including another SqlShimParameter type.
      if (value == null)
        throw new ArgumentNullException("value", string.Format("The collection accepts only {0} objects.", typeof(T).Name));
      if (!(value is T))
        throw new InvalidCastException(string.Format("The collection accepts only {0} objects, not {1}.", typeof(T).Name, value.GetType().Name));
    }

    protected override Type ItemType
    {
      get { return typeof(T); }
    }

    protected override DbCommandBase Parent
    {
      get { return parent; }
    }
  }
}
