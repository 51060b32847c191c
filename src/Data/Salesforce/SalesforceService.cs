using System;
using Devart.Connectivity;
using Devart.Connectivity.Sql;
using Devart.Connectivity.Sql.Expressions;
using Devart.Data.Internal.PartnerService;
using Newtonsoft.Json.Linq;

namespace Devart.Data.Salesforce
{
  /// <summary>
  /// The Salesforce session. This part holds the dispatch of SQL statements to their operations;
  /// the calls to the service come with the service over the SOAP client and throw
  /// NotImplementedException until then.
  /// </summary>
  internal partial class SalesforceService : ISalesforceService
  {
    public IServiceCache Cache { get; protected set; }

    public IServiceMetadata Metadata { get; protected set; }

    public bool UtcDates { get; protected set; }

    public bool PreserveNames { get; protected set; }

    public bool IgnoreBlankValues { get; protected set; }

    public int SendTimeout { protected get; set; }

    public ISqlOperation CreateSqlOperation(SqlNode statement, bool bypassCache, bool includeDeleted, bool optimizeQuery, bool bulkQuery, string assignmentRuleId)
    {
      if (statement == null)
        throw new ArgumentNullException("statement");
      switch (statement.Type)
      {
        case SqlNodeType.Select:
          return new SalesforceSelectOperation(this, (SqlSelect)statement, bypassCache, includeDeleted, optimizeQuery, bulkQuery);
        case SqlNodeType.Union:
          return new SalesforceSelectOperation(this, (SqlUnion)statement, bypassCache, includeDeleted, optimizeQuery, bulkQuery);
        case SqlNodeType.Insert:
          return new SalesforceInsertOperation(this, (SqlInsert)statement, assignmentRuleId);
        case SqlNodeType.Update:
          return new SalesforceUpdateOperation(this, (SqlUpdate)statement, assignmentRuleId);
        case SqlNodeType.Delete:
          return new SalesforceDeleteOperation(this, (SqlDelete)statement);
        case SqlNodeType.StoredProcedure:
          return new SalesforceCallOperation(this, (SqlStoredProcedure)statement, includeDeleted);
        case SqlNodeType.CustomStatement:
          return CreateCustomOperation((SqlCustomStatement)statement, includeDeleted);
        default:
          throw new NotSupportedException(string.Format("The statement '{0}' is not supported.", statement.Type));
      }
    }

    public ISqlOperation CreateSqlOperation(SqlNode statement)
    {
      return CreateSqlOperation(statement, false, false, false, false, null);
    }

    private ISqlOperation CreateCustomOperation(SqlCustomStatement statement, bool includeDeleted)
    {
      if (!string.Equals(statement.Kind, "soql", StringComparison.OrdinalIgnoreCase))
        throw new NotSupportedException(string.Format("Statements of kind '{0}' are not supported.", statement.Kind));
      return new SoqlStatementOperation(this, statement.Text, includeDeleted);
    }

    public void Login() { throw new NotImplementedException(); }

    public void Logout() { throw new NotImplementedException(); }

    public void CreateHeaders(HeaderOptions options) { throw new NotImplementedException(); }

    public UserInfo GetUserInfo() { throw new NotImplementedException(); }

    public DescribeGlobalResult DescribeGlobal() { throw new NotImplementedException(); }

    public DescribeSObjectResult DescribeSOBject(string apiName) { throw new NotImplementedException(); }

    public QueryResult Query(string soql) { throw new NotImplementedException(); }

    public QueryResult QueryAll(string soql) { throw new NotImplementedException(); }

    public QueryResult QueryMore(string queryLocator) { throw new NotImplementedException(); }

    public QueryResult Retrieve(string fieldList, string type, string[] ids) { throw new NotImplementedException(); }

    public string[] Create(sObject[] records, string assignmentRuleId) { throw new NotImplementedException(); }

    public string[] Update(sObject[] records, string assignmentRuleId) { throw new NotImplementedException(); }

    public int Delete(string[] ids) { throw new NotImplementedException(); }

    public SaveResult[] Create(string assignmentRuleId, sObject[] records) { throw new NotImplementedException(); }

    public SaveResult[] Update(string assignmentRuleId, sObject[] records) { throw new NotImplementedException(); }

    public UpsertResult[] Upsert(string externalIdField, string assignmentRuleId, sObject[] records) { throw new NotImplementedException(); }

    public DeleteResult[] Delete(sObject[] records) { throw new NotImplementedException(); }

    public string[] GetUpdated(string type, DateTime start, DateTime end, out DateTime latestDateCovered) { throw new NotImplementedException(); }

    public string[] GetDeleted(string type, DateTime start, DateTime end, out DateTime latestDateCovered) { throw new NotImplementedException(); }

    public JObject DescribeReportMetadata(string reportId) { throw new NotImplementedException(); }

    public JObject RunReport(string reportId, string body) { throw new NotImplementedException(); }
  }
}
