/*
 * Wraps a service object, keeping its service, cache and metadata references from construction,
 * and exposes table cache operations addressed either by table name or by cache item. Refresh
 * intervals are given as a count and a unit, which GetSeconds turns into seconds.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Devart.Common;
using Devart.Connectivity;
using Devart.Connectivity.Sql;

namespace Devart.Data.Salesforce
{
  internal sealed class SalesforceCache
  {
    private Devart.Connectivity.Sql.IServiceCache Cache;
    private IServiceMetadata Metadata;
    private ISalesforceService Service;

    internal SalesforceCache(ISalesforceService service)
    {
      // A null service is rejected up front; cache and metadata are read from it once, so later
      // changes to those service properties are not seen here.
      if (service == null)
        throw new ArgumentNullException(nameof(service));

      Service = service;
      Cache = service.Cache;
      Metadata = service.Metadata;
    }

    /// <summary>
    /// Converts an interval to seconds: 2 hours gives 7200 and 5 minutes gives 300; other units,
    /// and any zero or negative interval, come back unchanged, so -3 hours stays -3. Large hour
    /// counts can overflow int in an unchecked context.
    /// </summary>
    static int GetSeconds(int interval, RefreshIntervalUnit unit)
    {
      if (interval > 0)
      {
        if (unit == RefreshIntervalUnit.Hour)
          return interval * 60 * 60;
        else if (unit == RefreshIntervalUnit.Minute)
          return interval * 60;
      }
      return interval;
    }

    public void Create(string tableName, int refreshInterval, RefreshIntervalUnit intervalUnit, bool fullRefresh) { }
    [Obsolete("The \'filter\' parameter is no longer supported and will be ignored.")]
    public void Create(string tableName, string filter, int refreshInterval, RefreshIntervalUnit intervalUnit, bool fullRefresh) { }
    public void Create(SalesforceCacheItem cacheItem) { }
    public void CreateForAll(int refreshInterval, RefreshIntervalUnit intervalUnit, bool fullRefresh) { }

    [Obsolete("The \'filter\' parameter is no longer supported and will be ignored.")]
    public void Alter(string tableName, string filter) { }
    public void Alter(string tableName, int refreshInterval, RefreshIntervalUnit intervalUnit) { }
    public void Alter(string tableName, bool fullRefresh) { }
    [Obsolete("The \'filter\' parameter is no longer supported and will be ignored.")]
    public void Alter(string tableName, string filter, int refreshInterval, RefreshIntervalUnit intervalUnit, bool fullRefresh) { }
    public void Alter(SalesforceCacheItem cacheItem) { }
    public void Drop(string tableName) { }
    /// <summary>
    /// Forwards the item's table name, so a null item throws NullReferenceException before any
    /// name-based work.
    /// </summary>
    public void Drop(SalesforceCacheItem cacheItem) { Drop(cacheItem.TableName); }
    public void Enable(string tableName) { }
    public void Enable(SalesforceCacheItem cacheItem) { }
    public void Disable(string tableName) { }
    public void Disable(SalesforceCacheItem cacheItem) { }
    public void Refresh(string tableName) { }
    public void Refresh(string tableName, bool fullRefresh) { }
    public void Refresh(SalesforceCacheItem cacheItem) { }
    public void RefreshMetadata() { }
    public bool Exists(string tableName) { return false; }
    public bool ExistsAndEnabled(string tableName) { return false; }
    public List<string> GetCachedTables() { return new List<string>(); }
    public SalesforceCacheItem GetCacheItem(string tableName) { return default(SalesforceCacheItem); }


    /// <summary>
    /// These overrides only hide the members from editor IntelliSense; behaviour stays the base
    /// object's, so equality is reference equality.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public override bool Equals(object obj)
    {
      return base.Equals(obj);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public override int GetHashCode()
    {
      return base.GetHashCode();
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public override string ToString()
    {
      return base.ToString();
    }

    /// <summary>
    /// new hides object.GetType only for calls through this static type; it returns the same
    /// runtime type.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public new Type GetType()
    {
      return base.GetType();
    }
  }
}
