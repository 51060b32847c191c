using System.Data;
using Devart.Common;
using Devart.Connectivity;

namespace Devart.Data.Salesforce
{
  /// <summary>
  /// The operation that SalesforceLoader performs.
  /// </summary>
  internal enum SalesforceLoaderMode
  {
    Insert,
    Update,
    Delete,
    Upsert,
    HardDelete
  }

  /// <summary>
  /// The API that SalesforceLoader sends its batches through.
  /// </summary>
  internal enum SalesforceLoaderBatchApi
  {
    Soap,
    BulkV1,
    BulkV2
  }

  /// <summary>
  /// The outcome of one row of SalesforceLoader: the id of the record, or the error.
  /// </summary>
  internal sealed class SalesforceLoaderResult
  {
    public string Id { get; set; }

    public bool Success { get; set; }

    public string ErrorText { get; set; }
  }

  /// <summary>
  /// A column of SalesforceLoader: a field of the table, or a reference field whose parent is
  /// found through a lookup column of the referenced table.
  /// </summary>
  internal class SalesforceLoaderColumn : DbLoaderColumn
  {
    private SalesforceType salesforceDbType;

    public SalesforceLoaderColumn(string name, SalesforceType dbType)
      : this(name, dbType, false)
    {
    }

    public SalesforceLoaderColumn(string name, SalesforceType dbType, bool externalId)
    {
      Name = name;
      SalesforceDbType = dbType;
      ExternalId = externalId;
    }

    public SalesforceLoaderColumn(string column, string referencedTable, string referencedColumn)
      : this(column, SalesforceType.String)
    {
      ReferencedTable = referencedTable;
      ReferencedColumn = referencedColumn;
    }

    public SalesforceType SalesforceDbType
    {
      get { return salesforceDbType; }
      set
      {
        salesforceDbType = value;
        base.DbType = SalesforceUtils.SalesforceTypeToDbType(value);
      }
    }

    public override DbType DbType
    {
      get { return base.DbType; }
      set
      {
        base.DbType = value;
        salesforceDbType = SalesforceUtils.DbTypeToSalesforceType(value);
      }
    }

    public bool ExternalId { get; set; }

    public string ReferencedTable { get; set; }

    public string ReferencedColumn { get; set; }

    public bool IsReference
    {
      get { return !string.IsNullOrEmpty(ReferencedTable); }
    }
  }

  /// <summary>
  /// The field types of the describe (partner fieldType, in its order): the NativeType of a
  /// Salesforce metadata field.
  /// </summary>
  internal enum SFType
  {
    String,
    Picklist,
    MultiPicklist,
    Combobox,
    Reference,
    Base64,
    Boolean,
    Currency,
    TextArea,
    Int,
    Double,
    Percent,
    Phone,
    Id,
    Date,
    DateTime,
    Time,
    Url,
    Email,
    EncryptedString,
    DataCategoryGroupReference,
    Location,
    Address,
    AnyType,
    ComplexValue,
    Long,
    Json
  }

  /// <summary>
  /// The describe flags that the loader reads from a field's ProviderFlags, in the bits that
  /// SalesforceMetadata writes there (FieldFlags).
  /// </summary>
  [System.Flags]
  internal enum SalesforceFlags
  {
    /// <summary>idLookup: the field identifies a record, so a reference can be resolved by it.</summary>
    Api_Lookup = FieldFlags.IdLookup,
    /// <summary>idLookup: the field can be the match key of an upsert.</summary>
    Api_IdLookup = FieldFlags.IdLookup,
    /// <summary>namePointing: the reference can point to several objects.</summary>
    Api_PolyLookup = FieldFlags.NamePointing
  }
}
