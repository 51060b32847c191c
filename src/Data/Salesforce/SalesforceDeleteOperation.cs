/*
 * Deletes Salesforce records by Id. The first parameter of each row is taken as the record Id and
 * sent to the service's Delete, one at a time or in batches of up to 200 for bulk execution. The
 * affected counts returned by the service are added up into a statistics result set.
 */
using System;

using Devart.Connectivity;
using Devart.Connectivity.Sql;
using Devart.Connectivity.Sql.Expressions;

namespace Devart.Data.Salesforce
{
  internal sealed class SalesforceDeleteOperation : DeleteOperation<ISalesforceService, SalesforceParametersFormatter>
  {
    internal SalesforceDeleteOperation(ISalesforceService service, SqlDelete statement)
      : base(service, statement)
    { }

    protected override IOperation CreateRemoteOperation(SqlDelete statement)
    {
      return new RemoteOperation(Service, statement);
    }

    #region RemoteOperation

    private sealed class RemoteOperation : RemoteOperationBase
    {
      internal RemoteOperation(ISalesforceService service, SqlDelete statement)
        : base(service, statement)
      {
      }

      protected override SalesforceParametersFormatter Prepare(SqlDelete statement, IParameters parameters)
      {
        return new SalesforceParametersFormatter(parameters);
      }

      protected override IResultSet ExecuteRemote(IParameters parameters)
      {
        // Only the first parameter is read, and it must hold the Id as a string.
        string id = (string)parameters[0].Value;
        int affected = SubmitBatch(new string[] { id });

        return new StatisticsResultSet(affected);
      }

      protected override IResultSet BulkExecuteRemote(IBulkParameters parameters)
      {
        int index = 0;
        int affected = 0;
        // One buffer is reused across batches: after a full batch is sent, index resets and later
        // rows overwrite it. Example: 450 rows go out as 200, then 200, then a batch resized to
        // 50.
        string[] batch = new string[200];
        while (parameters.Next())
        {
          batch[index++] = (string)parameters[0].Value;
          if (index >= 200)
          {
            index = 0;
            affected += SubmitBatch(batch);
          }
        }
        if (index > 0)
        {
          Array.Resize(ref batch, index);
          affected += SubmitBatch(batch);
        }

        return new StatisticsResultSet(affected);
      }

      private int SubmitBatch(string[] batch)
      {
        return Service.Delete(batch);
      }
    }

    #endregion
  }
}
