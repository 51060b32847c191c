using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;

namespace Devart.Common
{
  /// <summary>
  /// Base of the provider parameter collections: a list of parameters found by index or by name
  /// (ignoring case); ValidateType rejects items of other types, and every change calls OnChange.
  /// </summary>
  internal abstract class DbParameterBaseCollection : DbParameterCollection
  {
    private readonly List<DbParameter> items = new List<DbParameter>();

    protected abstract void ValidateType(object value);

    protected abstract Type ItemType { get; }

    protected abstract DbCommandBase Parent { get; }

    protected virtual void OnChange()
    {
    }

    public override int Count
    {
      get { return items.Count; }
    }

    public override object SyncRoot
    {
      get { return ((ICollection)items).SyncRoot; }
    }

    public override int Add(object value)
    {
      // ValidateType comes before the cast, so the provider's check rejects a wrong type first.
      ValidateType(value);
      items.Add((DbParameter)value);
      OnChange();
      // Items are appended, so the new index is always the last one.
      return items.Count - 1;
    }

    public override void AddRange(Array values)
    {
      // Items are added one at a time. A bad item midway leaves the earlier ones added, with
      // OnChange already called for each.
      foreach (object value in values)
        Add(value);
    }

    public override void Clear()
    {
      items.Clear();
      OnChange();
    }

    public override bool Contains(object value)
    {
      return IndexOf(value) >= 0;
    }

    public override bool Contains(string value)
    {
      return IndexOf(value) >= 0;
    }

    public override void CopyTo(Array array, int index)
    {
      ((ICollection)items).CopyTo(array, index);
    }

    public override IEnumerator GetEnumerator()
    {
      return items.GetEnumerator();
    }

    public override int IndexOf(object value)
    {
      // A value of another type becomes null for the search.
      return items.IndexOf(value as DbParameter);
    }

    public override int IndexOf(string parameterName)
    {
      // The first match wins. Add allows duplicate names, so a later duplicate is never found by
      // name.
      for (int i = 0; i < items.Count; i++)
        if (Utils.Compare(items[i].ParameterName, parameterName, true))
          return i;
      return -1;
    }

    public override void Insert(int index, object value)
    {
      ValidateType(value);
      items.Insert(index, (DbParameter)value);
      OnChange();
    }

    public override void Remove(object value)
    {
      // OnChange runs only when something was actually removed.
      if (items.Remove(value as DbParameter))
        OnChange();
    }

    public override void RemoveAt(int index)
    {
      items.RemoveAt(index);
      OnChange();
    }

    public override void RemoveAt(string parameterName)
    {
      RemoveAt(CheckName(parameterName));
    }

    /// <summary>
    /// The index of the named parameter; throws IndexOutOfRangeException when there is none.
    /// </summary>
    protected int CheckName(string parameterName)
    {
      int index = IndexOf(parameterName);
      // A missing name throws IndexOutOfRangeException, not ArgumentException.
      if (index < 0)
        throw new IndexOutOfRangeException(string.Format("The parameter '{0}' is not in the collection.", parameterName));
      return index;
    }

    protected override DbParameter GetParameter(int index)
    {
      return items[index];
    }

    protected override DbParameter GetParameter(string parameterName)
    {
      return items[CheckName(parameterName)];
    }

    protected override void SetParameter(int index, DbParameter value)
    {
      ValidateType(value);
      // The item is replaced in place at the same index; the new parameter's name need not match
      // the one looked up.
      items[index] = value;
      OnChange();
    }

    protected override void SetParameter(string parameterName, DbParameter value)
    {
      SetParameter(CheckName(parameterName), value);
    }
  }
}
