/*
 * Describes the enum values and fields of service metadata objects and serializes them with
 * BinaryReader and BinaryWriter in a fixed field order. A field keeps its boolean traits as bits
 * in one Flags value, and each property reads or sets its own bit. When no key name is set, a
 * field derives a primary or unique key name from its parent's name. Write and Read must stay in
 * step: nulls are written as empty strings and zero counts, and Read turns empty strings back into
 * unset values only for the default value and the object name.
 */
using System;
using System.Data;
using System.Data.Common;

using System.IO;

using Devart.MetadataProvider.Common;
using Devart.SchemaProvider.Common;

namespace Devart.Connectivity
{
  /// <summary>
  /// A named enum value with a default marker, serialized as two strings and a bool.
  /// </summary>
  [System.Diagnostics.DebuggerDisplay("{Name} = {Value}")]
  internal class MetadataEnumValue : IMetadataEnumValue
  {
    #region Properties

    public string Name
    {
      get;
      set;
    }

    public string Value
    {
      get;
      set;
    }

    public bool IsDefault
    {
      get;
      set;
    }

    #endregion

    #region Methods

    /// <summary>
    /// Equality and the hash both take all three fields.
    /// </summary>
    public override bool Equals(object obj)
    {
      // Any subclass of MetadataEnumValue also passes this check, so equality rests on the three
      // fields alone.
      if (!(obj is MetadataEnumValue))
        return false;
      var other = (MetadataEnumValue)obj;
      return string.Equals(this.Name, other.Name) &&
        string.Equals(this.Value, other.Value) &&
        object.Equals(this.IsDefault, other.IsDefault);
    }

    public override int GetHashCode()
    {
      // Hashes the same three fields that Equals compares, so equal values give equal hashes.
      return HashCode.Combine(this.Name, this.Value, this.IsDefault);
    }

    /// <summary>
    /// Reads in the same order that Write uses; a value written from null comes back as an empty
    /// string, not null.
    /// </summary>
    public virtual void Read(BinaryReader reader)
    {
      this.Name = reader.ReadString();
      this.Value = reader.ReadString();
      this.IsDefault = reader.ReadBoolean();
    }

    public virtual void Write(BinaryWriter writer)
    {
      // Nulls are written as empty strings because BinaryWriter rejects a null string.
      writer.Write(this.Name ?? string.Empty);
      writer.Write(this.Value ?? string.Empty);
      writer.Write(this.IsDefault);
    }

    #endregion
  }

  /// <summary>
  /// A column of a metadata object; its boolean traits are bits in Flags rather than separate
  /// fields.
  /// </summary>
  [System.Diagnostics.DebuggerDisplay("{Name} ({DbType})")]
  internal class MetadataField : IMetadataObjectField
  {
    #region  Constructors

    public MetadataField()
    {
      // Starts with the shared empty array, so EnumValues is not null, and turns on the sorting,
      // filtering, grouping, create and update bits.
      this.EnumValues = MetadataField.EmptyEnumValues;
      this.Sortable = true;
      this.Filterable = true;
      this.Createable = true;
      this.Updateable = true;
      this.Groupable = true;
      this.Hidden = false;
      this.Array = false;
      this.ExtendedRequest = false;
    }

    #endregion

    #region Properties

    public string Name
    {
      get; set;
    }

    /// <summary>
    /// Backs every boolean property below; assigning Flags directly changes all of them at once.
    /// </summary>
    public FieldFlags Flags
    {
      get; set;
    }

    public bool Required
    {
      get { return this.GetFlag(FieldFlags.Required); }
      set { this.SetFlag(FieldFlags.Required, value); }
    }

    public bool Custom
    {
      get { return this.GetFlag(FieldFlags.Custom); }
      set { this.SetFlag(FieldFlags.Custom, value); }
    }

    public bool ExternalId
    {
      get { return this.GetFlag(FieldFlags.ExternalId); }
      set { this.SetFlag(FieldFlags.ExternalId, value); }
    }

    public bool Computed
    {
      get { return this.GetFlag(FieldFlags.Computed); }
      set { this.SetFlag(FieldFlags.Computed, value); }
    }

    public bool Nullable
    {
      get { return this.GetFlag(FieldFlags.Nullable); }
      set { this.SetFlag(FieldFlags.Nullable, value); }
    }

