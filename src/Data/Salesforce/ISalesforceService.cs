using System;
using Devart.Connectivity;
using Devart.Connectivity.Sql;
using Devart.Connectivity.Sql.Expressions;
using Devart.Data.Internal.PartnerService;
using Newtonsoft.Json.Linq;

namespace Devart.Data.Salesforce
{
  /// <summary>
  /// The Salesforce session: partner SOAP calls, report REST calls, and the SQL operations over
  /// them. Calls that fail throw SalesforceException; a query timeout and an invalid query locator
  /// come as its InnerException (QueryTimeoutException, InvalidQueryLocatorException).
  /// </summary>
  internal partial interface ISalesforceService : ISqlConnectorService, IService
  {
    new IServiceCache Cache { get; }

    new IServiceMetadata Metadata { get; }

    /// <summary>
    /// Keeps the "__c" suffix of custom object and field names.
    /// </summary>
    bool PreserveNames { get; }

    /// <summary>
    /// Leaves NULL and empty values out of updates instead of setting fields to null.
    /// </summary>
    bool IgnoreBlankValues { get; }

    /// <summary>
    /// The timeout of a call, in seconds.
    /// </summary>
    int SendTimeout { set; }

    /// <summary>
    /// The operation for a parsed statement: SELECT and UNION, INSERT, UPDATE, DELETE, a procedure
    /// call, or a SOQL text.
    /// </summary>
    ISqlOperation CreateSqlOperation(SqlNode statement, bool bypassCache, bool includeDeleted, bool optimizeQuery, bool bulkQuery, string assignmentRuleId);

    void CreateHeaders(HeaderOptions options);

    UserInfo GetUserInfo();

    DescribeGlobalResult DescribeGlobal();

    DescribeSObjectResult DescribeSOBject(string apiName);

    QueryResult Query(string soql);

    QueryResult QueryAll(string soql);

    QueryResult QueryMore(string queryLocator);

    /// <summary>
    /// The records with those ids, as a finished query result.
    /// </summary>
    QueryResult Retrieve(string fieldList, string type, string[] ids);

    /// <summary>
    /// The ids of the new records; throws when a record fails.
    /// </summary>
    string[] Create(sObject[] records, string assignmentRuleId);

    string[] Update(sObject[] records, string assignmentRuleId);

    /// <summary>
    /// The count of deleted records; throws when a record fails.
    /// </summary>
    int Delete(string[] ids);

    SaveResult[] Create(string assignmentRuleId, sObject[] records);

    SaveResult[] Update(string assignmentRuleId, sObject[] records);

    UpsertResult[] Upsert(string externalIdField, string assignmentRuleId, sObject[] records);

    DeleteResult[] Delete(sObject[] records);

    string[] GetUpdated(string type, DateTime start, DateTime end, out DateTime latestDateCovered);

    string[] GetDeleted(string type, DateTime start, DateTime end, out DateTime latestDateCovered);

    /// <summary>
    /// GET analytics/reports/{id}/describe.
    /// </summary>
    JObject DescribeReportMetadata(string reportId);

    /// <summary>
    /// POST analytics/reports/{id}?includeDetails=true with the body (the report's own metadata
    /// when null): the report run with its detail rows.
    /// </summary>
    JObject RunReport(string reportId, string body);
  }
}
