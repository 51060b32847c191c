/*
 * Immutable pair of a string value and the time it was created; both are set only in the
 * constructor.
 */
using System;

namespace Devart.AdoNetWrapper
{
  class MetadataStoreItem
  {
    private string value;
    private DateTime created;

    public MetadataStoreItem(string value, DateTime created)
    {
      this.value = value;
      this.created = created;
    }

    public string Value
    {
      get { return value; }
    }

    public DateTime Created
    {
      get { return created; }
    }
  }
}
