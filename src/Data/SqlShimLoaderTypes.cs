using System;
using System.Data;
using Devart.Common;

namespace Devart.Data
{
  internal enum LoaderMode
  {
    Insert,
    Update,
    Delete,
    Upsert
  }

  /// <summary>
  /// The outcome of one row of a loader: the id of the record, or the error.
  /// </summary>
  internal struct LoaderResult
  {
    public object Id { get; set; }

    public bool Success { get; set; }

    public string ErrorText { get; set; }
  }

  internal class SqlShimLoaderColumn : DbLoaderColumn
  {
    public SqlShimLoaderColumn(string name, DbType dbType)
      : this(name, dbType, 0, 0, 0)
    {
    }

    public SqlShimLoaderColumn(string name, DbType dbType, int length, int precision, int scale)
    {
      Name = name;
      DbType = dbType;
      Length = length;
      Precision = precision;
      Scale = scale;
    }

    public int Length { get; set; }

    public int Precision { get; set; }

    public int Scale { get; set; }
  }

  internal class SqlShimLoaderColumnCollection : DbLoaderColumnCollection
  {
    public new SqlShimLoaderColumn this[int index]
    {
      get { return (SqlShimLoaderColumn)base[index]; }
    }

    public bool Contains(string name)
    {
      return IndexOf(name) >= 0;
    }
  }

  /// <summary>
  /// Thrown by a loader's Close when rows failed: how many succeeded, and the failed results.
  /// </summary>
  [Serializable]
  internal class SqlShimLoaderException : SqlShimException
  {
    public SqlShimLoaderException(int succeeded, LoaderResult[] failed)
      : base(string.Format("{0} rows failed to load, {1} succeeded.", failed.Length, succeeded))
    {
      Succeeded = succeeded;
      Failed = failed;
    }

    public int Succeeded { get; private set; }

    public LoaderResult[] Failed { get; private set; }
  }
}
