/*
 * Builds table-and-column metadata for a Salesforce organization from the service's describe calls
 * and from report-metadata JSON. LoadObjects registers one object per sObject from the global
 * describe; LoadObject later fills one object by describing it, adding its fields in ProcessFields
 * and then its child relations in ProcessChildRelations. When the service does not preserve names,
 * a custom name loses its "__c" suffix if the shorter name is free, and the lookup helpers
 * translate referenced API names the same way. Describe results are then adjusted by object name
 * through the static lists and inline rules for nullability, keys, sorting and required flags.
 * Report metadata becomes read-only objects whose columns are all strings, and picklist fields can
 * be read back as picklist column descriptions.
 */
using Devart.Common;
using Devart.Connectivity;
using Devart.Data;
using Devart.Data.Internal.PartnerService;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Devart.Data.Salesforce
{
  internal sealed class SalesforceMetadata : ServiceMetadataBase, ISalesforceMetadata
  {
    /// <summary>
    /// Entries are upper case because they are matched against the upper-cased API field name, so
    /// the check ignores case.
    /// </summary>
    private static HashSet<string> SystemAuditFields = new HashSet<string>()
    {
      "CREATEDBYID",
      "CREATEDDATE",
      "LASTMODIFIEDBYID",
      "LASTMODIFIEDDATE",
      "SYSTEMMODSTAMP",
      "MASTERRECORDID"
    };
    // hardcoded tables where nulable has to be changed
    private static Dictionary<string, HashSet<string>> ExcludeNulableList = new Dictionary<string, HashSet<string>>(StringComparer.OrdinalIgnoreCase)
    {
      {"Account", new HashSet<string>(new string[] {"CUID__c"}, StringComparer.OrdinalIgnoreCase)},
      {"Calendar", new HashSet<string>(new string[] {"Name"}, StringComparer.OrdinalIgnoreCase)},
      {"Contact", new HashSet<string>(new string[] {"ContactExtID__c"}, StringComparer.OrdinalIgnoreCase)},
      {"DuplicateRule", new HashSet<string>(new string[] {"Language"}, StringComparer.OrdinalIgnoreCase)},
      {"EntityDefinition", new HashSet<string>(new string[] {"LastModifiedDate", "LastModifiedById"}, StringComparer.OrdinalIgnoreCase)},
      {"FlowDefinitionView", new HashSet<string>(new string[] {"LastModifiedDate"}, StringComparer.OrdinalIgnoreCase)},
      {"Folder", new HashSet<string>(new string[] {"Name"}, StringComparer.OrdinalIgnoreCase)},
      {"ForecastingCategoryMapping", new HashSet<string>(new string[] {"SourceCategory"}, StringComparer.OrdinalIgnoreCase)},
      {"ForecastingDisplayedFamily", new HashSet<string>(new string[] {"ProductFamily"}, StringComparer.OrdinalIgnoreCase)},
      {"Group", new HashSet<string>(new string[] {"Name"}, StringComparer.OrdinalIgnoreCase)},
      {"ListView", new HashSet<string>(new string[] {"DeveloperName", "CreatedById", "LastModifiedById"}, StringComparer.OrdinalIgnoreCase)},
    };

    // EntityDefinition.DurableId is not the primary key for these tables so cannot use it for relation
    internal static HashSet<string> TableWithEmptyId = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
          "ApexPageInfo",
          "AppDefinition",
          "AuraDefinitionBundleInfo",
          "AuraDefinitionInfo",
          "EntityDefinition",
          "FormulaFunction",
          "FormulaFunctionAllowedType",
          "FormulaFunctionCategory",
          "Publisher",
          "TabDefinition",
          "FlowDefinitionView"
        };
    
    /// <summary>
    /// When false, ProcessFields leaves the audit fields listed in SystemAuditFields out of every
    /// object.
    /// </summary>
    private bool systemObjects;
    /// <summary>
    /// Source of every describe call and of the PreserveNames switch that turns "__c" trimming on
    /// or off.
    /// </summary>
    private ISalesforceService service;

    internal SalesforceMetadata(ISalesforceService service, IMetadataStore store, bool systemObjects)
      : base(store)
    {
      this.systemObjects = systemObjects;
      this.service = service;
    }

    /// <summary>
    /// Fetches a report's metadata JSON from the service and converts it with ParseReportMetdata.
    /// </summary>
    public SalesforceReportMetadataObject GetReportObject(string reportId)
    {
      JObject obj = service.DescribeReportMetadata(reportId);

      return ParseReportMetdata(obj);
    }

    /// <summary>
    /// Throws InvalidOperationException when the response or either of its two top-level sections
    /// is missing, so a returned object always comes from both sections.
    /// </summary>
    public SalesforceReportMetadataObject ParseReportMetdata(JObject content)
    {
      if (content == null)
        throw new InvalidOperationException("Invalid metadata: response is empty.");

      // The explicit casts throw if either section is present but is not a JSON object.
      JObject reportMetadata = (JObject)content["reportMetadata"];
      JObject reportExtendedMetadata = (JObject)content["reportExtendedMetadata"];

      if (reportMetadata == null || reportExtendedMetadata == null)
        throw new InvalidOperationException("Invalid metadata.");

      string name = (string)reportMetadata["name"];
      string standardDateFilterColumn = null;

      // The date-filter column is read only when standardDateFilter is a JSON object; otherwise it
      // stays null.
      if (reportMetadata["standardDateFilter"] != null && reportMetadata["standardDateFilter"].Type == JTokenType.Object)
        standardDateFilterColumn = (string)reportMetadata["standardDateFilter"]["column"];

      // Report objects are queryable but never creatable, updatable or deletable, and every column
      // is added below as read-only.
      SalesforceReportMetadataObject mdObject = new SalesforceReportMetadataObject(this);
      mdObject.Name = name;
      mdObject.Custom = true;
      mdObject.Queryable = true;
      mdObject.Createable = false;
      mdObject.Updateable = false;
      mdObject.Deletable = false;
      mdObject.StandardDateFilterColumn = standardDateFilterColumn;

      // Column order follows detailColumns, while the label and filterable flag come from
      // detailColumnInfo, keyed by the column's API name.
      JArray detailColumns = (JArray)reportMetadata["detailColumns"];
      JObject detailColumnInfo = (JObject)reportExtendedMetadata["detailColumnInfo"];

      foreach (JValue columnObject in detailColumns)
      {
        string columnName = (string)columnObject.Value;
        bool filterable = false;

        string apiName = columnName;
        // A column with no info entry keeps its API name as its column name and stays
        // non-filterable.
        JObject infoObj = (JObject)detailColumnInfo[columnName];

        if (infoObj != null)
        {
          columnName = (string)infoObj["label"];
          filterable = (bool)infoObj["filterable"];
        }

        // Labels can repeat, so a numeric suffix is added until the name is free: three columns
        // labelled "Amount" become "Amount", "Amount1" and "Amount2".
        int i = 0;
        string baseName = columnName;
        while (mdObject.FieldExists(columnName))
          columnName = baseName + (++i).ToString();

        // The API name is kept on the field so the report's own column identifier survives the
        // renaming by label.
        SalesforceReportMetadataField field = (SalesforceReportMetadataField)mdObject.AddField(columnName);
        field.ApiName = apiName;
        field.NativeType = (int)fieldType.@string;
        field.DbType = DbType.String;
        // Report columns are typed as strings of length 4000 whatever the report itself holds.
        field.Length = 4000;
        field.Filterable = filterable;
        field.Createable = false;
        field.Updateable = false;
      }

      return mdObject;
    }

    /// <summary>
    /// Returns one entry per field of the object that carries enum values; fields with an empty
    /// EnumValues array are skipped.
    /// </summary>
    public PicklistColumn[] GetPicklistColumns(string objectName)
    {
      var mdObject = GetObject(objectName);
      List<PicklistColumn> list = new List<PicklistColumn>();

      foreach (IMetadataObjectField mdField in mdObject.Fields)
      {
        if (mdField.EnumValues.Length != 0)
        {
          // AcceptCustomValues is true only for types other than picklist and multipicklist; in
          // ProcessFields the only other type that gets enum values is combobox.
          list.Add(new PicklistColumn()
          {
            Name = mdField.Name,
            IsMultiPicklist = mdField.NativeType == (int)fieldType.multipicklist,
            AcceptCustomValues = mdField.NativeType != (int)fieldType.picklist && mdField.NativeType != (int)fieldType.multipicklist,
            Values = EnumValuesToPicklistEntries(mdField.EnumValues),
          });
        }
      }

      return list.ToArray();
    }
    
    /// <summary>
    /// Builds one entry per value, in the same order; an empty input yields an empty array.
    /// </summary>
    private PicklistEntry[] EnumValuesToPicklistEntries(IMetadataEnumValue[] values)
    {
      PicklistEntry[] entries = new PicklistEntry[values.Length];

      for (int i = 0; i < entries.Length; i++)
      {
        var enumValue = values[i];
        
        // ProcessFields fills both Name and Value from the picklist value, so Label and Value end
        // up equal for described fields.
        entries[i] = new PicklistEntry()
        {
          Label = enumValue.Name,
          Value = enumValue.Value,
          DefaultValue = enumValue.IsDefault,
          Active = true // hardcoded because we don't have "active" info like in REST describe
        };
      }

      return entries;
    }

    public override bool IsMetadataStoreSupported
    {
      get { return true; }
    }

    protected override int MetadataVersion
    {
      get { return base.MetadataVersion + 3; }
    }

    internal SalesforceMetadataObject AddObject(string name)
    {
      return (SalesforceMetadataObject)base.AddObject(name);
    }

    protected override MetadataObject CreateObjectInternal()
    {
      return new SalesforceMetadataObject(this);
    }

    /// <summary>
    /// Registers objects by name only; fields and relations are loaded later, per object, in
    /// LoadObject.
    /// </summary>
    protected override void LoadObjects()
    {
      DescribeGlobalResult describeGlobalResult = service.DescribeGlobal();

      // Seeded with every API name, so a trimmed name cannot collide with an object that already
      // carries that name, compared without case; null when names are preserved, and then never
      // read.
      var usedNames = !service.PreserveNames ? new HashSet<string>(describeGlobalResult.sobjects.Select(x => x.name), StringComparer.OrdinalIgnoreCase) : null;
      foreach (var sObj in describeGlobalResult.sobjects)
      {
        string name = sObj.name;
        // Example: "Invoice__c" is registered as "Invoice" unless an object named "Invoice" exists
        // or another trimmed name took it first, in which case it keeps its "__c" name.
        if (!service.PreserveNames && sObj.custom && name.EndsWith("__c"))
        {
          string baseName = name.Substring(0, name.Length - 3);
          if (usedNames.Add(baseName))
            name = baseName;
        }
        
        // The metadata name may be trimmed, but ApiName always keeps the original so describe
        // calls and queries still use the real name.
        SalesforceMetadataObject mdObject = AddObject(name);
        mdObject.ApiName = sObj.name;
        mdObject.Custom = sObj.custom;
        mdObject.Queryable = sObj.queryable;
        mdObject.Createable = sObj.createable;
        mdObject.Updateable = sObj.updateable;
        mdObject.Deletable = sObj.deletable;
        mdObject.NotReplicateable = !sObj.replicateable;

        if (sObj.name == "ContentDistributionView")
        {
          // hardcoded because these fields were not updateable/deletable until version 34.0
          mdObject.Updateable = false;
          mdObject.Deletable = false;
        }
      }
    }
    
    /// <summary>
    /// Report objects are built whole by ParseReportMetdata and have no sObject describe, so they
    /// are left untouched here.
    /// </summary>
    protected override void LoadObject(MetadataObject mdObject)
    {
      // skip ReportMetadataObject
      if (mdObject is SalesforceReportMetadataObject)
        return;

      SalesforceMetadataObject sfMdObject = (SalesforceMetadataObject)mdObject;
      // The describe uses the API name, since the metadata name may have lost its "__c" suffix.
      DescribeSObjectResult sObj = service.DescribeSOBject(sfMdObject.ApiName);

      ProcessFields(sfMdObject, sObj);
      // Fields are added first because child relations need the object's Id or DurableId field to
      // already exist.
      ProcessChildRelations(sfMdObject, sObj);
    }

    /// <summary>
    /// Adds one metadata field per described field, using the same "__c" trimming as LoadObjects,
    /// then applies per-object adjustments, picklist values and parent relations.
    /// </summary>
    private void ProcessFields(SalesforceMetadataObject mdObject, DescribeSObjectResult sObj)
    {
      // Object rules below match the metadata name, which for standard objects equals the API
      // name.
      bool isSite = "Site".Equals(mdObject.Name);

      // Same collision guard as in LoadObjects, scoped to this object's field names.
      var usedNames = !service.PreserveNames ? new HashSet<string>(sObj.fields.Select(x => x.name), StringComparer.OrdinalIgnoreCase) : null;
      foreach (var sField in sObj.fields)
      {
        string name = sField.name;
        if (!service.PreserveNames && sField.custom && name.EndsWith("__c"))
        {
          string baseName = name.Substring(0, name.Length - 3);
          if (usedNames.Add(baseName))
            name = baseName;
        }

        // Audit fields are dropped unless system objects were asked for. The check runs on the API
        // name, so a custom field trimmed to an audit field's name stays.
        if (!systemObjects && SystemAuditFields.Contains(sField.name.ToUpper()))
        {
          continue;
        }

        // For objects whose Id is not a usable key, id-typed fields are dropped and DurableId is
        // made primary further down.
        if (TableWithEmptyId.Contains(mdObject.Name) && sField.type == fieldType.id)
        {
          continue;
        }

        SalesforceMetadataField mdField = mdObject.AddField(name);
        mdField.ApiName = sField.name;
        mdField.Label = sField.label;
        mdField.DefaultValue = sField.defaultValueFormula;
        mdField.NativeType = (int)sField.type;
        mdField.DbType = FieldTypeToDbType(sField.type);
        mdField.HasDefault = sField.defaultedOnCreate;
        // Besides calculated fields, the last-modified audit fields and SystemModstamp count as
        // computed whatever the describe says.
        mdField.Computed = sField.calculated || (sField.name.ToUpper() == "LASTMODIFIEDBYID") || (sField.name.ToUpper() == "LASTMODIFIEDDATE") || (sField.name.ToUpper() == "SYSTEMMODSTAMP");
        mdField.Custom = sField.custom;
        // Nullability comes from the describe unless the object/field pair is listed in
        // ExcludeNulableList, which forces it to true.
        mdField.Nullable = CheckNullable(mdObject.Name, sField);
        mdField.Unique = sField.unique;
        mdField.Primary = sField.type == fieldType.id;
        mdField.ExternalId = sField.externalId;
        mdField.Length = sField.length;
        mdField.Precision = sField.precision;
        mdField.Scale = sField.scale;
        // Every boolean describe property is packed into the provider flags, so callers can read
        // attributes the metadata field has no property for.
        mdField.ProviderFlags = (int)ComputeFieldFlags(sField);
        mdField.Createable = sField.createable;
        mdField.Updateable = sField.updateable;
        mdField.Sortable = sField.sortable;
        mdField.Filterable = sField.filterable;
        mdField.Groupable = sField.groupable;
        // Example: a createable, non-nullable, non-computed field with no default is required; a
        // default on create or a nullable override clears it. The per-object rules further down
        // change this value after it is computed here.
        mdField.Required = mdField.Createable && !mdField.Nullable && !mdField.Computed && !mdField.HasDefault;

        // Gives these objects DurableId as their key, since their id-typed fields were skipped
        // above.
        if (TableWithEmptyId.Contains(mdObject.Name) && mdField.Name == "DurableId")
          mdField.Primary = true;

        // On the Site object these two int fields are reported as Double instead of Int32.
        if (isSite && sField.type == fieldType.@int)
        {
          if ("DailyBandwidthUsed".Equals(mdField.Name) || "DailyRequestTimeUsed".Equals(mdField.Name))
            mdField.DbType = DbType.Double;
        }

        if (mdObject.Name == "EntityDefinition" && (mdField.Name == "PluralLabel" || mdField.Name == "Label" || mdField.Name == "MasterLabel"))
          mdField.Length = 255;

        // On these objects DurableId is marked primary, and Id is made neither filterable nor
        // sortable.
        if (mdObject.Name == "Publisher" || mdObject.Name == "AppDefinition" || mdObject.Name == "TabDefinition" || mdObject.Name == "DataType")
        {
          if (mdField.Name == "DurableId")
            mdField.Primary = true;
          else if (mdField.Name == "Id") // hardcoded because this fields are not filterable/sortable but describe result is incorrect
          {
            mdField.Filterable = false;
            mdField.Sortable = false;
          }
        }

        // Order.AccountId is marked required whatever the computed value was.
        if (mdObject.Name == "Order" && mdField.Name == "AccountId")
          mdField.Required = true;

        if (mdObject.Name == "ContentVersion" && mdField.Name == "ContentDocumentId") // hardcoded because this fields has default values but described as non-default
          mdField.Required = false;

        if ((mdObject.Name == "EmbeddedServiceDetail" || mdObject.Name == "EmbeddedServiceLabel" || mdObject.Name == "FormulaFunction" || mdObject.Name == "FormulaFunctionAllowedType" ||
             mdObject.Name == "FormulaFunctionCategory") && mdField.Name == "Id") // hardcoded because this fields are not sortable but describe result is incorrect
        {
          mdField.Sortable = false;
        }

        if (mdObject.Name == "LoginHistory" && mdField.Name == "LoginTime")
        {
          // metadata incorrect for LoginHistory.LoginTime field, trouble with sort
          mdObject.CopyField(mdField, "CreatedDate");
        }

        // Picklist, multipicklist and combobox fields hold text values, so they are treated alike
        // here.
        if (sField.type == fieldType.multipicklist || sField.type == fieldType.picklist || sField.type == fieldType.combobox)
        {
          // Length is raised to at least 255: a described length of 40 becomes 255, while 1000
          // stays 1000.
          mdField.Length = Math.Max(255, mdField.Length);

          if (sField.picklistValues != null)
          {
            // Enum and MultiEnum are mutually exclusive; both stay unset when the describe gives
            // no picklist values.
            mdField.Enum = sField.type != fieldType.multipicklist;
            mdField.MultiEnum = sField.type == fieldType.multipicklist;
            mdField.EnumValues = new IMetadataEnumValue[sField.picklistValues.Length];

            for (int i = 0; i < sField.picklistValues.Length; i++)
            {
              Devart.Data.Internal.PartnerService.PicklistEntry pEntry = sField.picklistValues[i];

              MetadataEnumValue enumValue = new MetadataEnumValue();
              enumValue.Name = pEntry.value;
              enumValue.Value = pEntry.value;
              enumValue.IsDefault = pEntry.defaultValue;

              mdField.EnumValues[i] = enumValue;
            }
          }
        }

        // Only reference fields with a relationship name get a parent relation.
        if (sField.type == fieldType.reference && !(String.IsNullOrEmpty(sField.relationshipName)))
        {
          // A reference with no target is left as a plain field; skipping the rest of the loop
          // body is safe because this block is the last step.
          if (sField.referenceTo == null || sField.referenceTo.Length < 1)
          {
            continue;
          }

          // The relation is keyed by the relationship name, not by the field name.
          MetadataRelation relation = mdObject.AddParentRelation(sField.relationshipName);
          relation.Name = sField.relationshipName;
          relation.Polymorphic = sField.namePointing; //MS logic: Recordset behaviour only depends from namePointing, e.g. only namePointing is used at runtime
          relation.CascadeDelete = true; //only parent relation is considered. CascadeDelete property of child relation is unknown, so we always set CascadeDelete = true
          relation.Field = mdField;

          // Non-polymorphic relations point at the first target, translated to its registered
          // name; targets in TableWithEmptyId are joined on DurableId, all others on Id.
          relation.RelatedObject = relation.Polymorphic ? "Name" : GetObjectPreserveName(sField.referenceTo[0]);
          relation.RelatedField = relation.Polymorphic ? "Id" : (TableWithEmptyId.Contains(sField.referenceTo[0]) ? "DurableId" : "Id");
          // Polymorphic relations keep every target; GetObjectsPreserveName rewrites the
          // describe's array in place and returns it.
          if (relation.Polymorphic)
            relation.ReferenceTo = GetObjectsPreserveName(sField.referenceTo);
        }
      }
    }

    /// <summary>
    /// Adds a child relation for each named child relationship; unnamed ones are skipped, and a
    /// null or empty list adds nothing.
    /// </summary>
    private void ProcessChildRelations(SalesforceMetadataObject mdObject, DescribeSObjectResult sObj)
    {
      if ((sObj.childRelationships != null) && (sObj.childRelationships.Length > 0))
      {
        foreach (var childRel in sObj.childRelationships)
        {
          if (string.IsNullOrEmpty(childRel.relationshipName))
          {
            continue;
          }

          MetadataRelation childRelation = mdObject.AddChildRelation(childRel.relationshipName);
          childRelation.Name = childRel.relationshipName;
          // Objects in TableWithEmptyId have no Id field after ProcessFields, so the parent side
          // falls back to DurableId.
          childRelation.Field = mdObject.FieldExists("Id") ? mdObject.GetField("Id") : mdObject.GetField("DurableId");
          childRelation.CascadeDelete = childRel.cascadeDelete;
          childRelation.RelatedObject = GetObjectPreserveName(childRel.childSObject);
          childRelation.RelatedField = GetObjectFieldPreserveName(childRel.field);
          
          // Each junction id list name becomes an extra string field on this parent object.
          if ((childRel.junctionIdListNames != null) && (childRel.junctionIdListNames.Length > 0))
          {
            foreach (string junctionIdListName in childRel.junctionIdListNames)
              AddJunctionIdListField(mdObject, junctionIdListName);
          }
        }
      }
    }

    /// <summary>
    /// Junction id list fields are nullable strings of length 4000 that cannot be sorted, filtered
    /// or grouped; the name is used unchanged as metadata name, API name and label.
    /// </summary>
    private SalesforceMetadataField AddJunctionIdListField(SalesforceMetadataObject mdObject, string name)
    {
      SalesforceMetadataField mdField = mdObject.AddField(name);
      mdField.ApiName = name;
      mdField.Label = name;
      mdField.IsJunctionIdList = true;
      mdField.NativeType = (int)fieldType.@string;
      mdField.DbType = FieldTypeToDbType(fieldType.@string);
      mdField.Nullable = true;
      mdField.Sortable = false;
      mdField.Filterable = false;
      mdField.Groupable = false;
      mdField.Length = 4000;

      return mdField;
    }

    /// <summary>
    /// Maps an API object name to the name LoadObjects registered: "Invoice__c" becomes "Invoice"
    /// only when no object is registered as "Invoice__c" and one is registered as "Invoice".
    /// </summary>
    private string GetObjectPreserveName(string name)
    {
      if (!service.PreserveNames)
      {
        if (!ObjectExists(name) && name.EndsWith("__c"))
        {
          string baseName = name.Substring(0, name.Length - 3);
          if (ObjectExists(baseName))
            return baseName;
        }
      }

      return name;
    }

    /// <summary>
    /// Translates each name with GetObjectPreserveName, writing the results back into the given
    /// array.
    /// </summary>
    private string[] GetObjectsPreserveName(string[] names)
    {
      if (!service.PreserveNames)
      {
        for (int i = 0; i < names.Length; i++)
          names[i] = GetObjectPreserveName(names[i]);
      }
      return names;
    }

    /// <summary>
    /// Unlike the object lookup, this strips "__c" whenever names are not preserved, without
    /// checking whether a field of that name exists.
    /// </summary>
    private string GetObjectFieldPreserveName(string name)
    {
      if (!service.PreserveNames)
      {
        if (name.EndsWith("__c"))
          name = name.Substring(0, name.Length - 3);
      }
      return name;
    }
    
    /// <summary>
    /// Id and every type not listed map to String; double, currency and percent all map to Double.
    /// </summary>
    private static DbType FieldTypeToDbType(fieldType fType)
    {
      switch (fType)
      {
        case fieldType.@int:
          return DbType.Int32;
        case fieldType.boolean:
          return DbType.Boolean;
        case fieldType.base64:
          return DbType.Binary;
        case fieldType.date:
          return DbType.Date;
        case fieldType.datetime:
          return DbType.DateTime;
        case fieldType.@double:
        case fieldType.currency:
        case fieldType.percent:
          return DbType.Double;
        case fieldType.id:
          return DbType.String;
        case fieldType.time:
          return DbType.Time;
        default:
          return DbType.String;
      }
    }

    /// <summary>
    /// Each boolean property of the describe field sets its own flag, combined with bitwise OR; a
    /// field with none set yields FieldFlags.None.
    /// </summary>
    private static FieldFlags ComputeFieldFlags(Field field)
    {
      FieldFlags result = FieldFlags.None;

      if (field.autoNumber)
        result |= FieldFlags.AutoNumber;

      if (field.calculated)
        result |= FieldFlags.Calculated;

      if (field.cascadeDelete)
        result |= FieldFlags.CascadeDelete;

      if (field.caseSensitive)
        result |= FieldFlags.CaseSensitive;

      if (field.createable)
        result |= FieldFlags.Createable;

      if (field.custom)
        result |= FieldFlags.Custom;

      if (field.defaultedOnCreate)
        result |= FieldFlags.DefaultedOnCreate;

      if (field.dependentPicklist)
        result |= FieldFlags.DependentPicklist;

      if (field.deprecatedAndHidden)
        result |= FieldFlags.DeprecatedAndHidden;

      if (field.displayLocationInDecimal)
        result |= FieldFlags.DisplayLocationInDecimal;

      if (field.externalId)
        result |= FieldFlags.ExternalId;

      if (field.filterable)
        result |= FieldFlags.Filterable;

      if (field.groupable)
        result |= FieldFlags.Groupable;

      if (field.htmlFormatted)
        result |= FieldFlags.HtmlFormatted;

      if (field.idLookup)
        result |= FieldFlags.IdLookup;

      if (field.nameField)
        result |= FieldFlags.NameField;

      if (field.namePointing)
        result |= FieldFlags.NamePointing;

      if (field.nillable)
        result |= FieldFlags.Nillable;

      if (field.permissionable)
        result |= FieldFlags.Permissionable;

      if (field.restrictedDelete)
        result |= FieldFlags.RestrictedDelete;

      if (field.restrictedPicklist)
        result |= FieldFlags.RestrictedPicklist;

      if (field.sortable)
        result |= FieldFlags.Sortable;

      if (field.unique)
        result |= FieldFlags.Unique;

      if (field.updateable)
        result |= FieldFlags.Updateable;

      if (field.writeRequiresMasterRead)
        result |= FieldFlags.WriteRequiresMasterRead;

      return result;
    }

    /// <summary>
    /// The object name is the metadata name and the field name is the API name; both lookups ignore
    /// case through the comparers of ExcludeNulableList.
    /// </summary>
    private bool CheckNullable(string objectName, Field sField)
    {
      if (ExcludeNulableList.ContainsKey(objectName) && ExcludeNulableList[objectName].Contains(sField.name))
        return true;
      else
        return sField.nillable;
    }
  }
}