    public bool Primary
    {
      get { return this.GetFlag(FieldFlags.Primary); }
      set { this.SetFlag(FieldFlags.Primary, value); }
    }

    public bool Unique
    {
      get { return this.GetFlag(FieldFlags.Unique); }
      set { this.SetFlag(FieldFlags.Unique, value); }
    }

    public bool HasDefault
    {
      get { return this.GetFlag(FieldFlags.Defaulted); }
      set { this.SetFlag(FieldFlags.Defaulted, value); }
    }

    public bool Sortable
    {
      get { return this.GetFlag(FieldFlags.Sortable); }
      set { this.SetFlag(FieldFlags.Sortable, value); }
    }

    public bool Filterable
    {
      get { return this.GetFlag(FieldFlags.Filterable); }
      set { this.SetFlag(FieldFlags.Filterable, value); }
    }

    public bool Groupable
    {
      get { return this.GetFlag(FieldFlags.Groupable); }
      set { this.SetFlag(FieldFlags.Groupable, value); }
    }

    public bool Createable
    {
      get { return this.GetFlag(FieldFlags.Createable); }
      set { this.SetFlag(FieldFlags.Createable, value); }
    }

    public bool Updateable
    {
      get { return this.GetFlag(FieldFlags.Updateable); }
      set { this.SetFlag(FieldFlags.Updateable, value); }
    }

    public bool RequiredDMLKey
    {
      get { return this.GetFlag(FieldFlags.RequiredDMLKey); }
      set { this.SetFlag(FieldFlags.RequiredDMLKey, value); }
    }

    public bool DMLKey
    {
      get { return this.GetFlag(FieldFlags.DMLKey); }
      set { this.SetFlag(FieldFlags.DMLKey, value); }
    }

    public bool RequiredSelectKey
    {
      get { return this.GetFlag(FieldFlags.RequiredSelectKey); }
      set { this.SetFlag(FieldFlags.RequiredSelectKey, value); }
    }

    public bool Unsigned
    {
      get { return this.GetFlag(FieldFlags.Unsigned); }
      set { this.SetFlag(FieldFlags.Unsigned, value); }
    }

    public bool Enum
    {
      get { return this.GetFlag(FieldFlags.Enum); }
      set { this.SetFlag(FieldFlags.Enum, value); }
    }

    public bool MultiEnum
    {
      get { return this.GetFlag(FieldFlags.MultiEnum); }
      set { this.SetFlag(FieldFlags.MultiEnum, value); }
    }

    public bool Hidden
    {
      get { return this.GetFlag(FieldFlags.Hidden); }
      set { this.SetFlag(FieldFlags.Hidden, value); }
    }

    public bool Array
    {
      get { return this.GetFlag(FieldFlags.Array); }
      set { this.SetFlag(FieldFlags.Array, value); }
    }

    public bool Virtual
    {
      get { return this.GetFlag(FieldFlags.Virtual); }
      set { this.SetFlag(FieldFlags.Virtual, value); }
    }

    public bool ExtendedRequest
    {
      get { return this.GetFlag(FieldFlags.ExtendedRequest); }
      set { this.SetFlag(FieldFlags.ExtendedRequest, value); }
    }

    public int Length
    {
      get; set;
    }

    public int Precision
    {
      get; set;
    }

    public int Scale
    {
      get; set;
    }

    public DbType DbType
    {
      get; set;
    }

    public int NativeType
    {
      get; set;
    }

    public string ObjectName
    {
      get; set;
    }

    public string DefaultValue
    {
      get; set;
    }

    public int ProviderFlags
    {
      get; set;
    }

    public IMetadataObject Parent
    {
      get; set;
    }

    public IMetadataEnumValue[] EnumValues
    {
      get; set;
    }

