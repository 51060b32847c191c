/*
 * Process-wide cache of metadata stores, keyed by connection string, with one store for each
 * distinct lifetime under a key. GetStore holds a lock on the dictionary. It first clears every
 * store, under every key, whose lifetime has passed since it was last updated. It then returns the
 * existing store with the same lifetime, or adds a new one. Expired stores are cleared, not
 * removed, so list entries are reused.
 */
using System;
using System.Collections.Generic;
using Devart.Connectivity;

namespace Devart.AdoNetWrapper
{
  class MetaStoreList
  {
    static Dictionary<string, List<MetadataStore>> storeList = new Dictionary<string, List<MetadataStore>>();
    public static IMetadataStore GetStore(string connectionString, TimeSpan lifeTime)
    {
      lock (storeList)
      {
        List<MetadataStore> list;
        MetadataStore store;

        foreach (KeyValuePair<string, List<MetadataStore>> pair in storeList)
        {
          list = pair.Value;
          for (int i = 0; i < list.Count; i++)
          {
            store = list[i];
            // Example: with LifeTime of 10 minutes and LastUpdated 11 minutes ago, the store is
            // cleared. It stays in the list and can still be returned below.
            if ((DateTime.UtcNow - store.LastUpdated) > store.LifeTime)
              store.Clear();
          }
        }

        if (!storeList.TryGetValue(connectionString, out list))
        {
          list = new List<MetadataStore>();
          storeList.Add(connectionString, list);
        }

        for (int i = 0; i < list.Count; i++)
        {
          store = list[i];
          if (store.LifeTime == lifeTime)
            return store;
        }

        store = new MetadataStore(lifeTime);
        list.Add(store);
        return store;
      }
    }

    /// <summary>
    /// An instance method, but it works on the static dictionary. A connection string that is not
    /// in the dictionary does nothing. Otherwise every store under that key with an equal lifetime
    /// is cleared.
    /// </summary>
    public void ClearStore(string connectionString, TimeSpan lifeTime)
    {
      lock (storeList)
      {
        List<MetadataStore> list;
        if (!storeList.TryGetValue(connectionString, out list))
          return;

        foreach (MetadataStore store in list)
          if (store.LifeTime == lifeTime)
            store.Clear();
      }
    }
  }
}
