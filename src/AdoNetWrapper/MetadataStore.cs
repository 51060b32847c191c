/*
 * Caches strings in memory under two expiry clocks: a store-wide one, reset by each write or
 * clear, and a per-item one, fixed when the item is written; every access locks the dictionary.
 */
using System;
using System.Collections.Generic;
using Devart.Connectivity;

namespace Devart.AdoNetWrapper
{
  internal class MetadataStore : IMetadataStore
  {
    private TimeSpan lifeTime;
    private DateTime lastUpdated;

    Dictionary<string, MetadataStoreItem> store = new Dictionary<string, MetadataStoreItem>();

    public MetadataStore(TimeSpan lifeTime)
    {
      this.lifeTime = lifeTime;
      this.lastUpdated = DateTime.UtcNow;
    }

    public string GetString(string key)
    {
      lock (store)
      {
        // A read after a whole lifetime with no writes empties the store. Example: lifetime 10
        // min, A put at 0, B put at 8; reading A at 11 passes here (3 min) but fails the item
        // check below (11 min).
        if (DateTime.UtcNow - this.lastUpdated > this.lifeTime)
        {
          this.store.Clear();
          return null;
        }

        MetadataStoreItem item;
        if (this.store.TryGetValue(key, out item))
        {
          if (DateTime.UtcNow - item.Created > this.lifeTime)
          {
            this.store.Remove(key);
            return null;
          }
          return item.Value;
        }
        return null;
      }
    }

    public void PutString(string key, string value)
    {
      lock (this.store)
      {
        // A null key clears the store instead of storing; the lock is reentrant, so Clear can take
        // it again.
        if (key == null)
          this.Clear();
        else
        {
        this.lastUpdated = DateTime.UtcNow;
        this.store[key] = new MetadataStoreItem(value, this.lastUpdated);
        }
      }
    }

    public void Clear()
    {
      lock (this.store)
      {
        this.lastUpdated = DateTime.UtcNow;
        this.store.Clear();
      }
    }

    public TimeSpan LifeTime
    {
      get { return this.lifeTime; }
    }

    public DateTime LastUpdated
    {
      get { return this.lastUpdated; }
    }
  }
}
