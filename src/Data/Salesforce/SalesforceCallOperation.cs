/*
 * Turns calls to a fixed set of named procedures (getupdated, getdeleted, getadvanceddeleted,
 * getuserid, getreports and runreport) into Salesforce service calls, SQL selects or report
 * queries. SalesforceCallOperation gives each procedure's parameter types and builds a nested
 * RemoteOperation, which lowercases the name, keeps the argument names in order and fixes the
 * result columns when it is built. Execute reads arguments by position, so an argument's meaning
 * comes from where it stands, and trailing optional arguments that were not passed fall back to
 * defaults. When the owning call is schema-only, Execute returns empty result sets that carry only
 * columns; otherwise it fetches data.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Devart.Connectivity;
using Devart.Connectivity.Sql;
using Devart.Connectivity.Sql.Expressions;

namespace Devart.Data.Salesforce {
  /// <summary>
  /// Procedure call operation for the Salesforce service; its only state is the include-deleted
  /// flag that the nested RemoteOperation reads back through its owner reference.
  /// </summary>
  internal sealed class SalesforceCallOperation : ProcedureCallOperation<ISalesforceService> {
    /// <summary>
    /// queryAll is stored as includeDeletedMode, and only the getdeleted branch of Execute reads
    /// it.
    /// </summary>
    public SalesforceCallOperation(ISalesforceService service, SqlStoredProcedure statement, bool queryAll) : base(service, statement) {
      includeDeletedMode = queryAll;
    }

    /// <summary>
    /// Names are matched after ToLowerInvariant, so these constants must stay lower case or no call
    /// will ever match them.
    /// </summary>
    private const string getUpdatedProc = "getupdated";
    private const string getDeletedProc = "getdeleted";
    private const string getAdvancedDeletedProc = "getadvanceddeleted";
    private const string getUserIdProc = "getuserid";
    private const string getRunReportProc = "runreport";
    private const string getGetReportsProc = "getreports";

    /// <summary>
    /// Returns parameter metadata by position for a known procedure name, matched without regard to
    /// case; any other name yields null.
    /// </summary>
    protected override List<IMetadataProcedureParameter> GetProcedureParameters(string name) {
      switch (name.ToLowerInvariant()) {
        default: return null;
        case getUpdatedProc:
        case getDeletedProc:
        case getAdvancedDeletedProc:
          // Positions are object name, start, end, start-inclusive flag (default true), a second
          // flag (default false) and an optional string. getupdated reads only the first three;
          // getdeleted treats the string as a user id and getadvanceddeleted treats it as a column
          // list.
          return new List<IMetadataProcedureParameter> {
            new MetadataParameter { DbType = DbType.String  },
            new MetadataParameter { DbType = DbType.DateTime },
            new MetadataParameter { DbType = DbType.DateTime },
            new MetadataParameter { DbType = DbType.Boolean, DefaultValue = "true"  , Optional = true },
            new MetadataParameter { DbType = DbType.Boolean, DefaultValue = "false" , Optional = true },
            new MetadataParameter { DbType = DbType.String , Optional = true }
          };
        case getUserIdProc:
        case getGetReportsProc:
          return emptyTypes;
        // Report name is required; then optional from and until dates, a where text and an
        // order-by text, read in that order by the runreport branch.
        case getRunReportProc:
          return new List<IMetadataProcedureParameter> {
            new MetadataParameter { DbType = DbType.String, Optional = false },
            new MetadataParameter { DbType = DbType.Date, Optional = true },
            new MetadataParameter { DbType = DbType.Date, Optional = true },
            new MetadataParameter { DbType = DbType.String, Optional = true },
            new MetadataParameter { DbType = DbType.String, Optional = true }
          };
      }
    }

    private bool includeDeletedMode;

    /// <summary>
    /// Passes this operation in so RemoteOperation can read SchemaOnly and includeDeletedMode when
    /// it executes, not when it is built.
    /// </summary>
    protected override IOperation CreateRemoteOperation(SqlStoredProcedure statement) { return new RemoteOperation(Service, statement, this); }

    private sealed class RemoteOperation : OperationBase {
      /// <summary>
      /// Every statement argument is cast to SqlParameter, so a non-parameter argument throws
      /// InvalidCastException here. DescribeFields throws InvalidOperationException for an unknown
      /// name, so a bad procedure name fails at construction, before Execute.
      /// </summary>
      internal RemoteOperation(ISalesforceService service, SqlStoredProcedure statement, SalesforceCallOperation callOper) {
        this.service = service;
        name = statement.Name.ToLowerInvariant();
        parameterNames = statement.Arguments.Select(x => ((SqlParameter)x).Name).ToArray();
        resultFields = DescribeFields(name);
        this.callOper = callOper;
      }

      public override IResultSet Execute(IParameters parameters) {
        // Schema-only branch: every result set has zero rows and exists only to describe the
        // columns a real call would return.
        if (callOper.SchemaOnly) {
          switch (name) {
            default: throw new InvalidOperationException(name);
            case getUpdatedProc:
            case getDeletedProc:
            case getUserIdProc:
            case getGetReportsProc:
              // These four procedures have fixed columns built by DescribeFields.
              return new StatisticsResultSet(0, resultFields);
            case getRunReportProc:
              // runreport columns come from the report's metadata, looked up by the name in the
              // first argument.
              var reportName = (string)parameters[parameterNames[0]].Value;
              var metaData = (ISalesforceMetadata)service.Metadata;
              var mdReport = metaData.GetReportObject(reportName);
              var fields = mdReport.Fields.CreateFieldInfoCollection();
              return new StatisticsResultSet(0, fields);
            case getAdvancedDeletedProc: {
                var tableName = (string)parameters[parameterNames[0]].Value;
                var srcObject = (SalesforceMetadataObject)service.Metadata.GetObject(tableName);
                // Single throws unless the object has exactly one primary field.
                var idField = srcObject.Fields.Single(x => x.Primary);
                var columnList = parameterNames.Count() > 5 ? Convert.ToString(parameters[parameterNames[5]].Value) : "";
                // Example: "Id, Name ,Foo" splits to Id, Name and Foo with spaces trimmed; Foo is
                // dropped on the next line if no field has that name, compared without case.
                var pathArray = !string.IsNullOrEmpty(columnList) ? columnList.Split(',', StringSplitOptions.TrimEntries) : new string[1] { idField.Name };
                var dataFields = srcObject.Fields.Where(x => pathArray.Any(y => x.Name.Equals(y, StringComparison.OrdinalIgnoreCase))).CreateFieldInfoCollection();
                return new StatisticsResultSet(0, dataFields);
              }
          }
        }
        else {
          switch (name) {
            default: throw new InvalidOperationException(name);
            case getUpdatedProc: {
                DateTime latestDateCovered;
                var typeName = (string)parameters[parameterNames[0]].Value;
                // Start and end are read as given; the latest-date-covered value from the service
                // is discarded.
                var start    = Convert.ToDateTime(parameters[parameterNames[1]].Value);
                var end      = Convert.ToDateTime(parameters[parameterNames[2]].Value);
                var mdObject = (SalesforceMetadataObject)service.Metadata.GetObject(typeName);
                // Objects flagged NotReplicateable are not queried and yield an empty set shaped
                // by their primary key.
                if (!mdObject.NotReplicateable) {
                  var ids = service.GetUpdated(mdObject.ApiName, start, end, out latestDateCovered);
                  return new IdResultSet<string>(resultFields, 0, ids);
                }
                else {
                  return CreateFakeIdsResultSet(mdObject);
                }
              }
            case getDeletedProc: {
                DateTime latestDateCovered;
                var typeName = (string)parameters[parameterNames[0]].Value;
                var mdObject = (SalesforceMetadataObject)service.Metadata.GetObject(typeName);
                var idField = mdObject.Fields.Single(x => x.Primary);
                // Each of these fields is null when the object lacks it; the filtered query below
                // needs all three.
                var isDeleted = mdObject.FieldExists("IsDeleted") ? mdObject.GetField("IsDeleted") : null;
                var lastModifiedDate = mdObject.FieldExists("SystemModstamp") ? mdObject.GetField("SystemModstamp") : null;
                var lastModifiedByField = mdObject.FieldExists("LastModifiedById") ? mdObject.GetField("LastModifiedById") : null;
                var start    = parameters[parameterNames[1]].Value == null ? null : (DateTime?)Convert.ToDateTime(parameters[parameterNames[1]].Value);
                var end      = parameters[parameterNames[2]].Value == null ? null : (DateTime?)Convert.ToDateTime(parameters[parameterNames[2]].Value);
                // When fewer arguments were passed, these defaults match the DefaultValue entries
                // in GetProcedureParameters.
                var startInclusive = parameterNames.Count() > 3 ? Convert.ToBoolean(parameters[parameterNames[3]].Value) : true;
                var endIExclusive  = parameterNames.Count() > 4 ? Convert.ToBoolean(parameters[parameterNames[4]].Value) : false;
                //Filter
                string modifyById = null;
                // The user-id filter applies only when a sixth argument exists and is not null.
                if (parameterNames.Length > 5 && parameters[parameterNames[5]].Value != null) {
                  modifyById = parameters[parameterNames[5]].Value.ToString();
                }

                // In include-deleted mode, or for a non-replicateable object, the result is an
                // empty primary-key set.
                if (!mdObject.NotReplicateable && !callOper.includeDeletedMode) {
                  if (!string.IsNullOrEmpty(modifyById) && isDeleted != null && lastModifiedDate != null && lastModifiedByField != null) {
                    // With user U, start S and end E the condition becomes IsDeleted = true AND
                    // LastModifiedById <> U AND SystemModstamp >= S AND SystemModstamp < E, each
                    // AND nesting the previous condition on its left. A false fourth argument
                    // makes the start test >, and a true fifth argument makes the end test <=.
                    SqlNode condition = new SqlBinary(BinaryOperation.Equals) { Left = new SqlColumn { Name = isDeleted.Name, TableName = mdObject.Name }, Right = new SqlConstant { Value = true, ValueType = SqlDataType.Boolean } };
                    condition = new SqlBinary(BinaryOperation.And, condition,
                      new SqlBinary(BinaryOperation.NotEquals) { Left = new SqlColumn { Name = lastModifiedByField.Name, TableName = mdObject.Name }, Right = new SqlConstant { Value = modifyById, ValueType = SqlDataType.String } });
                    if (start != null)
                      condition = new SqlBinary(BinaryOperation.And, condition,
                          new SqlBinary(startInclusive ? BinaryOperation.GreaterThanOrEquals : BinaryOperation.GreaterThan) { Left = new SqlColumn { Name = lastModifiedDate.Name, TableName = mdObject.Name }, Right = new SqlConstant { Value = start.Value, ValueType = SqlDataType.DateTime } });
                    if (end != null)
                      condition = new SqlBinary(BinaryOperation.And, condition,
                        new SqlBinary(endIExclusive ? BinaryOperation.LessThanOrEquals : BinaryOperation.LessThan) { Left = new SqlColumn { Name = lastModifiedDate.Name, TableName = mdObject.Name }, Right = new SqlConstant { Value = end.Value, ValueType = SqlDataType.DateTime } });
                    var select = new SqlSelect {
                      From = new SqlTable(mdObject.Name),
                      Columns = new List<SqlColumn> { new SqlColumn { Name = idField.Name } },
                      Where = condition
                    };

                    // The select returns only the primary-key column of matching rows.
                    var operation = new SalesforceSelectOperation(service, select, true, true, false, false);
                    return operation.Execute(null, SqlOperationBehavior.Default);
                  }
                  else {
                    // Without a usable user filter the service's deleted-records call is used; a
                    // missing bound defaults to thirty days before now (UTC) for start and to now
                    // for end.
                    var ids = service.GetDeleted(mdObject.ApiName,
                        start ?? DateTime.UtcNow.AddDays(-30), end ?? DateTime.UtcNow, out latestDateCovered);
                    return new IdResultSet<string>(resultFields, 0, ids);
                  }
                }
                else {
                  return CreateFakeIdsResultSet(mdObject);
                }
              }

            // Like getdeleted, but it filters on LastModifiedDate, never reads includeDeletedMode
            // and returns caller-chosen columns instead of only the key.
            case getAdvancedDeletedProc: {
              var tableName = (string)parameters[parameterNames[0]].Value;
              var srcObject = (SalesforceMetadataObject)service.Metadata.GetObject(tableName);
              var idField = srcObject.Fields.Single(x => x.Primary);
              var isDeleted = srcObject.FieldExists("IsDeleted") ? srcObject.GetField("IsDeleted") : null;
              var lastModifiedDate = srcObject.FieldExists("LastModifiedDate") ? srcObject.GetField("LastModifiedDate") : null;
              var start = parameters[parameterNames[1]].Value == null ? null : (DateTime?)Convert.ToDateTime(parameters[parameterNames[1]].Value);
              var end = parameters[parameterNames[2]].Value == null ? null : (DateTime?)Convert.ToDateTime(parameters[parameterNames[2]].Value);
              var startInclusive = parameterNames.Count() > 3 ? Convert.ToBoolean(parameters[parameterNames[3]].Value) : true;
              var endIExclusive = parameterNames.Count() > 4 ? Convert.ToBoolean(parameters[parameterNames[4]].Value) : false;
              var columnList = parameterNames.Count() > 5 ? Convert.ToString(parameters[parameterNames[5]].Value) : "";
              // A comma list of column names chosen by the caller; with no list only the primary
              // key is returned. As in the schema, names that match no field are dropped.
              var pathArray = !string.IsNullOrEmpty(columnList) ? columnList.Split(',', StringSplitOptions.TrimEntries) : new string[1] { idField.Name };
              // If the object is not replicateable or lacks IsDeleted or LastModifiedDate, the
              // result is an empty primary-key set.
              if (!srcObject.NotReplicateable && isDeleted != null && lastModifiedDate != null) {
                SqlNode condition = new SqlBinary(BinaryOperation.Equals) {
                  Left = new SqlColumn { Name = isDeleted.Name, TableName = srcObject.Name },
                  Right = new SqlConstant { Value = true, ValueType = SqlDataType.Boolean }
                };
                if (start != null)
                  condition = new SqlBinary(BinaryOperation.And, condition,
                      new SqlBinary(startInclusive ? BinaryOperation.GreaterThanOrEquals : BinaryOperation.GreaterThan) {
                        Left = new SqlColumn { Name = lastModifiedDate.Name, TableName = srcObject.Name },
                        Right = new SqlConstant { Value = start.Value, ValueType = SqlDataType.DateTime }
                      });
                if (end != null)
                  condition = new SqlBinary(BinaryOperation.And, condition,
                    new SqlBinary(endIExclusive ? BinaryOperation.LessThanOrEquals : BinaryOperation.LessThan) {
                      Left = new SqlColumn { Name = lastModifiedDate.Name, TableName = srcObject.Name },
                      Right = new SqlConstant { Value = end.Value, ValueType = SqlDataType.DateTime }
                    });
                var select = new SqlSelect {
                  From = new SqlTable(srcObject.Name),
                  Columns = srcObject.Fields.Where(x => pathArray.Any(y => x.Name.Equals(y, StringComparison.OrdinalIgnoreCase))).Select(x => new SqlColumn { Name = x.Name } ).ToList(),
                  Where = condition
                };

                var operation = new SalesforceSelectOperation(service, select, true, true, false, false);
                return operation.Execute(null, SqlOperationBehavior.Default);
              }
              return CreateFakeIdsResultSet(srcObject);
            }
            case getUserIdProc: {
                var userInfo = service.GetUserInfo();
                // When no user info comes back the result has zero rows rather than a null id.
                var idArray = userInfo != null ? new string[1] { userInfo.UserID } : new string[0];
                return new IdResultSet<string>(resultFields, 0, idArray);
              }
            case getGetReportsProc: {
                // Reads Id and Name of every Report row; no filter is applied.
                var mdReport = (SalesforceMetadataObject)service.Metadata.GetObject("Report");
                var select = new SqlSelect {
                  From = new SqlTable(mdReport.Name),
                  Columns = new List<SqlColumn> { new SqlColumn { Name = "Id" }, new SqlColumn { Name = "Name" } },
                };
                var operation = new SalesforceSelectOperation(service, select, true, false, false, false);
                return operation.Execute(null, SqlOperationBehavior.Default);
              }
            case getRunReportProc: {
                var reportName = (string)parameters[parameterNames[0]].Value;
                // With only a report name, the result set gets the name alone, with no metadata
                // lookup and no generated query.
                if (parameterNames.Count() <= 1)
                  return new ReportResultSet(service, reportName, null);
                var dateRangeFrom = default(DateTime?);
                if (parameterNames.Count() > 1 && parameters[parameterNames[1]].Value != null) {
                  var fromValue = parameters[parameterNames[1]].Value;
                  // String values are parsed with DateTime.Parse under the current culture; any
                  // other value is cast to DateTime, so a value of another type throws
                  // InvalidCastException.
                  dateRangeFrom = fromValue is string ? DateTime.Parse((string)fromValue) : Convert.ToDateTime((DateTime)fromValue);
                }
                var dateRangeUntil = default(DateTime?);
                if (parameterNames.Count() > 2 && parameters[parameterNames[2]].Value != null) {
                  var untilValue = parameters[parameterNames[2]].Value;
                  dateRangeUntil = untilValue is string ? DateTime.Parse((string)untilValue) : Convert.ToDateTime((DateTime)untilValue);
                }
                // Where and order-by are cast to string, so a non-string argument throws here.
                var where = parameterNames.Count() > 3 ? (string) parameters[parameterNames[3]].Value : null;
                var orderBy = parameterNames.Count() > 4 ? (string) parameters[parameterNames[4]].Value : null;

                var metaData = (ISalesforceMetadata)service.Metadata;
                var mdReport = metaData.GetReportObject(reportName);
                var select = ReportTransformer.Perform(mdReport, where, orderBy);
                // A null select means the where text could not be merged with the report's own
                // filters, and the call fails with that message.
                if (select == null) throw new InvalidOperationException("WHERE clause is not compatible with report filters.");
                // The date range is passed to query generation, not folded into the where text.
                var soql = ReportQueryGenerator.Perform(select, mdReport, dateRangeFrom, dateRangeUntil);
                return new ReportResultSet(service, mdReport, reportName, soql);
              }
          }
        }
      }

      /// <summary>
      /// Only releases the service reference; a finalizer-path call does nothing.
      /// </summary>
      protected override void Dispose(bool disposing) {
        if (disposing) {
          service = null;
        }
      }

      /// <summary>
      /// Builds the fixed result columns per procedure. runreport and getadvanceddeleted get an
      /// empty, unlocked collection because their columns depend on arguments and are worked out in
      /// Execute.
      /// </summary>
      private FieldInfoCollection DescribeFields(string name) {
        var fields = new FieldInfoCollection();
        switch (name.ToLowerInvariant()) {
          default: throw new InvalidOperationException(name);
          case getUpdatedProc:
          case getDeletedProc:
          case getUserIdProc:
            fields.Add("Id", null, null, DbType.String);
            // Id columns are sized to 18 characters; the report Name column below gets 4000.
            fields[0].Size = 18;
            fields.Lock();
            break;
          case getGetReportsProc:
            fields.Add("Id", null, null, DbType.String);
            fields[0].Size = 18;
            fields.Add("Name", null, null, DbType.String);
            fields[1].Size = 4000;
            fields.Lock();
            break;
          case getRunReportProc:
          case getAdvancedDeletedProc:
            break;
        }
        return fields;
      }

      /// <summary>
      /// Builds a zero-row result typed on int ids whose columns are the object's primary fields,
      /// so callers still see the expected key shape.
      /// </summary>
      private IdResultSet<int> CreateFakeIdsResultSet(SalesforceMetadataObject mdObject) {
        var ids = new int[0];
        return new IdResultSet<int>(mdObject.Fields.Where(x => x.Primary).CreateFieldInfoCollection(), 0, ids);
      }

      /// <summary>
      /// Lowercased procedure name used by every switch in this class.
      /// </summary>
      private string name;
      /// <summary>
      /// Argument names in call order; Execute indexes into this array, and its length tells which
      /// optional arguments were passed.
      /// </summary>
      private string[] parameterNames;
      /// <summary>
      /// Cleared by Dispose; Execute after disposal would have no service.
      /// </summary>
      private ISalesforceService service;
      /// <summary>
      /// Columns from DescribeFields, fixed at construction.
      /// </summary>
      private FieldInfoCollection resultFields;
      /// <summary>
      /// Owning operation, read for SchemaOnly and includeDeletedMode.
      /// </summary>
      private SalesforceCallOperation callOper;
    }
  }

  /// <summary>
  /// Metadata object for a report, whose fields are created as report fields; its EnsureLoaded
  /// override is empty, so nothing is loaded on demand.
  /// </summary>
  internal sealed class SalesforceReportMetadataObject : MetadataObject {

    internal SalesforceReportMetadataObject(ServiceMetadataBase metadata) : base(metadata) {}

    /// <summary>
    /// Plain settable property with no logic of its own.
    /// </summary>
    public string StandardDateFilterColumn { get; set; }

    /// <summary>
    /// Factory hook the base class uses to create this object's fields, here always report field
    /// instances.
    /// </summary>
    protected override MetadataField CreateFieldInternal() { return new SalesforceReportMetadataField(); }

    /// <exclude/>
    public override void EnsureLoaded() { }
  }
}
