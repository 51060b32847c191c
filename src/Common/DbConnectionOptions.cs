using System;
using System.Collections;
using System.Collections.Generic;

namespace Devart.Common
{
  /// <summary>
  /// A parsed connection string: every key is mapped through a synonym table to its canonical name,
  /// an unknown key is rejected, and the values are kept as text for the typed readers below.
  /// </summary>
  internal abstract class DbConnectionOptions : ICloneable
  {
    private readonly string connectionString;
    // Canonical key → value, and the pairs as given (original key and value), in order.
    private readonly Hashtable values;
    private readonly List<KeyValuePair<string, string>> pairs;
    private readonly Hashtable synonyms;

    protected DbConnectionOptions(string connectionString, Hashtable synonyms)
    {
      this.connectionString = connectionString ?? "";
      this.synonyms = synonyms;
      values = new Hashtable(StringComparer.OrdinalIgnoreCase);
      pairs = new List<KeyValuePair<string, string>>();
      System.Data.Common.DbConnectionStringBuilder parser = new System.Data.Common.DbConnectionStringBuilder();
      parser.ConnectionString = this.connectionString;
      foreach (string key in parser.Keys)
      {
        string canonical = synonyms[key] as string;
        if (canonical == null)
          throw new ArgumentException(string.Format("Keyword not supported: '{0}'.", key));
        string value = Convert.ToString(parser[key]);
        values[canonical] = value;
        pairs.Add(new KeyValuePair<string, string>(key, value));
      }
    }

    protected DbConnectionOptions(DbConnectionOptions from)
    {
      connectionString = from.connectionString;
      values = (Hashtable)from.values.Clone();
      pairs = new List<KeyValuePair<string, string>>(from.pairs);
      synonyms = from.synonyms;
    }

    public abstract object Clone();

    /// <summary>
    /// Local Failover: a failed Open leaves the connection closed instead of throwing.
    /// </summary>
    public virtual bool LocalFailover
    {
      get { return false; }
    }

    /// <summary>
    /// The connection string as the user gave it, or without its passwords.
    /// </summary>
    public virtual string UsersConnectionString(bool hidePassword)
    {
      return ToString();
    }

    public override string ToString()
    {
      return connectionString;
    }

    protected string ConvertValueToString(string key, string defaultValue)
    {
      string value = values[key] as string;
      return value ?? defaultValue;
    }

    protected bool ConvertValueToBoolean(string key, bool defaultValue)
    {
      string value = values[key] as string;
      if (value == null)
        return defaultValue;
      return DbConnectionStringUtil.ConvertToBoolean(value);
    }

    protected int ConvertValueToInt32(string key, int defaultValue)
    {
      string value = values[key] as string;
      if (value == null || value.Trim().Length == 0)
        return defaultValue;
      return DbConnectionStringUtil.ConvertToInt32(value);
    }

    /// <summary>
    /// Removes the given key (any of its spellings) from these options and returns the connection
    /// string of the pairs that remain.
    /// </summary>
    public string RemoveParameter(string key)
    {
      string canonical = (synonyms[key] as string) ?? key;
      values.Remove(canonical);
      pairs.RemoveAll(p => Utils.CompareInvariant((synonyms[p.Key] as string) ?? p.Key, canonical));
      System.Data.Common.DbConnectionStringBuilder builder = new System.Data.Common.DbConnectionStringBuilder();
      foreach (KeyValuePair<string, string> p in pairs)
        builder[p.Key] = p.Value;
      return builder.ConnectionString;
    }

    public override bool Equals(object obj)
    {
      DbConnectionOptions other = obj as DbConnectionOptions;
      return other != null && other.GetType() == GetType();
    }

    public override int GetHashCode()
    {
      return GetType().GetHashCode();
    }
  }
}