    string _uniqueKeyName;
    public string UniqueKeyName
    {
      get
      {
        // A name is derived only while none has been set; the derived value is rebuilt on each
        // read and not stored.
        if (string.IsNullOrEmpty(_uniqueKeyName))
        {
          // Spaces, dots, colons and semicolons become underscores and quote characters are
          // dropped. Example: a parent named "dbo.My Table" gives "dbo_My_Table".
          string tableName = Parent.Name
            .Replace(" ", "_")
            .Replace(".", "_")
            .Replace(":", "_")
            .Replace(";", "_")
            .Replace("'", "")
            .Replace("\"", "")
            .Replace("`", "");

          // Primary is checked before Unique. Example: a unique field "Ext.Id" on a parent
          // "Acc'ount" gives "UK_Account_Ext_Id", and if the field is also primary it gives
          // "PK_Account".
          if (this.Primary)
            return "PK_" + tableName;

          if (this.Unique)
            return "UK_" + tableName + "_" + Name
              .Replace(" ", "_")
              .Replace(".", "_")
              .Replace(":", "_")
              .Replace(";", "_")
              .Replace("'", "")
              .Replace("\"", "")
              .Replace("`", "");
        }

        // A field that is neither primary nor unique returns the stored value, which may be null
        // or empty.
        return _uniqueKeyName;
      }
      set
      {
        _uniqueKeyName = value;
      }
    }

    public string ParentName
    {
      // A field with no parent gives null here instead of throwing.
      get => Parent?.Name;
    }

    #endregion

    #region Methods

    #region Flags

    private bool GetFlag(FieldFlags flag)
    {
      // True only when every bit of the given flag is set, which matters if a FieldFlags member
      // spans more than one bit.
      return (Flags & flag) == flag;
    }

    private void SetFlag(FieldFlags flag, bool value)
    {
      // Example: with Flags = Sortable | Filterable, SetFlag(Filterable, false) leaves just
      // Sortable; other bits are untouched.
      if (value)
        Flags |= flag;
      else
        Flags &= ~flag;
    }

    #endregion
    #region IO

    /// <summary>
    /// One zero-length array shared by every field that has no enum values.
    /// </summary>
    private static readonly IMetadataEnumValue[] EmptyEnumValues = new IMetadataEnumValue[0];

    /// <summary>
    /// Must read exactly what Write writes: name, flags, length, precision, scale, DbType, native
    /// type, default, provider flags, object name, then a count followed by that many enum values.
    /// </summary>
    public virtual void Read(BinaryReader reader)
    {
      this.Name = reader.ReadString();
      this.Flags = (FieldFlags)reader.ReadInt32();
      this.Length = reader.ReadInt32();
      this.Precision = reader.ReadInt32();
      this.Scale = reader.ReadInt32();
      this.DbType = (DbType)reader.ReadInt32();
      this.NativeType = reader.ReadInt32();
      string value = reader.ReadString();
      // An empty string leaves DefaultValue as it was, so a null default and an empty one both
      // read back unset.
      if (value != string.Empty)
        this.DefaultValue = value;
      this.ProviderFlags = reader.ReadInt32();
      value = reader.ReadString();
      if (value != string.Empty)
        this.ObjectName = value;
      int count = reader.ReadInt32();
      // A count of zero keeps the current array, which on a new field is the shared empty one.
      if (count > 0)
      {
        this.EnumValues = new IMetadataEnumValue[count];
        for (int i = 0; i < count; i++)
        {
          // Each entry is read as a MetadataEnumValue, whatever type was written.
          var enumValue = new MetadataEnumValue();
          enumValue.Read(reader);
          this.EnumValues[i] = enumValue;
        }
      }
    }

    public virtual void Write(BinaryWriter writer)
    {
      // Name is written without a null guard, so it must be set before Write.
      writer.Write(this.Name);
      writer.Write((int)this.Flags);
      writer.Write(this.Length);
      writer.Write(this.Precision);
      writer.Write(this.Scale);
      writer.Write((int)this.DbType);
      writer.Write(this.NativeType);
      writer.Write(this.DefaultValue ?? string.Empty);
      writer.Write(this.ProviderFlags);
      writer.Write(this.ObjectName ?? string.Empty);

      var fieldEnumValues = this.EnumValues;
      // The count is always written, with 0 for a null array, so Read stays aligned.
      writer.Write(fieldEnumValues != null ? fieldEnumValues.Length : 0);
      if (fieldEnumValues != null && fieldEnumValues.Length > 0)
      {
        // Each array element must be non-null, since its own Write is called.
        foreach (var enumValue in fieldEnumValues)
          enumValue.Write(writer);
      }
    }

    #endregion

    #endregion
  }
}
