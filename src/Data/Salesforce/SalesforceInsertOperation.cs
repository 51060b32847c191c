/*
 * Inserts Salesforce records one row at a time. The row's parameters are formatted into an sObject
 * and sent to Create with an optional assignment rule id. Without a returning clause only the
 * count is reported. A returning list of just the Id comes straight from the returned ids; any
 * other list is read back with Retrieve into a RemoteResultSet.
 */
using System;
using System.Linq;

using Devart.Data.Internal.PartnerService;

using Devart.Connectivity;
using Devart.Connectivity.Sql;
using Devart.Connectivity.Sql.Expressions;

namespace Devart.Data.Salesforce
{
  internal sealed class SalesforceInsertOperation : InsertOperation<ISalesforceService, SalesforceParametersFormatter>
  {
    private RemoteOperation operation;

    internal SalesforceInsertOperation(ISalesforceService service, SqlInsert statement, string assignmentRuleId)
      : base(service, statement)
    {
      if (operation != null)
        operation.AssignmentRuleId = assignmentRuleId;
    }

    protected override bool IsAggregateRefreshResult { get { return false; } }

    /// <summary>
    /// True for a single-column select of Id, or of DurableId when the table is listed in
    /// TableWithEmptyId. Any other column count gives false.
    /// </summary>
    internal static bool IsIdReturning(SqlSelect select)
    {
      if (select.Columns.Count == 1)
      {
        if (SalesforceMetadata.TableWithEmptyId.Contains(select.Columns[0].TableName))
          return select.Columns[0].Name == "DurableId";
        else
          return select.Columns[0].Name == "Id";
      }
      return false;
    }

    protected override IOperation CreateRemoteOperation(SqlInsert statement)
    {
      operation = new RemoteOperation(Service, statement);
      return operation;
    }

    #region RemoteOperation

    private sealed class RemoteOperation : RemoteOperationBase
    {
      private sObject[] sObjects;
      private string returningFieldList;

      internal RemoteOperation(ISalesforceService service, SqlInsert statement)
        : base(service, statement)
      {
      }

      public string AssignmentRuleId { get; set; }

      public new SalesforceMetadataObject MdObject { get { return (SalesforceMetadataObject)base.MdObject; } }

      protected override SalesforceParametersFormatter Prepare(SqlInsert statement, IParameters parameters)
      {
        // A one-element array, reused for every row executed.
        sObjects = new sObject[1];

        if (HasReturning)
          returningFieldList = String.Join(",", Fields.Select(x => MdObject.GetField(x.Name).ApiName).Distinct().ToArray());

        return new SalesforceParametersFormatter(parameters, MdObject, statement);
      }

      protected override IResultSet ExecuteRemote(IParameters parameters)
      {
        sObjects[0] = Query.FormatSObject(parameters);

        var ids = Service.Create(sObjects, this.AssignmentRuleId);

        if (HasReturning)
        {
          if (IsIdReturning)
            return new IdResultSet<string>(Fields, ids.Length, ids);

          var qr = Service.Retrieve(returningFieldList, MdObject.ApiName, ids);
          // The records-affected count is the number of ids Create returned.
          return new RemoteResultSet(Service, MdObject, Fields, null, qr, ids.Length);
        }
        else
          return new StatisticsResultSet(ids.Length);
      }
    }

    #endregion
  }
}
