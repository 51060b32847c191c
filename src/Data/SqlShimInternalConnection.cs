using System;
using System.Collections.Generic;
using System.Data;
using Devart.Common;
using Devart.Connectivity;

namespace Devart.Data
{
  /// <summary>
  /// The session behind an open SqlShim connection: it holds the service, logs in when it opens
  /// and logs out when it closes; the schema collections come from the service's metadata.
  /// </summary>
  internal class SqlShimInternalConnection : DbInternalConnection
  {
    private readonly IService service;

    public SqlShimInternalConnection(SqlShimConnectionOptions options, IService service)
      : base(options)
    {
      this.service = service;
    }

    public IService Service
    {
      get { return service; }
    }

    public override void Open()
    {
      service.Login();
    }

    public override void Close()
    {
      service.Logout();
    }

    /// <summary>
    /// The service rebuilds its metadata over a metadata store.
    /// </summary>
    public bool IsMetadataStoreSupported
    {
      // Only a SalesforceService qualifies. SetMetadataStore and RefreshMetadata cast to it and
      // throw InvalidCastException for any other service, so check this first.
      get { return service is Devart.Data.Salesforce.SalesforceService; }
    }

    public void SetMetadataStore(IMetadataStore metadataStore)
    {
      ((Devart.Data.Salesforce.SalesforceService)service).SetMetadataStore(metadataStore);
    }

    public void RefreshMetadata()
    {
      ((Devart.Data.Salesforce.SalesforceService)service).RefreshMetadata();
    }

    public override DataTable GetSchema(string collectionName, string[] restrictionValues)
    {
      // Restriction 0 filters by table and restriction 1 by column; a missing or empty one means
      // no filter. A null array throws here.
      string tableName = restrictionValues.Length > 0 ? restrictionValues[0] : null;
      string columnName = restrictionValues.Length > 1 ? restrictionValues[1] : null;
      IServiceMetadata metadata = service.Metadata;
      List<IMetadataObject> objects = new List<IMetadataObject>();
      if (!string.IsNullOrEmpty(tableName))
      {
        // An unknown table name gives an empty table, not an error.
        if (metadata.ObjectExists(tableName))
          objects.Add(metadata.GetObject(tableName));
      }
      else
      {
        // Listing every object needs ServiceMetadataBase; any other IServiceMetadata throws
        // InvalidCastException here.
        objects.AddRange(((ServiceMetadataBase)metadata).Objects);
      }

      DataTable table = new DataTable(collectionName);
      // Any collection name other than "Tables" gets the column layout.
      if (collectionName == "Tables")
      {
        table.Columns.Add("TABLE_NAME", typeof(string));
        table.Columns.Add("CUSTOM", typeof(bool));
        foreach (IMetadataObject obj in objects)
          table.Rows.Add(obj.Name, obj.Custom);
        return table;
      }

      table.Columns.Add("TABLE_NAME", typeof(string));
      table.Columns.Add("COLUMN_NAME", typeof(string));
      table.Columns.Add("ORDINAL_POSITION", typeof(int));
      table.Columns.Add("DATA_TYPE", typeof(string));
      table.Columns.Add("LENGTH", typeof(int));
      table.Columns.Add("PRECISION", typeof(int));
      table.Columns.Add("SCALE", typeof(int));
      table.Columns.Add("NULLABLE", typeof(bool));
      foreach (IMetadataObject obj in objects)
      {
        int position = 0;
        foreach (IMetadataObjectField field in obj.Fields)
        {
          // Positions are 1-based and count every field, filtered ones too, so the third field
          // reports 3 even when it is the only row.
          position++;
          if (!string.IsNullOrEmpty(columnName) && !Utils.Compare(field.Name, columnName, true))
            continue;
          table.Rows.Add(obj.Name, field.Name, position, field.DbType.ToString(), field.Length, field.Precision, field.Scale, field.Nullable);
        }
      }
      return table;
    }
  }
}
