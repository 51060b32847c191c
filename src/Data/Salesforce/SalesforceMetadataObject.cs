/*
 * Salesforce object metadata that stores an API name and produces SalesforceMetadataField
 * instances. It exposes typed AddField and GetField wrappers over the base class. CopyField clones
 * a field's settings under a new name, and Write and Read append the API name after the base data.
 */
using System;
using System.IO;

using Devart.Connectivity;

namespace Devart.Data.Salesforce
{
  internal sealed class SalesforceMetadataObject : MetadataObject
  {
    internal SalesforceMetadataObject(ServiceMetadataBase metadata)
      : base(metadata)
    {
      // New objects start with the Replicateable bit cleared.
      this.NotReplicateable = false;
    }

    public string ApiName { get; set; }

    public bool NotReplicateable
    {
      // The getter reports whether ObjectFlags.Replicateable is set. The setter sets or clears
      // that same bit and leaves the other flags unchanged.
      get { return (this.Flags & ObjectFlags.Replicateable) == ObjectFlags.Replicateable; }
      set
      {
        if (value)
          this.Flags |= ObjectFlags.Replicateable;
        else
          this.Flags &= ~ObjectFlags.Replicateable;
      }
    }

    protected override MetadataField CreateFieldInternal()
    {
      return new SalesforceMetadataField();
    }

    internal new SalesforceMetadataField AddField(string name)
    {
      return (SalesforceMetadataField)base.AddField(name);
    }

    internal new SalesforceMetadataField GetField(string name)
    {
      // Casts the base result, so a stored field of another type makes this throw
      // InvalidCastException.
      return (SalesforceMetadataField)base.GetField(name);
    }

    internal SalesforceMetadataField CopyField(SalesforceMetadataField mdField, string newName)
    {
      // Adds a new field under newName and copies the listed properties from mdField. Properties
      // not listed keep their defaults.
      SalesforceMetadataField field = (SalesforceMetadataField)base.AddField(newName);
      field.ApiName = mdField.ApiName;
      field.Label = mdField.Label;
      field.IsJunctionIdList = mdField.IsJunctionIdList;
      field.DefaultValue = mdField.DefaultValue;
      field.NativeType = mdField.NativeType;
      field.DbType = mdField.DbType;
      field.HasDefault = mdField.HasDefault;
      field.Computed = mdField.Computed;
      field.Custom = mdField.Custom;
      field.Nullable = mdField.Nullable;
      field.Unique = mdField.Unique;
      field.Primary = mdField.Primary;
      field.ExternalId = mdField.ExternalId;
      field.Length = mdField.Length;
      field.Precision = mdField.Precision;
      field.Scale = mdField.Scale;
      field.ProviderFlags = mdField.ProviderFlags;
      field.Createable = mdField.Createable;
      field.Updateable = mdField.Updateable;
      field.Sortable = mdField.Sortable;
      field.Filterable = mdField.Filterable;
      field.Groupable = mdField.Groupable;
      field.Required = mdField.Required;
      return field;
    }

    public override void Write(BinaryWriter writer)
    {
      base.Write(writer);
      // A null ApiName is stored as empty and reads back as an empty string.
      writer.Write(this.ApiName == null ? string.Empty : this.ApiName);
    }

    public override void Read(BinaryReader reader)
    {
      base.Read(reader);
      this.ApiName = reader.ReadString();
    }
  }
}
