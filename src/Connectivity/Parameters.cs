using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;

namespace Devart.Connectivity
{
  internal class Parameter : IParameter
  {
    public Parameter(string name, DbType dbType, object value)
    {
      this.Name = name;
      this.DbType = dbType;
      this.Value = value;
    }

    public string Name { get; private set; }

    public DbType DbType { get; set; }

    public object Value { get; set; }
  }

  /// <summary>
  /// Parameter values by name (without regard to case) and by position.
  /// </summary>
  internal class Parameters : IParameters
  {
    private readonly List<Parameter> list = new List<Parameter>();
    /// <summary>
    /// Names match without regard to case, so "Id" and "ID" are the same parameter.
    /// </summary>
    private readonly Dictionary<string, int> ordinals = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);

    public int Count
    {
      get { return list.Count; }
    }

    public IParameter this[string name]
    {
      get
      {
        int ordinal = GetOrdinal(name);
        if (ordinal < 0)
          throw new ArgumentException(string.Format("Parameter '{0}' is not found.", name));
        return list[ordinal];
      }
    }

    public IParameter this[int index]
    {
      get { return list[index]; }
    }

    public IParameter Add(string name, DbType dbType, object value)
    {
      var parameter = new Parameter(name, dbType, value);
      // A null name leaves the parameter reachable only by position. A repeated name points at the
      // newest parameter; the earlier one stays in the list at its position.
      if (name != null)
        ordinals[name] = list.Count;
      list.Add(parameter);
      return parameter;
    }

    public int GetOrdinal(string name)
    {
      int ordinal;
      // A null or unknown name gives -1, which the name indexer turns into an ArgumentException.
      return name != null && ordinals.TryGetValue(name, out ordinal) ? ordinal : -1;
    }

    public IEnumerator<IParameter> GetEnumerator()
    {
      foreach (var parameter in list)
        yield return parameter;
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
      return GetEnumerator();
    }
  }

  /// <summary>
  /// Takes its rows from a result set: one parameter per field, named by its alias or name, and
  /// each Next() reads the next row into them (DBNull as null).
  /// </summary>
  internal class BulkParameters : Parameters, IBulkParameters
  {
    private readonly IResultSet resultSet;

    public BulkParameters(IResultSet resultSet)
    {
      this.resultSet = resultSet;
      // Parameters are added in field order, so parameter i is field i when Next fills them.
      foreach (var field in resultSet.FieldsInfo)
        Add(field.Alias ?? field.Name, field.DbType, null);
    }

    public bool Next()
    {
      if (!resultSet.Read())
        return false;
      // Values stay null until the first Next. A row that Read rejects leaves the previous row's
      // values in place.
      for (int i = 0; i < resultSet.FieldCount; i++)
        this[i].Value = resultSet.IsDBNull(i) ? null : resultSet.GetValue(i);
      return true;
    }
  }
}
