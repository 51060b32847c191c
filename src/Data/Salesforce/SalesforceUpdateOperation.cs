/*
 * Runs SQL UPDATE statements against Salesforce by turning each parameter row into an sObject and
 * sending it through the service's Update call with an optional assignment rule. The outer class
 * creates and keeps the nested remote operation. Prepare builds the list of fields to return
 * before execution. The single-row and bulk paths both go through SubmitBatch and then
 * CreateResultSet.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using Devart.Connectivity;
using Devart.Connectivity.Sql;
using Devart.Connectivity.Sql.Expressions;
using Devart.Data.Internal.PartnerService;

namespace Devart.Data.Salesforce
{
  #nullable disable

  internal sealed class QueryTimeoutException : Exception
  {
    internal QueryTimeoutException(string message, Exception inner)
      : base(message, inner)
    { }
  }

  internal sealed class InvalidQueryLocatorException : Exception
  {
    internal InvalidQueryLocatorException(string message, Exception inner)
      : base(message, inner)
    { }
  }

	internal sealed class SalesforceUpdateOperation : UpdateOperation<ISalesforceService, SalesforceParametersFormatter>
	{
		private RemoteOperation operation = null;

		internal SalesforceUpdateOperation(ISalesforceService service, SqlUpdate statement, string assignmentRuleId)
			: base(service, statement)
		{
			// The assignment rule ID is stored only if the remote operation already exists at this
			// point in construction.
			if (operation != null)
				operation.AssignmentRuleId = assignmentRuleId;
		}

    protected override IOperation CreateRemoteOperation(SqlUpdate statement)
    {
      this.operation = new RemoteOperation(this.Service, statement);
      return this.operation;
    }

    protected override bool IsAggregateRefreshResult
    { 
      get
      {
        return false;
      }
    }

    private sealed class RemoteOperation : UpdateOperation<ISalesforceService, SalesforceParametersFormatter>.RemoteOperationBase
    {
      private string idParameterName;
      private string returningFieldList;

      public string AssignmentRuleId { get; set; }

      public SalesforceMetadataObject MdObject
      {
        get { return (SalesforceMetadataObject)base.MdObject; }
      }

      internal RemoteOperation(ISalesforceService service, SqlUpdate statement)
        : base(service, statement)
      {
				// The first ID parameter names the parameter whose value becomes each record's Id,
				// so IdParams must hold at least one entry.
				this.idParameterName = IdParams[0];
			}

			protected override SalesforceParametersFormatter Prepare(SqlUpdate statement, IParameters parameters)
			{
				if (HasReturning)
					returningFieldList = string.Join(",", Fields.Select(x => MdObject.GetField(x.Name).ApiName).Distinct().ToArray());
				return new SalesforceParametersFormatter(parameters, MdObject, statement, Service.IgnoreBlankValues);
			}

      protected override IResultSet ExecuteRemote(IParameters parameters)
      {
				sObject data = Query.FormatSObject(parameters);
				data.Id = (string)parameters[idParameterName].Value;
        string[] ids = SubmitBatch(new sObject[] { data });
        return CreateResultSet(ids.Length, ids);
      }

      protected override IResultSet BulkExecuteRemote(IBulkParameters parameters)
      {
				int count = 0;
        List<string> ids = null;
				if (HasReturning)
					ids = new List<string>();
				int length = 0;
				// Rows are sent in batches of 200. For example, 450 rows produce two full batches
				// and a final batch of 50.
				sObject[] batch = new sObject[200];

				while (parameters.Next())
				{
					var data = Query.FormatSObject(parameters);
          data.Id = (string)parameters[idParameterName].Value;
          batch[length++] = data;
					if (length >= 200)
					{
						// The batch array is reused, and the next rows overwrite the slots already
						// sent.
						length = 0;
            var batchIds = SubmitBatch(batch);
            if (HasReturning)
							ids.AddRange(batchIds);
						// The count adds up the IDs the service returns, not the rows that were
						// read.
						count += batchIds.Length;
					}
				}
				if (length > 0)
				{
          // Trimming the array stops empty or stale slots from an earlier full batch from being
          // sent again.
          Array.Resize(ref batch, length);
          var batchIds = SubmitBatch(batch);
          if (HasReturning)
            ids.AddRange(batchIds);
          count += batchIds.Length;
				}

        return CreateResultSet(count, ids == null ? null : ids.ToArray());
			}

      string[] SubmitBatch(sObject[] batch) =>
        Service.Update(batch, AssignmentRuleId);

			IResultSet CreateResultSet(int recordsAffected, string[] ids)
			{
				// If there are returned IDs and no field list, only the IDs are returned.
				// Otherwise the records are fetched again by ID. Without returned IDs, only the
				// affected count is reported.
				if (HasReturning && ids != null && ids.Length > 0)
				{
					if (string.IsNullOrEmpty(returningFieldList))
						return new IdResultSet<string>(Fields, recordsAffected, ids);
					else
					{
            QueryResult result = Service.Retrieve(returningFieldList, MdObject.ApiName, ids);
            return new RemoteResultSet(Service, MdObject, Fields, null, result, recordsAffected);
          }
				}
				else if (Fields != null)
					return new StatisticsResultSet(recordsAffected, Fields);
				else
					return new StatisticsResultSet(recordsAffected);
			}
		}
	}
}
