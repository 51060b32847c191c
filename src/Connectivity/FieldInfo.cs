using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Devart.Connectivity
{
  /// <summary>
  /// Describes one column of a result set: the field it comes from (Name, Table) and the name it
  /// is shown under (Alias), or an expression or constant.
  /// </summary>
  public class FieldInfo
  {
    public FieldInfo()
    {
      this.AllowDBNull = true;
    }

    public FieldInfo(IMetadataObjectField field)
    {
      this.Name = field.Name;
      this.Table = field.Parent != null ? field.Parent.Name : field.ObjectName;
      this.DbType = field.DbType;
      this.Size = field.Length;
      this.Precision = field.Precision;
      this.Scale = field.Scale;
      this.AllowDBNull = field.Nullable;
      this.IsReadOnly = !field.Createable && !field.Updateable;
      this.IsKey = field.Primary;
    }

    public string Name { get; set; }

    public string Alias { get; set; }

    public string Table { get; set; }

    public DbType DbType { get; set; }

    public int Size { get; set; }

    public int Precision { get; set; }

    public int Scale { get; set; }

    public bool AllowDBNull { get; set; }

    public bool IsReadOnly { get; set; }

    public bool IsExpression { get; set; }

    public bool IsConstant { get; set; }

    /// <summary>
    /// The object's primary key: command builders key their UPDATE and DELETE on it.
    /// </summary>
    public bool IsKey { get; set; }

    /// <summary>
    /// The value of a constant column.
    /// </summary>
    public object Value { get; set; }

    /// <summary>
    /// The name the column is shown under.
    /// </summary>
    public string ColumnName
    {
      get { return string.IsNullOrEmpty(Alias) ? Name : Alias; }
    }
  }

  /// <summary>
  /// The fields of a result set, in column order. Lock() ends the building: a locked collection
  /// can't be changed.
  /// </summary>
  public class FieldInfoCollection : IEnumerable<FieldInfo>
  {
    private readonly List<FieldInfo> list = new List<FieldInfo>();
    private bool locked;

    public int Count
    {
      get { return list.Count; }
    }

    public FieldInfo this[int index]
    {
      get { return list[index]; }
    }

    public bool IsLocked
    {
      get { return locked; }
    }

    public void Add(FieldInfo field)
    {
      CheckLocked();
      list.Add(field);
    }

    public FieldInfo Add(string name, string alias, string table, DbType dbType)
    {
      var field = new FieldInfo { Name = name, Alias = alias, Table = table, DbType = dbType };
      Add(field);
      return field;
    }

    public void Lock()
    {
      locked = true;
    }

    /// <summary>
    /// The position of the column shown under the name (alias first, then field name, ignoring
    /// case), or -1.
    /// </summary>
    public int IndexOf(string name)
    {
      for (int i = 0; i < list.Count; i++)
        if (string.Equals(list[i].ColumnName, name, StringComparison.OrdinalIgnoreCase))
          return i;
      for (int i = 0; i < list.Count; i++)
        if (string.Equals(list[i].Name, name, StringComparison.OrdinalIgnoreCase))
          return i;
      return -1;
    }

    private void CheckLocked()
    {
      if (locked)
        throw new InvalidOperationException("The field collection is locked.");
    }

    public IEnumerator<FieldInfo> GetEnumerator()
    {
      return list.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
      return list.GetEnumerator();
    }
  }

  public static class FieldInfoCollectionExtensions
  {
    /// <summary>
    /// A locked collection with one field per metadata field.
    /// </summary>
    public static FieldInfoCollection CreateFieldInfoCollection(this IEnumerable<IMetadataObjectField> fields)
    {
      var result = new FieldInfoCollection();
      foreach (var field in fields)
        result.Add(new FieldInfo(field));
      result.Lock();
      return result;
    }
  }
}
