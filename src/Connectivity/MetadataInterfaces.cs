using System;
using System.Collections.Generic;
using System.Data;
using System.IO;

namespace Devart.Connectivity
{
  /// <summary>
  /// The objects (tables) of a service and their fields.
  /// </summary>
  public interface IServiceMetadata
  {
    IMetadataObject GetObject(string name);

    bool ObjectExists(string name);
  }

  public interface IMetadataObject
  {
    string Name { get; }

    bool Custom { get; }

    bool Queryable { get; }

    bool Createable { get; }

    bool Updateable { get; }

    bool Deletable { get; }

    ObjectFlags Flags { get; }

    IServiceMetadata Metadata { get; }

    IEnumerable<IMetadataObjectField> Fields { get; }

    IEnumerable<IMetadataRelation> ParentRelations { get; }

    IEnumerable<IMetadataRelation> ChildRelations { get; }

    IMetadataObjectField GetField(string name);

    bool FieldExists(string name);
  }

  /// <summary>
  /// What a value is formatted for: a field or a procedure parameter.
  /// </summary>
  public interface IMetadataArgument
  {
    string Name { get; }

    DbType DbType { get; }

    int NativeType { get; }
  }

  public interface IMetadataObjectField : IMetadataArgument
  {
    FieldFlags Flags { get; }

    bool Required { get; }

    bool Custom { get; }

    bool ExternalId { get; }

    bool Computed { get; }

    bool Nullable { get; }

    bool Primary { get; }

    bool Unique { get; }

    bool HasDefault { get; }

    bool Sortable { get; }

    bool Filterable { get; }

    bool Groupable { get; }

    bool Createable { get; }

    bool Updateable { get; }

    bool RequiredDMLKey { get; }

    bool DMLKey { get; }

    bool RequiredSelectKey { get; }

    bool Unsigned { get; }

    bool Enum { get; }

    bool MultiEnum { get; }

    bool Hidden { get; }

    bool Array { get; }

    bool Virtual { get; }

    bool ExtendedRequest { get; }

    int Length { get; }

    int Precision { get; }

    int Scale { get; }

    string ObjectName { get; }

    string DefaultValue { get; }

    int ProviderFlags { get; }

    IMetadataObject Parent { get; }

    string ParentName { get; }

    IMetadataEnumValue[] EnumValues { get; }

    string UniqueKeyName { get; }
  }

  public interface IMetadataEnumValue
  {
    string Name { get; }

    string Value { get; }

    bool IsDefault { get; }

    void Read(BinaryReader reader);

    void Write(BinaryWriter writer);
  }

  /// <summary>
  /// A lookup from Field of one object to RelatedField of RelatedObject (parent relation), or the
  /// reverse (child relation). A polymorphic lookup lists its possible targets in ReferenceTo.
  /// </summary>
  public interface IMetadataRelation
  {
    string Name { get; }

    bool Polymorphic { get; }

    bool CascadeDelete { get; }

    IMetadataObjectField Field { get; }

    string RelatedObject { get; }

    string RelatedField { get; }

    string[] ReferenceTo { get; }
  }

  public interface IMetadataProcedureParameter : IMetadataArgument
  {
    string DefaultValue { get; }

    bool Optional { get; }
  }

  [Flags]
  public enum ObjectFlags
  {
    None = 0,
    Custom = 1 << 0,
    Queryable = 1 << 1,
    Createable = 1 << 2,
    Updateable = 1 << 3,
    Deletable = 1 << 4,
    Replicateable = 1 << 5,
  }

  /// <summary>
  /// Flags of a field. The first group is MetadataField.Flags. The second group are the describe
  /// flags that a provider keeps in MetadataField.ProviderFlags, together with Createable, Custom,
  /// ExternalId, Filterable, Groupable, Sortable, Unique and Updateable of the first group; to fit
  /// 32 bits, the rest of them share the bits of first-group flags that a describe never sets.
  /// </summary>
  [Flags]
  public enum FieldFlags
  {
    None = 0,
    Required = 1 << 0,
    Custom = 1 << 1,
    ExternalId = 1 << 2,
    Computed = 1 << 3,
    Nullable = 1 << 4,
    Primary = 1 << 5,
    Unique = 1 << 6,
    Defaulted = 1 << 7,
    Sortable = 1 << 8,
    Filterable = 1 << 9,
    Groupable = 1 << 10,
    Createable = 1 << 11,
    Updateable = 1 << 12,
    RequiredDMLKey = 1 << 13,
    DMLKey = 1 << 14,
    RequiredSelectKey = 1 << 15,
    Unsigned = 1 << 16,
    Enum = 1 << 17,
    MultiEnum = 1 << 18,
    Hidden = 1 << 19,
    Array = 1 << 20,
    Virtual = 1 << 21,
    ExtendedRequest = 1 << 22,

    AutoNumber = 1 << 23,
    Calculated = 1 << 24,
    CascadeDelete = 1 << 25,
    CaseSensitive = 1 << 26,
    DefaultedOnCreate = 1 << 27,
    DependentPicklist = 1 << 28,
    DeprecatedAndHidden = 1 << 29,
    DisplayLocationInDecimal = 1 << 30,
    HtmlFormatted = unchecked((int)0x80000000),
    IdLookup = Required,
    NameField = Computed,
    NamePointing = Nullable,
    Nillable = Primary,
    Permissionable = Defaulted,
    RestrictedDelete = RequiredDMLKey,
    RestrictedPicklist = DMLKey,
    WriteRequiresMasterRead = RequiredSelectKey,
  }
}
