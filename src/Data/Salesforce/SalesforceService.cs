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
  /// the calls to the service are in SalesforceService.Soap.cs.
  /// </summary>
  internal partial class SalesforceService : ISalesforceService
  {
    /// <summary>
    /// Maps a parsed statement to the operation that runs it. A null statement throws, and so does
    /// any node type not listed here. bulkQuery and optimizeQuery reach only SELECT and UNION, and
    /// assignmentRuleId reaches only INSERT and UPDATE.
    /// </summary>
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
      // Defaults: the cache is used, deleted rows are left out, there is no query optimization and
      // no bulk query, and no assignment rule applies.
      return CreateSqlOperation(statement, false, false, false, false, null);
    }

    private ISqlOperation CreateCustomOperation(SqlCustomStatement statement, bool includeDeleted)
    {
      // Only statements of kind "soql", in any letter case, are taken; their text goes to the
      // operation unchanged.
      if (!string.Equals(statement.Kind, "soql", StringComparison.OrdinalIgnoreCase))
        throw new NotSupportedException(string.Format("Statements of kind '{0}' are not supported.", statement.Kind));
      return new SoqlStatementOperation(this, statement.Text, includeDeleted);
    }
  }
}
