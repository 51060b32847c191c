using System;
using System.Collections.Generic;
using System.IO;
using Devart.Data.Salesforce.Bulk;

namespace Devart.Data.Salesforce
{
  /// <summary>
  /// The Bulk API calls of the session (SalesforceService.Bulk.cs).
  /// </summary>
  internal partial interface ISalesforceService
  {
    /// <summary>
    /// Creates a Bulk API v1 job; csvContent makes its batches and results CSV instead of XML.
    /// </summary>
    BulkJob CreateJob(string objectName, BulkJobOperation operation, string externalIdFieldName, bool parallel, string assignmentRuleId, bool csvContent);

    BulkBatch CreateQueryBatch(BulkJob job, string soql);

    /// <summary>
    /// Reads the batch's state again, after a pause between polls.
    /// </summary>
    void UpdateBatch(BulkBatch batch);

    /// <summary>
    /// Reads the states of the job's batches into the batches of the dictionary (by id).
    /// </summary>
    void UpdateBatches(BulkJob job, Dictionary<string, BulkBatch> batches);

    void CloseJob(BulkJob job);

    string[] GetQueryBatchResultIds(BulkBatch batch);

    Stream GetQueryBatchResultStream(BulkBatch batch, string resultId);

    BulkBatchStream CreateBatchStream(BulkJob job, FieldHandle[] fields);

    BulkBatch PostBatch(BulkJob job, BulkBatchStream stream);

    /// <summary>
    /// The per-record results of a data batch, in input order: id, success, error message.
    /// </summary>
    void GetBatchResult(BulkBatch batch, Action<string, bool, string> onResult);

    /// <summary>
    /// Creates a Bulk API v2 ingest job from the JobV2Builder body.
    /// </summary>
    JobV2Info CreateJobV2(string body);

    BulkJobV2DataStream CreateJobV2DataStream(JobV2Info job, FieldHandle[] fields);

    void CloseJobV2DataStream(BulkJobV2DataStream stream);

    JobV2Info CloseV2Job(string jobId, string body);

    JobV2Info GetJobInfo(string jobId);

    void GetJobSuccessResult(JobV2Info job, Action<RecordResult> onResult, string idField, string externalIdField);

    void GetJobFailedResult(JobV2Info job, Action<RecordResult> onResult, string idField, string externalIdField);
  }
}
