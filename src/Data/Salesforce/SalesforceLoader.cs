/*
 * Streams rows set by the caller to a Salesforce object through one of three interchangeable back
 * ends chosen by BatchApi: Bulk API V1 batches, Bulk API V2 jobs, or SOAP create, update, upsert
 * and delete calls. Open resolves the table and column metadata into FieldHandle entries and
 * builds the back end. Each SetValue fills a shared row buffer, and NextRow passes that buffer
 * first to a duplicate checker and then to the back end. A chunk is submitted whenever either of
 * them asks for it or the row count reaches BatchSize. Close submits what remains, lets the bulk
 * back ends wait for server processing, and turns failed record counts into an exception;
 * GetResults then gives per-row status. Calls must run in the order Open, SetValue/NextRow, Close,
 * GetResults, and the option properties can change only while the loader is closed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text;
using System.Threading;
using System.Xml;
using Devart.Common;
using Devart.Connectivity;
using Devart.Data.Internal.PartnerService;
using Devart.Data.Salesforce.Bulk;

namespace Devart.Data.Salesforce;

/// <summary>
/// Provides the high-speed functionality for loading data from external sources to a Salesforce table.
/// </summary>
/// <example>
/// <code lang="C#">
/// SalesforceLoader loader = new SalesforceLoader();
/// loader.Connection = connection;
/// loader.TableName = "Account";
/// loader.Columns.Add("Name", SalesforceType.String);
/// loader.Columns.Add("Industry", SalesforceType.String);
/// loader.Open();
/// for (int i = 0; i &lt; 1000; i++)
/// {
///   loader["Name"] = "Account " + i;
///   loader["Industry"] = "Technology";
///   loader.NextRow();
/// }
/// loader.Close();
/// loader.Dispose();
/// </code>
/// </example>
[ResDescription("DbLoader_Description")]
[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
[SuppressMessage("Microsoft.Design", "CA1010:CollectionsShouldImplementGenericInterface", Justification = "Design issue")]
internal sealed class SalesforceLoader : DbLoader
{
    /// <summary>
    /// Contract each back end implements: Write buffers one row and returns true when the current
    /// chunk should be sent, setting rewrite when the row was not taken and must be offered again
    /// after Submit; Submit sends the chunk; Close finishes the work and reports failed records;
    /// GetResults is meant to be called after Close.
    /// </summary>
    private interface ILoader
    {
        bool Write(RowValue[] row, out bool rewrite);
        void Submit();
        /// <exception cref="SalesforceLoaderException">failedRecords > 0</exception>
        /// <exception cref="Exception">Other exceptions</exception>
        void Close(out int failedRecords);
        SalesforceLoaderResult[] GetResults();
    }

    /// <summary>
    /// Bulk API V1 back end: one job per loader and one batch per submitted CSV stream, with a
    /// BatchInfo kept for each posted batch so Close and GetResults can match server counts against
    /// the rows that were sent.
    /// </summary>
    private sealed class BulkLoader : ILoader
    {
        /// <summary>
        /// Pairs a posted batch with the number of rows counted for it, plus the error text and row
        /// id of a row the stream rejected while formatting; such a row is counted in RowCount but
        /// never reaches the server.
        /// </summary>
        private struct BatchInfo
        {
            internal readonly BulkBatch Batch;
            internal readonly int RowCount;
            internal readonly string FormatError;
            internal readonly string FailedRowId;

            internal BatchInfo(BulkBatch batch, int rowCount)
            {
                this.Batch = batch;
                this.RowCount = rowCount;
                this.FormatError = null;
                this.FailedRowId = null;
            }

            internal BatchInfo(BulkBatch batch, int rowCount, string formatError, string failedRowId)
                : this(batch, rowCount)
            {
                this.FormatError = formatError;
                this.FailedRowId = failedRowId;
            }

            /// <summary>
            /// A rejected row is recorded only through FormatError, so an empty error text means
            /// the batch had none.
            /// </summary>
            public bool HasFailedRow
            {
                get { return !String.IsNullOrEmpty(this.FormatError); }
            }
        }

        private SalesforceLoader parent;
        private BulkJob job;
        private BulkBatchStream batchStream;
        /// <summary>
        /// Kept in submission order; GetResults fills the results array in this order.
        /// </summary>
        private List<BatchInfo> batches;
        
        public BulkLoader(SalesforceLoader parent, string assignmentRuleId)
        {
            this.parent = parent;
            this.batches = new List<BatchInfo>();
            // The job is created as soon as this back end is built in Open, using the object's API
            // name, the operation mapped from Mode, and the external id field only when a column
            // was marked as one.
            this.job = parent.service.CreateJob(((SalesforceMetadataObject)parent.mdObject).ApiName, ModeToOperation(parent.mode), (parent.mdExternalId != null) ? ((SalesforceMetadataField)parent.mdExternalId).ApiName : null,
                parent.parallelBatchProcessing, assignmentRuleId, false);
        }

        public bool Write(RowValue[] row, out bool rewrite)
        {
            rewrite = false;
            // The first row of a fresh stream is always accepted even if it alone exceeds
            // BufferSize, so a single oversized row is still sent rather than rejected again on
            // every retry.
            bool forceWrite = batchStream == null;
            if (this.batchStream == null)
            {
                // A stream is opened lazily on the first row after each Submit, so every batch
                // starts with its own CSV header.
                this.batchStream = parent.service.CreateBatchStream(this.job, parent.fields);
                this.batchStream.WriteHeader();
            }
            batchStream.Write(row);
            // A row that failed formatting is dropped from the stream, but the stream keeps its
            // error, and the return value below asks the caller to submit at once so each batch
            // carries at most one rejected row.
            if (batchStream.FailedRow)
                batchStream.RejectRow();
            else if (batchStream.BytesWritten > parent.BufferSize && !forceWrite)
            {
                rewrite = true;
                batchStream.RejectRow();
            }
            else
                batchStream.AcceptRow();
            // True tells NextRow to submit now: either the stream has reached BufferSize or it
            // holds a rejected row.
            return batchStream.BytesWritten >= parent.BufferSize || batchStream.FailedRow;
        }

        public void Submit()
        {
            // Nothing is posted when no row was written since the last Submit.
            if (this.batchStream != null)
            {
                try
                {
                    BulkBatch batch = this.parent.service.PostBatch(job, this.batchStream);
                    // parent.rowsInBatch still includes the rejected row, because NextRow counted
                    // it when rewrite came back false.
                    if (batchStream.FailedRow)
                        batches.Add(new BatchInfo(batch, this.parent.rowsInBatch, batchStream.FormatError, batchStream.RowId));
                    else
                        batches.Add(new BatchInfo(batch, this.parent.rowsInBatch));
                }
                finally
                {
                    // Clearing the stream in finally means a failed post still starts a fresh
                    // stream on the next Write instead of reusing this one.
                    this.batchStream = null;
                }
            }
        }

        /// <exception cref="SalesforceLoaderException">failedRecords > 0</exception>
        /// <exception cref="Exception">Other exceptions</exception>
        public void Close(out int failedRecords)
        {
            // The job is closed before polling, so the server stops waiting for further batches.
            this.parent.service.CloseJob(this.job);

			// Maps batch ids to the posted batches so UpdateBatches can refresh their states in
			// place; Dictionary.Add throws if an id repeats.
			Dictionary<string, BulkBatch> batchCashe = new Dictionary<string, BulkBatch>(batches.Count);
			for (int i = 0; i < batches.Count; i++)
			{
				BulkBatch batch = batches[i].Batch;
				batchCashe.Add(batch.ID, batch);
			}
			
			bool error = false;
            int recordsProcessed = 0;
            string errorMessage = "";

            // Polls until every batch is in a final state (Completed, Failed or NotProcessed),
            // sleeping UpdateStatusInterval milliseconds between rounds; the totals are reset to
            // zero each round, so only the last, complete pass counts.
            while (true)
            {
				this.parent.service.UpdateBatches(job, batchCashe);
	
	            bool waitBatch = false;
				recordsProcessed = failedRecords = 0;
				int batchIndex = -1;
				foreach (BulkBatch batch in batchCashe.Values)
	            {
		            // Pairs each batch from the dictionary with the BatchInfo at the same position
		            // in batches.
		            var internalInfo = batches[++batchIndex];

		            BulkBatchState state = batch.State;
		            // The first batch that is still queued or in progress ends this pass early;
		            // the partial totals are thrown away when the next pass resets them.
		            waitBatch = state is not BulkBatchState.Completed and not BulkBatchState.Failed and not BulkBatchState.NotProcessed;
		            if (waitBatch)
			            break;

		            recordsProcessed += batch.RecordsProcessed;
		            failedRecords += batch.RecordsFailed;
		            bool isError = state == BulkBatchState.Failed || state == BulkBatchState.NotProcessed;
		            string message = batch.StateMessage;
		            
		            // A rejected row never reached the server, so it is added to failedRecords
		            // here.
		            if (internalInfo.HasFailedRow)
		            {
			            failedRecords += 1;
			            // When a batch held nothing but the rejected row, the server receives no
			            // records and fails it with a 'Records not found' message; the rejected
			            // row already accounts for that failure, so it is not treated as a batch
			            // error.
			            if (state == BulkBatchState.Failed && batch.RecordsProcessed == 0 && batch.RecordsFailed == 0 && message.Contains("Records not found"))
			            {
				            isError = false;
				            message = null;
			            }
		            }

		            // Errors and messages from all batches are combined into one exception after
		            // polling; failedRecords by itself does not throw here and is reported by the
		            // loader's Close.
		            error |= isError;
		            if (!String.IsNullOrEmpty(message))
			            errorMessage += (String.IsNullOrEmpty(errorMessage) ? "" : ", ") + message;
	            }

	            if (waitBatch)
		            System.Threading.Thread.Sleep(parent.updateStatusInterval);
	            else
		            break;
            }

            // Raised for any Failed or NotProcessed batch not excused above, even when
            // failedRecords is zero.
            if (error)
                throw new Exception(String.Format("Not all batches were completed successfully{0}", String.IsNullOrEmpty(errorMessage) ? "." : ": " + errorMessage));
        }

        /// <summary>
        /// Builds one result per counted row, in the order rows were written across batches, and
        /// refuses to run while any batch is still unfinished.
        /// </summary>
        public SalesforceLoaderResult[] GetResults()
        {
            for (int i = 0; i < batches.Count; i++)
            {
                var batch = batches[i].Batch;
                var state = batch.State;
                if (state != BulkBatchState.Completed && state != BulkBatchState.Failed && state != BulkBatchState.NotProcessed)
                    throw new InvalidOperationException(SalesforceRes.GetString(SalesforceRes.SalesforceLoaderGetResultsInvalidBatch));
            }

            // Sized by rowsTotal, which counts every row NextRow took, rejected ones included.
            SalesforceLoaderResult[] results = new SalesforceLoaderResult[parent.rowsTotal];
            for (int i = 0, rIndex = 0; i < batches.Count; i++)
            {
                var batch = batches[i];
                // Example: a batch of 100 counted rows with one rejected row is complete when the
                // server reports 99 processed, since 99 + 1 = 100.
                int recordsCount = batch.HasFailedRow ? batch.Batch.RecordsProcessed + 1 : batch.Batch.RecordsProcessed;
                if (recordsCount == batch.RowCount)
                {
                    // Server results for the processed records come first, and the rejected row is
                    // then appended as the last entry for this batch.
                    if (batch.Batch.RecordsProcessed > 0)
                        this.parent.service.GetBatchResult(batch.Batch, (id, success, errorText) => results[rIndex++] = new SalesforceLoaderResult() { Id = id, Success = success, ErrorText = errorText });
                    if (batch.HasFailedRow)
                        results[rIndex++] = new SalesforceLoaderResult() { Id = batch.FailedRowId, Success = false, ErrorText = batch.FormatError };
                }
                else if (!String.IsNullOrEmpty(batch.Batch.StateMessage))
                {
                    // count is the results index just past this batch's rows.
                    int count = batch.RowCount + rIndex;
                    while (rIndex < count)
                        results[rIndex++] = new SalesforceLoaderResult() { Id = null, Success = false, ErrorText = batch.Batch.StateMessage };
                }
            }
            return results;
        }
    }

    /// <summary>
    /// Bulk API V2 back end: each submitted chunk becomes its own ingest job, and the ids written
    /// for each row are remembered so results of non-insert operations can be put back in write
    /// order.
    /// </summary>
    private sealed class BulkV2Loader : ILoader
    {
        /// <summary>
        /// Per-job bookkeeping: the primary and external id values of each accepted row in write
        /// order, plus the job info and row count set when the job's upload is finished.
        /// </summary>
        private class JobState
        {
            public JobState()
            {
                Ids = new List<string>();
                ExternalIds = new List<string>();
            }

            public JobV2Info Job { get; set; }
            public int RowCount { get; private set; }
            public List<string> Ids { get; private set; }
            public List<string> ExternalIds { get; private set; }

            public void Close(JobV2Info job, int rowCount)
            {
                Job = job;
                RowCount = rowCount;
            }
        }

        /// <summary>
        /// Byte limit for one job's upload. This back end uses it in place of the loader's
        /// BufferSize, and row counts never split a V2 job because useBatchSize is false.
        /// </summary>
        private const int BufferSize = 99614720;

        private SalesforceLoader parent;
        private List<JobState> jobs;
        private JobState job;
        private JobV2Info jobInfo;
        private BulkJobV2DataStream jobDataStream;
        private string jobBody;

        private FieldHandle idField;
        private FieldHandle externaIdField;

        public BulkV2Loader(SalesforceLoader parent, string assignmentRuleId)
        {
            this.parent = parent;
            this.jobs = new List<JobState>();
            JobV2Builder jobBuilder = new JobV2Builder(((SalesforceMetadataObject)parent.mdObject).ApiName, ModeToV2Operation(parent.mode));
            jobBuilder.ColumnDelimiter = CsvColumnDelimiter.Comma;
            jobBuilder.LineEnding = CsvLineEnding.CrLf;
            jobBuilder.ExternalIdFieldName = parent.mdExternalId != null ? ((SalesforceMetadataField)parent.mdExternalId).ApiName : null;
            jobBuilder.AssignmentRuleId = !String.IsNullOrEmpty(assignmentRuleId) ? assignmentRuleId : null;
            // The job definition is formatted once here and reused for every job created in Write.
            jobBody = jobBuilder.Format();

            // SingleOrDefault yields null when no column is the primary key or external id, and
            // throws if more than one column is flagged.
            idField = parent.fields.SingleOrDefault(x => x.IsPrimary);
            externaIdField = parent.fields.SingleOrDefault(x => x.IsExternalId);
        }

        public bool Write(RowValue[] row, out bool rewrite)
        {
            rewrite = false;
            // As in the V1 back end, the first row of a new job is always accepted, so an
            // oversized row is sent in a job of its own.
            bool forceWrite = jobDataStream == null;
            if (jobDataStream == null)
            {
                // A new job and data stream are created lazily for the first row after each
                // Submit.
                jobInfo = parent.service.CreateJobV2(jobBody);
                jobDataStream = parent.service.CreateJobV2DataStream(jobInfo, parent.fields);
                jobDataStream.WriteHeader();
                job = new JobState();
			}
			jobDataStream.Write(row);
			if (jobDataStream.BytesWritten > BufferSize && !forceWrite)
			{
				rewrite = true;
				jobDataStream.RejectRow();
			}
			else
			{
				jobDataStream.AcceptRow();
                // Ids are recorded only for accepted rows, so each list lines up with the rows the
                // job actually received.
                if (idField != null)
					job.Ids.Add(jobDataStream.RowId);
                if (externaIdField != null)
					job.ExternalIds.Add(jobDataStream.ExternalId);				
			}            
            // Returns true only when the byte limit is reached; this stream has no rejected-row
            // state to report.
            return jobDataStream.BytesWritten >= BufferSize;
        }

        public void Submit()
        {
            if (jobDataStream != null)
            {
                try
                {
                    // The upload stream is finished before the job is stored; rowsInBatch becomes
                    // the job's RowCount, which GetResults compares with the server's processed
                    // count.
                    parent.service.CloseJobV2DataStream(this.jobDataStream);
                    job.Close(jobInfo, parent.rowsInBatch);
                    this.jobs.Add(job);    
                }
                finally
                {
                    this.jobDataStream = null;
                }
            }
        }

        /// <summary>
        /// Closes every job, waits for each to finish, and throws if any failed or aborted job
        /// reported an error message; otherwise failedRecords carries the summed per-record
        /// failures.
        /// </summary>
        public void Close(out int failedRecords)
        {
            failedRecords = 0;
            string errorMessage = "";

            int i = 0;
            while (i < jobs.Count)
            {
                var job = jobs[i++];
                // Each job's upload is marked complete, and the returned info replaces the stored
                // one so the state checks below start from the server's view.
                job.Job = parent.service.CloseV2Job(job.Job.Id, JobV2Builder.FormatClose(false));
            }

            i = 0;
            // Works through the jobs in order and advances only once the current job is Aborted,
            // JobComplete or Failed; an unfinished job is re-read and, if still running, the
            // thread sleeps UpdateStatusInterval milliseconds before reading it again.
            while (i < jobs.Count)
            {
                var job = jobs[i];
                switch (job.Job.State)
                {
                    case JobV2State.Aborted:
                    case JobV2State.JobComplete:
                    case JobV2State.Failed:
                        i++;
                        break;

                    default:
                        job.Job = parent.service.GetJobInfo(job.Job.Id);
                        switch (job.Job.State)
                        {
                            case JobV2State.Aborted:
                            case JobV2State.JobComplete:
                            case JobV2State.Failed:
                                break;
                            default:
                                Thread.Sleep(parent.updateStatusInterval);
                                break;
                        }
                        break;
                }
            }

            i = 0;
            while (i < jobs.Count)
            {
                var job = jobs[i++];
                var state = job.Job.State;
                // Failed-record counts are summed from every job; only the error messages of
                // failed and aborted jobs are collected.
                failedRecords += job.Job.NumberRecordsFailed;
                if ((state == JobV2State.Failed || state == JobV2State.Aborted) && !String.IsNullOrEmpty(job.Job.ErrorMessage))
                    errorMessage += (String.IsNullOrEmpty(errorMessage) ? "" : ", ") + job.Job.ErrorMessage;
            }
            
            // Any message from a failed or aborted job raises a general exception, which the
            // loader's Close wraps as a SalesforceException.
            if (!String.IsNullOrEmpty(errorMessage))
                throw new Exception(String.Format("Not all batches were completed successfully{0}", String.IsNullOrEmpty(errorMessage) ? "." : ": " + errorMessage));
        }

        /// <summary>
        /// Collects results job by job into an array of rowsTotal entries; every job must already
        /// be in a final state.
        /// </summary>
        public SalesforceLoaderResult[] GetResults()
        {
            for (int i = 0; i < jobs.Count; i++)
            {
                if (jobs[i].Job.State != JobV2State.JobComplete && jobs[i].Job.State != JobV2State.Failed &&
                    jobs[i].Job.State != JobV2State.Aborted)
                    throw new InvalidOperationException(SalesforceRes.GetString(SalesforceRes.SalesforceLoaderGetResultsInvalidBatch));
            }

            SalesforceLoaderResult[] results = new SalesforceLoaderResult[parent.rowsTotal];
            
            int rIndex = 0;
            for (int i = 0; i < jobs.Count; i++)
            {
                var jobInfo = jobs[i].Job;
                List<RecordResult> batchResult = new List<RecordResult>();
                
                // Success and failure results are fetched separately, each only when the job's
                // counts say there are any, so the list holds successes before failures.
                if (jobInfo.NumberRecordsProcessed > 0)
                {
                    if (jobInfo.NumberRecordsProcessed > jobInfo.NumberRecordsFailed)
                    {
                        this.parent.service.GetJobSuccessResult(
                            jobInfo,
                            result => { batchResult.Add(result); },
                            idField != null ? idField.Name : null,
                            externaIdField != null ? externaIdField.Name : null);
                    }
                    if (jobInfo.NumberRecordsFailed > 0)
                    {
                        this.parent.service.GetJobFailedResult(
                            jobInfo,
                            result => { batchResult.Add(result); },
                            idField != null ? idField.Name : null,
                            externaIdField != null ? externaIdField.Name : null);
                    }
                }

                // Rows the server did not process are padded with failure entries carrying the job
                // error or a default text. Example: RowCount 500 with 480 processed adds 20 such
                // entries.
                if (jobs[i].RowCount > jobInfo.NumberRecordsProcessed)
                {
                    int count = jobs[i].RowCount - jobInfo.NumberRecordsProcessed;
                    string errorText = !string.IsNullOrEmpty(jobInfo.ErrorMessage) ? jobInfo.ErrorMessage : "Unprocessed record.";
                    while (count-- > 0)
                    {
                        batchResult.Add(new RecordResult() { Id = null, Success = false, ErrorText = errorText });
                    }                    
                }

                // For Insert, results stay in fetched order (successes, failures, padding). For
                // other modes they are reordered against the ids recorded at write time, falling
                // back to fetched order when the reordering yields nothing.
                SalesforceLoaderResult[] unorderedResult = parent.Mode != SalesforceLoaderMode.Insert ? ProcessJobUnorderedRecords(jobs[i], batchResult) : null;
                if (unorderedResult != null && unorderedResult.Length > 0)
                {
                    unorderedResult.CopyTo(results, rIndex);
                    rIndex = rIndex + unorderedResult.Length;
                }
                else
                {
                    foreach (var result in batchResult)
                        results[rIndex++] = new SalesforceLoaderResult { Id = !String.IsNullOrEmpty(result.Id) ? result.Id : result.OriginalId, Success = result.Success, ErrorText = result.ErrorText };
                }
            }
            return results;
        }

        /// <summary>
        /// Walks the row ids in write order and takes the first result whose id, or external id for
        /// Upsert, matches while ignoring case. Each match is removed so a repeated id matches the
        /// next result, and results that no row matched are appended at the end.
        /// </summary>
        private SalesforceLoaderResult[] ProcessJobUnorderedRecords(JobState state, List<RecordResult> jobResult)
        {
            SalesforceLoaderResult[] results = new SalesforceLoaderResult[jobResult.Count];

            bool isExternalId = parent.Mode == SalesforceLoaderMode.Upsert;
            var ids = isExternalId ? state.ExternalIds : state.Ids;

            RecordResult result = null;
            int rIndex = 0;

            try
            {
                // A row whose recorded id is null or empty never matches; its result falls to the
                // trailing loop.
                foreach (var orgId in ids)
                {
                    if (isExternalId)
                        result = jobResult.FirstOrDefault(x => !String.IsNullOrEmpty(orgId) && orgId.Equals(x.ExternalId, StringComparison.OrdinalIgnoreCase));
                    else
                        result = jobResult.FirstOrDefault(x => !String.IsNullOrEmpty(orgId) && (orgId.Equals(x.Id, StringComparison.OrdinalIgnoreCase) || orgId.Equals(x.OriginalId, StringComparison.OrdinalIgnoreCase)));

                    if (result != null)
                    {
                        results[rIndex++] = new SalesforceLoaderResult { Id = !String.IsNullOrEmpty(result.Id) ? result.Id : result.OriginalId, Success = result.Success, ErrorText = result.ErrorText };
                        jobResult.Remove(result);
                    }
                }
                foreach (var res in jobResult)
                    results[rIndex++] = new SalesforceLoaderResult() { Id = !String.IsNullOrEmpty(res.Id) ? res.Id : res.OriginalId, Success = res.Success, ErrorText = res.ErrorText };
            }
            catch
            {
            }
            return results;
        }

        /// <summary>
        /// Same mapping as ModeToOperation but to the V2 operation enum; any other mode is rejected
        /// when the back end is built in Open.
        /// </summary>
        private static BulkV2Operation ModeToV2Operation(SalesforceLoaderMode mode)
        {
            switch (mode)
            {
                case SalesforceLoaderMode.Insert:
                    return BulkV2Operation.Insert;
                case SalesforceLoaderMode.Delete:
                    return BulkV2Operation.Delete;
                case SalesforceLoaderMode.Update:
                    return BulkV2Operation.Update;
                case SalesforceLoaderMode.Upsert:
                    return BulkV2Operation.Upsert;
                case SalesforceLoaderMode.HardDelete:
                    return BulkV2Operation.HardDelete;
                default:
                    throw new NotSupportedException(String.Format("Loader mode '{0}' is not supported.", mode));
            }
        }
    }

    /// <summary>
    /// SOAP back end: rows become sObject records held in memory and sent by create, update, upsert
    /// or delete calls of at most BATCH_SIZE records. Results accumulate in call order, and Close
    /// makes no server call.
    /// </summary>
    private sealed class SoapLoader : ILoader
    {
        /// <summary>
        /// Maximum records per SOAP call; Write asks for a submit once this many are held.
        /// </summary>
        private const int BATCH_SIZE = 200;

        private SalesforceLoader parent;
        private List<sObject> batch;
        private SalesforceLoaderMode mode;
        private List<SalesforceLoaderResult> results;
        private int failedRecords;
        private string assignmentRuleId;
        /// <summary>
        /// Running total of the text lengths of field values in the held batch, compared with the
        /// loader's BufferSize and reset by Submit.
        /// </summary>
        private int bufferSize;
        private bool ignoreBlankValues;

        /// <summary>
        /// Error text and id of a row whose value could not be formatted; Submit turns it into a
        /// failed result after the batch results and then clears it.
        /// </summary>
        private string formatError;
        private string failedRowId;

        public SoapLoader(SalesforceLoader parent, string assignmentRuleId)
        {
            this.parent = parent;
            this.mode = parent.mode;
            this.results = new List<SalesforceLoaderResult>();
            this.batch = new List<sObject>();
            this.bufferSize = 0;
            this.assignmentRuleId = assignmentRuleId;
            // Read once at construction, so a change to the service setting while the loader is
            // open does not apply.
            this.ignoreBlankValues = parent.service.IgnoreBlankValues;
        }

        public bool Write(RowValue[] row, out bool rewrite)
        {
            rewrite = false;
            XmlDocument doc = new XmlDocument();
            List<XmlElement> fields = null;
            List<string> nullFields = null;
            string id = null;
            formatError = null;
            failedRowId = null;

            try
            {
	            for (int i = 0; i < row.Length; i++)
	            {
		            RowValue rowValue = row[i];
		            // Columns never given a value in SetValue are left out of the record entirely.
		            if (!rowValue.IsSet)
			            continue;
		            FieldHandle fieldHandle = parent.fields[i];
		            // A null value is either skipped when the service ignores blank values, or
		            // listed in fieldsToNull so the server clears that field.
		            if (BulkBatchStream.IsNull(rowValue.Value, fieldHandle))
		            {
			            if (ignoreBlankValues)
				            continue;
			            if (nullFields == null) 
				            nullFields = new List<string>();
			            nullFields.Add(fieldHandle.Name);
		            }
		            else if (fieldHandle.IsPrimary)
		            {
			            id = rowValue.Value.ToString();
		            }
		            else
		            {
			            if (fields == null)
				            fields = new List<XmlElement>();
			            XmlElement elem = null;
			            // A reference column is written as a relationship element holding the
			            // referenced object type and the lookup field value, so the server can
			            // resolve the parent record by that field.
			            if (fieldHandle.IsReference)
			            {
				            elem = doc.CreateElement(fieldHandle.RelationName);
				            XmlElement typeElem = doc.CreateElement("type");
				            typeElem.InnerText = fieldHandle.ReferencedObject;
				            elem.AppendChild(typeElem);
				            XmlElement refElem = doc.CreateElement(fieldHandle.ReferencedField);
				            refElem.InnerText = String.Format("{0}", rowValue.Value);
				            elem.AppendChild(refElem);
				            bufferSize += elem.InnerXml.Length;                
			            }
			            else
			            {
				            elem = doc.CreateElement(fieldHandle.Name);
				            elem.InnerText = BulkBatchStream.FormatValue(rowValue.Value, fieldHandle, false);
				            bufferSize += elem.InnerText.Length;
			            }
			            fields.Add(elem);
		            }
	            }

	            sObject record = new sObject();
	            record.type = ((SalesforceMetadataObject)parent.mdObject).ApiName;
	            record.Id = id;
	            if (fields != null)
		            record.Any = fields.ToArray();
	            if (nullFields != null)
		            record.fieldsToNull = nullFields.ToArray();
	            // A record that would push the held size past BufferSize is not added while the
	            // batch already has records; the caller submits and offers the row again. The
	            // first record of a batch is always added.
	            if (bufferSize > parent.BufferSize && batch.Count > 0)
		            rewrite = true;
	            else
		            batch.Add(record);
	            // Example: 200 held records, or a held size at or above BufferSize, returns true
	            // and triggers Submit.
	            return batch.Count >= BATCH_SIZE || !(bufferSize < parent.BufferSize);
            }
            catch (FormatException e)
            {
                formatError = e.Message;
                failedRowId = id;
                return true;
            }
        }

        public void Submit()
        {
            // The batch is copied and cleared before the call, so a failing call does not leave
            // these records to be sent again.
            sObject[] records = batch.ToArray();
            batch.Clear();
            this.bufferSize = 0;
            if (records.Length > 0)
            {
                // Each result becomes one entry that keeps only the first error message;
                // failedRecords counts the unsuccessful results.
                if (mode == SalesforceLoaderMode.Insert || mode == SalesforceLoaderMode.Update)
                {
                    SaveResult[] res = mode == SalesforceLoaderMode.Insert ? this.parent.service.Create(assignmentRuleId, records) : this.parent.service.Update(assignmentRuleId, records);
                    foreach (SaveResult r in res)
                    {
                        SalesforceLoaderResult result = new SalesforceLoaderResult { Id = r.id, Success = r.success };
                        if (r.errors != null && r.errors.Length > 0)
                            result.ErrorText = r.errors[0].message;
                        this.results.Add(result);
                        if (!r.success)
                            this.failedRecords++;
                    }
                }
                else if (mode == SalesforceLoaderMode.Upsert)
                {
                    UpsertResult[] res = this.parent.service.Upsert(((SalesforceMetadataField)this.parent.mdExternalId).ApiName, assignmentRuleId, records);
                    foreach (UpsertResult r in res)
                    {
                        SalesforceLoaderResult result = new SalesforceLoaderResult { Id = r.id, Success = r.success };
                        if (r.errors != null && r.errors.Length > 0)
                            result.ErrorText = r.errors[0].message;
                        this.results.Add(result);
                        if (!r.success)
                            this.failedRecords++;
                    }
                }
                else if (mode == SalesforceLoaderMode.Delete || mode == SalesforceLoaderMode.HardDelete)
                {
                    DeleteResult[] res = this.parent.service.Delete(records);
                    foreach (DeleteResult r in res)
                    {
                        SalesforceLoaderResult result = new SalesforceLoaderResult { Id = r.id, Success = r.success };
                        if (r.errors != null && r.errors.Length > 0)
                            result.ErrorText = r.errors[0].message;
                        this.results.Add(result);
                        if (!r.success)
                            this.failedRecords++;
                    }
                }
            }
            // A format-failed row is added after the results of the records sent with it.
            if (!String.IsNullOrEmpty(formatError))
            {
                SalesforceLoaderResult result = new SalesforceLoaderResult { Id = failedRowId, Success = false, ErrorText = formatError };
                this.results.Add(result);
                this.failedRecords++;
                formatError = null;
                failedRowId = null;
            }
        }

        /// <exception cref="SalesforceLoaderException">failedRecords > 0</exception>
        /// <exception cref="Exception">Other exceptions</exception>
        public void Close(out int failedRecords)
        {
            // Only reports the counter; the SOAP calls already finished during Submit.
            failedRecords = this.failedRecords;
        }

        public SalesforceLoaderResult[] GetResults()
        {
            return results.ToArray();
        }
    }
    
    /// <summary>
    /// Tracks id values within the current chunk. A repeated external id value forces an early
    /// submit, and when counting is enabled, more than Max repeats in Id or Reference columns does
    /// too. Reset clears both after each submit.
    /// </summary>
    private class DuplicatHandler
    {
        /// <summary>
        /// Limit on the extra occurrences summed over all id values. Example: one value seen 13
        /// times gives 12 extra, which exceeds 11.
        /// </summary>
        private const int Max = 11;

        private bool isEnable;
        private List<int> indexes;

        private Dictionary<object, int> duplicateIds;
        
        private int extrIdIndex;
        private HashSet<object> duplicateExtrIds;

        /// <summary>
        /// enable controls only the Id/Reference counting; the external id check runs whenever
        /// AddExtrenalId was called.
        /// </summary>
        public DuplicatHandler(bool enable)
        {            
            this.isEnable = enable;
            this.indexes = new List<int>();
            this.duplicateIds = new Dictionary<object, int>();
            this.extrIdIndex = -1;
            this.duplicateExtrIds = new HashSet<object>();
        }

        public void AddId(int index)
        {
            if (isEnable)
                this.indexes.Add(index); 
        }

        /// <summary>
        /// Only one external id column is tracked; Open calls this for the first column marked
        /// ExternalId.
        /// </summary>
        public void AddExtrenalId(int index)
        {
            this.extrIdIndex = index;
        }
        
        /// <exception cref="SalesforceLoaderDuplicateIdException"></exception>
        public bool Write(RowValue[] row) 
        {
            // Returning true makes NextRow submit the current chunk and retry the row. The
            // repeated value was not added, so the retry after Reset records it in the new chunk.
            if (extrIdIndex > -1)
            {
                var value = row[extrIdIndex];
                if (value.IsSet && value.Value != null && value.Value != System.DBNull.Value)
				{
					if (!this.duplicateExtrIds.Add(value.Value))
                        return true;//Write batch error
                }
            }            

            if (!isEnable)
				return false;

			// Counts are taken before the threshold check, so a row that triggers the submit is
			// counted again when it is retried after Reset.
			foreach (var index in this.indexes)
			{
				var value = row[index];
				if (!value.IsSet || value.Value == null || value.Value == System.DBNull.Value)
					continue;
				if (!this.duplicateIds.ContainsKey(value))
					this.duplicateIds.Add(value, 1);
				else
					this.duplicateIds[value] = ++this.duplicateIds[value];
			}

			// Sums the occurrences beyond the first for every value seen in this chunk.
			int count = 0;
			foreach (var value in this.duplicateIds)
			{
				if (value.Value > 1)
					count += value.Value - 1;
			}
			return count > Max;
		}

        public void Reset()
        {
            if (this.duplicateIds.Count > 0)
                this.duplicateIds.Clear();

            if (this.duplicateExtrIds.Count > 0)
                this.duplicateExtrIds.Clear();
        }
    }    

    /// <summary>
    /// Default row count per submitted chunk, applied only when useBatchSize is true.
    /// </summary>
    private const int DefaultBatchSize = 5000;
    /// <summary>
    /// Milliseconds slept between status polls in the bulk back ends.
    /// </summary>
    private const int DefaultUpdateStatusInterval = 1000;
    /// <summary>
    /// Upper bound for BufferSize and also its default; the BufferSize setter rejects larger
    /// values.
    /// </summary>
    private const int MaxBufferSize = 10485760;

    private int batchSize;
    /// <summary>
    /// False for BulkV2, whose jobs are split by bytes only.
    /// </summary>
    private bool useBatchSize;
    private int updateStatusInterval;
    private bool parallelBatchProcessing;
    private SalesforceLoaderMode mode;
    private SalesforceLoaderBatchApi batchApi;

    /// <summary>
    /// Set by Open (and by CreateColumns) and cleared by Dispose; GetResults treats a null service
    /// as a loader that was never opened.
    /// </summary>
    private ISalesforceService service;
    private IMetadataObject mdObject;
    /// <summary>
    /// One handle per column, in column order; row values are matched to these handles by index.
    /// </summary>
    private FieldHandle[] fields;
    private IMetadataObjectField mdExternalId;

    private ILoader loaderImpl;

    /// <summary>
    /// Shared value buffer reused for every row: SetValue fills it, and NextRow resets each entry
    /// once the row is taken.
    /// </summary>
    private RowValue[] row;
    /// <summary>
    /// Rows counted in the chunk not yet submitted, including rows rejected during formatting.
    /// </summary>
    private int rowsInBatch;
    /// <summary>
    /// Rows counted since Open; it sizes the results array and gives the success count in the Close
    /// exception.
    /// </summary>
    private int rowsTotal;

    private string assignmentRuleId;

    private DuplicatHandler duplicateHandler;

    public SalesforceLoader()
      : this(String.Empty)
    {
    }

    public SalesforceLoader(string tableName)
      : this(tableName, null, true)
    {
    }

    public SalesforceLoader(string tableName, SalesforceConnection connection)
      : this(tableName, connection, true)
    {
    }

    /// <summary>
    /// useBulkApi selects BulkV1 when true and SOAP when false; BulkV2 can only be chosen through
    /// BatchApi.
    /// </summary>
    public SalesforceLoader(string tableName, SalesforceConnection connection, bool useBulkApi)
    {
      loaderBufferSize = MaxBufferSize;
      this.batchSize = DefaultBatchSize;
      this.updateStatusInterval = DefaultUpdateStatusInterval;
      this.parallelBatchProcessing = true;
      this.mode = SalesforceLoaderMode.Insert;

      TableName = tableName;
      Connection = connection;
      if (useBulkApi)
          this.batchApi = SalesforceLoaderBatchApi.BulkV1;
      else
          this.batchApi = SalesforceLoaderBatchApi.Soap;
    }

	/// <summary>
	/// Specifies the operation performed by the loader.
	/// </summary>
	/// <remarks>
	/// <para>Copies the data from the data source to the Salesforce table specified in the <see cref="TableName"/> property. The table 
	/// must exist in the database. </para>
	/// <para> Allows you to add the new rows to the destination table and update the destination table when the data source columns match
	/// the primary keys or unique indexes in the destination table or to delete rows in the destination table when the data source columns match
	/// the primary keys or unique indexes in the destination table. You should use the <see cref="DbLoader.Columns"/> property to 
	/// specify the matching columns. </para> 
	/// </remarks>
	[ResDescription("SalesforceLoader_Mode"), Category("Options"), DefaultValue(SalesforceLoaderMode.Insert)]
    public SalesforceLoaderMode Mode
    {
      get { return this.mode; }
      set 
      {
        EnsureClosed("Mode");
        this.mode = value; 
      }
    }

	/// <summary>
	/// Specifies which API use to batch records for sending to Salesforce service.
	/// </summary>
	/// <remarks>
	/// <para>The <see cref="SalesforceLoaderBatchApi.Soap"/> works with smaller chunks of records and <see cref="SalesforceLoaderBatchApi.BulkV1"/> works
	/// with large chunks to reduce communications with the service to improve performance.</para>
	/// <para>Sometimes Salesforce service can reject batch just because of one record in such a case you should use SOAP API.</para>
	/// </remarks>
	[ResDescription("SalesforceLoader_BatchApi"), Category("Options"), DefaultValue(SalesforceLoaderBatchApi.BulkV1)]
    public SalesforceLoaderBatchApi BatchApi
    {
        get { return this.batchApi; }
        set
        {
            EnsureClosed("BatchApi");
            this.batchApi = value;
        }
    }

	/// <summary>
	/// Specifies whether the data batch size.
	/// </summary>
	/// <remarks>
	/// <para>The BatchSize is valid only for the <see cref="SalesforceLoaderBatchApi.BulkV1"/>.</para>
	/// </remarks>
	[ResDescription("SalesforceLoader_BatchSize"), Category("Options"), DefaultValue(DefaultBatchSize)]
    public int BatchSize
    {
      get { return this.batchSize; }
      set 
	  {
		EnsureClosed("BatchSize");
        this.batchSize = value; 
      }
    }

    /// <summary>
    /// Specifies whether the data status interval.
    /// </summary>
    /// <remarks>
    /// <para>The UpdateStatusInterval is valid only for the <see cref="SalesforceLoaderBatchApi.BulkV1"/>.</para>
    /// </remarks>
    [ResDescription("SalesforceLoader_UpdateStatusInterval"), Category("Options"), DefaultValue(DefaultUpdateStatusInterval)]
    public int UpdateStatusInterval
    {
      get { return this.updateStatusInterval; }
      set
      {
        EnsureClosed("UpdateStatusInterval");
        this.updateStatusInterval = value;
      }
    }

	/// <summary>
	/// Specifies whether the parallel processing of batches is enabled.
	/// </summary>
	/// <remarks>
	/// <para>The ParallelBatchProcessing is valid only for the <see cref="SalesforceLoaderBatchApi.BulkV1"/>.</para>
	/// </remarks>
	[ResDescription("SalesforceLoader_ParallelBatchProcessing"), Category("Options"), DefaultValue(true)]
    public bool ParallelBatchProcessing
    {
      get { return parallelBatchProcessing; }
      set
      {
        EnsureClosed("ParallelBatchProcessing");
        this.parallelBatchProcessing = value;
      }
    }

	/// <summary>
	/// Defines columns mapping.
	/// </summary>    
	/// <remarks>
	/// <para>Use the <b>Columns</b> collection to define the columns for loading. The number and the order of
	/// columns should correspond to the number and types of columns returned by the query specified in the 
	/// <see cref="DbLoader.TableName"/> property.</para>
	/// </remarks>
	[ResDescription("DbLoader_Columns")]
    [Category("Data")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    [MergableProperty(false)]
    public new SalesforceLoaderColumnCollection Columns
    {
      get { return (SalesforceLoaderColumnCollection)base.Columns; }
    }

	/// <summary>
	/// Specifies the connection used by the loader.
	/// </summary>
	/// <remarks>
	/// <para>If the <b>Connection</b> is open and has no an active transaction and load of data finished with an error then 
    /// client buffer and some portion of data sent to the server is discarded on the client and the command is not canceled.</para> 
	/// </remarks>
	[ResDescription("DbLoader_Connection"), Category("Behavior"), DefaultValue(null)]
    [Editor("Devart.Data.Salesforce.Design.SalesforceConnectionEditor, Devart.Data.Salesforce.Design", "System.Drawing.Design.UITypeEditor, System.Drawing")]
    [TypeConverter("Devart.Common.Design.ParentTypeConverter, Devart.Data.Design")]
    [RefreshProperties(RefreshProperties.Repaint)]
    [MergableProperty(false)]
    public new SalesforceConnection Connection
    {
      get { return (SalesforceConnection)base.Connection; }
      set 
      {
        EnsureClosed("Connection");
        base.Connection = value; 
      }
    }

	/// <summary>
	/// Specifies the name of the database table or view to be loaded.
	/// </summary>
	/// <remarks>
	/// <para>An expression which can contain table names separated with join clauses.</para>
	/// </remarks>
	[Category("Data"), ResDescription("DbLoader_TableName"), RefreshProperties(RefreshProperties.Repaint)]
    [Editor("Devart.Data.Salesforce.Design.SalesforceTableNameEditor, Devart.Data.Salesforce.Design", "System.Drawing.Design.UITypeEditor, System.Drawing")]
    public new string TableName
    {
      get { return base.TableName; }
      set 
      {
        EnsureClosed("TableName");
        base.TableName = value; 
      }
    }

    /// <summary>
    /// Determines the maximum number of rows which are prepared on the client.
    /// </summary>
    /// <remarks>
    /// <para> Specifies the value of the maximum number of rows which are prepared on the client before they will be sent to the server.
    /// A large value leads to large data portions that are sent to the server and therefore performance improves.
    /// </para>
    /// <para> Maximum BufferSize = 10485760. </para>
    /// </remarks>
    [DefaultValue(MaxBufferSize), ResDescription("DbLoader_BufferSize"), Category("Options")]
    public new int BufferSize
    {
        get { return base.BufferSize; }
        set
        {
            EnsureClosed("BufferSize");
            // Setting the current value skips the range check; any other value must lie between 1
            // and MaxBufferSize.
            if (value != BufferSize)
            {
                if (value > MaxBufferSize || value < 1)
                    throw new InvalidOperationException(SalesforceRes.GetString(SalesforceRes.SalesforceLoaderInvalidBufferSize));
                base.BufferSize = value;
            }
        }
    }

	/// <summary>
	/// Id of the Assignment Rule to use while executing a DML statement.
	/// </summary>
	/// <remarks>
	/// <para>You can set the header options through the connection string parameters or the Salesforce.ConnectionOptions.HeaderOptions property.</para>
	/// <para>You can specify a value of the AssignmentRuleID property during the execution of the command. The property value should be from the AssignmentRule object. 
    /// To execute the command using the default assignment rule, specify an empty string value. The AssignmentRuleID property value is ignored if assignment rules are not used by Salesforce.</para>
	/// <para>You can specify a value of the AssignmentRuleID property during the execution of the command. The property value should be from the AssignmentRule 
    ///     object. To execute the command using the default assignment rule, specify an empty string value. The AssignmentRuleID property value is ignored
    ///     if assignment rules are not used by Salesforce.</para>
	/// </remarks>
	[Category("Options"), ResDescription("SalesforceLoader_AssignmentRuleId"), RefreshProperties(RefreshProperties.Repaint)]
    public string AssignmentRuleId
    {
      get { return this.assignmentRuleId; }
      set
      {
        EnsureClosed("AssignmentRuleId");
        this.assignmentRuleId = value;
      }
    }

    protected override void Dispose(bool disposing)
    {
      try
      {
        if (disposing)
        {
          Close();     
          this.mdObject = null;
          this.mdExternalId = null;
          this.loaderImpl = null;
          this.service = null;
          this.row = null;
          this.fields = null;
          this.duplicateHandler = null;
        }
      }
      finally
      {
        base.Dispose(disposing);
      }
    }

    protected override string QuoteIfNeed(string name)
    {
      return SalesforceUtils.QuoteIfNeed(name);
    }

    protected override string UnQuote(string name)
    {
      return SalesforceUtils.UnQuote(name);
    }

    /// <include file='../doc/DbLoaderDoc.xml' path='docs/members[@name="DbLoader"]/Open/*'/>
    public override void Open()
    {
      // Calling Open on an open loader does nothing.
      if (isOpened)
        return;

      CheckTableName();
      CheckConnection();

      // The connection's command timeout becomes the send timeout for all service calls.
      service = (ISalesforceService)Connection.InternalConnection.Service;
      service.SendTimeout = Connection.ConnectionOptions.DefaultCommandTimeout;

      // Without explicit columns, every createable field, plus the key in non-insert modes,
      // becomes a column.
      if (Columns.Count == 0)
        CreateColumns();

      if (Connection.ConnectionOptions.Readonly)
        throw new InvalidOperationException(Res.GetString(Res.Loader_ReadonlySource));

      mdObject = GetTableInfo();

      // Upsert needs both create and update rights on the object.
      if ((this.Mode == SalesforceLoaderMode.Insert || mode == SalesforceLoaderMode.Upsert) && !mdObject.Createable)
        throw new InvalidOperationException(String.Format("Table '{0}' does not support INSERT operation.", mdObject.Name));
      if ((this.Mode == SalesforceLoaderMode.Update || mode == SalesforceLoaderMode.Upsert) && !mdObject.Updateable)
        throw new InvalidOperationException(String.Format("Table '{0}' does not support UPDATE operation.", mdObject.Name));
      if ((this.Mode == SalesforceLoaderMode.Delete || this.mode == SalesforceLoaderMode.HardDelete) && !mdObject.Deletable)
        throw new InvalidOperationException(String.Format("Table '{0}' does not support DELETE operation.", mdObject.Name));

      mdExternalId = null;
      fields = new FieldHandle[Columns.Count];
      // Duplicate id counting is enabled only for Update and Upsert, and only when the connection
      // option asks for it.
      bool checkForDuplicate = Connection.ConnectionOptions.CheckBatchForDuplicateIds && (mode == SalesforceLoaderMode.Update || mode == SalesforceLoaderMode.Upsert);
      duplicateHandler = new DuplicatHandler(checkForDuplicate);
      for (int i = 0; i < fields.Length; i++) 
      {
        SalesforceLoaderColumn column = Columns[i];
        IMetadataObjectField mdField = mdObject.GetField(column.Name);
        bool isExternalId = false;

		// Id and Reference columns feed the duplicate counter.
		if (mdField.NativeType == (int)SFType.Id ||  mdField.NativeType == (int)SFType.Reference)
			duplicateHandler.AddId(i);

        // Only the first column marked ExternalId is used; later marks are ignored.
        if (column.ExternalId && this.mdExternalId == null)
        {
          duplicateHandler.AddExtrenalId(i);
          this.mdExternalId = mdField;
          isExternalId = true;
        }

        if(column.IsReference)
        {
          IMetadataObject mdRef = service.Metadata.GetObject(column.ReferencedTable);
          IMetadataObjectField refField = mdRef.GetField(column.ReferencedColumn);
          // The referenced column must allow lookups, and this column's field must belong to a
          // parent relation of this object that points at the referenced object; the relation name
          // is what SOAP writes as the element name.
          if ((refField.ProviderFlags & (int)SalesforceFlags.Api_Lookup) != (int)SalesforceFlags.Api_Lookup)
            throw new InvalidOperationException(SalesforceRes.GetString(SalesforceRes.SalesforceLoaderColumnNotLookupId, column.Name));

          IMetadataRelation mdRelation = null;
          foreach (IMetadataRelation relation in mdObject.ParentRelations)
          {            
            if (String.Equals(relation.RelatedObject, mdRef.Name, StringComparison.CurrentCultureIgnoreCase) && relation.Field == mdField)
            {
              mdRelation = relation;
              break;
            }
          }

          if (mdRelation == null)
            throw new InvalidOperationException(SalesforceRes.GetString(SalesforceRes.SalesforceLoaderColumnNotFKColumn, column.Name));

          // Reference handle: API names of the field, relation, referenced object and referenced
          // field, plus whether the field carries the Api_PolyLookup flag.
          fields[i] = new FieldHandle(((SalesforceMetadataField)mdField).ApiName, mdRelation.Name, refField.GetSfType(), ((SalesforceMetadataObject)mdRef).ApiName, ((SalesforceMetadataField)refField).ApiName,
            (mdField.ProviderFlags & (int)SalesforceFlags.Api_PolyLookup) == (int)SalesforceFlags.Api_PolyLookup);
        }
        else
        {
          fields[i] = new FieldHandle(((SalesforceMetadataField)mdField).ApiName, mdField.GetSfType(), mdField.Primary, mdField.MultiEnum, isExternalId);
        }
      }

      // Upsert requires an external id column whose field allows id lookup.
      if (mode == SalesforceLoaderMode.Upsert)
      {
        if (mdExternalId == null)
          throw new InvalidOperationException(SalesforceRes.GetString(SalesforceRes.SalesforceLoaderMarkColumnAsExternalId));
        if ((mdExternalId.ProviderFlags & (int)SalesforceFlags.Api_IdLookup) != (int)SalesforceFlags.Api_IdLookup)
          throw new InvalidOperationException(SalesforceRes.GetString(SalesforceRes.SalesforceLoaderColumnNotExternalId, mdExternalId.Name));
      }

	  var assignmentId = this.assignmentRuleId;
      // For Lead and Case loaded through a bulk API with no explicit rule, the single active
      // assignment rule is looked up; zero or several matches leave the id empty.
      if ((BatchApi == SalesforceLoaderBatchApi.BulkV1 || BatchApi == SalesforceLoaderBatchApi.BulkV2) && 
          (mdObject.Name.ToLower() == "lead" || mdObject.Name.ToLower() == "case") &&  
          String.IsNullOrEmpty(assignmentId) && Connection.ConnectionOptions.HeaderOptions.UseAssignmentRules)
      {
        // query for AssignmentRule with property Active = true
        string query = String.Format("SELECT Id, SobjectType, Active FROM AssignmentRule WHERE (SobjectType = '{0}') AND (Active = True)", mdObject.Name);
		QueryResult result = service.Query(query);
        if (result.done && result.size == 1 && !String.IsNullOrEmpty(result.records[0].Id))
          assignmentId = result.records[0].Id;
      }

      this.useBatchSize = BatchApi != SalesforceLoaderBatchApi.BulkV2;

      try
      {
        // Building the back end can contact the server, since the V1 job is created here.
        // Salesforce errors pass through and anything else is wrapped. isOpened is set last, so a
        // failure leaves the loader closed.
        this.loaderImpl = this.CreateLoaderImpl(assignmentId);
        this.rowsInBatch = 0;
        this.rowsTotal = 0;
        this.row = new RowValue[Columns.Count];
        isOpened = true;
      }
      catch (SalesforceException)
      {
        throw;
      }
      catch (Exception e)
      {
        throw new SalesforceException(SalesforceRes.GetString(SalesforceRes.SalesforceLoaderOpenFailed, e.Message), e);
      }
    }

    /// <include file='../doc/DbLoaderDoc.xml' path='docs/members[@name="DbLoader"]/Close/*'/>
    /// <exception cref="SalesforceLoaderException"><c>SalesforceLoaderException</c>.</exception>
    /// <exception cref="SalesforceException"><c>SalesforceException</c>.</exception>
    public override void Close(bool sendData = true)
    {
      if (!isOpened)
        return;
      
      // The loader is marked closed before any work, so a failure below still leaves it closed and
      // a second Close returns at once.
      isOpened = false;

      try
      {
        this.duplicateHandler.Reset();

        // With sendData false, rows still held are not sent, but the back end is still closed and
        // its results collected.
        if (sendData)
        {
          if (this.rowsInBatch > 0)
          {
            try
            {
              this.loaderImpl.Submit();
            }
            finally
            {
              this.rowsInBatch = 0;
            }
          }
        }
        int failedRecords = 0;
        this.loaderImpl.Close(out failedRecords);
        // Example: 1000 rows with 3 failures raise the loader exception with 997 succeeded and 3
        // failed.
        if (failedRecords > 0)
          throw new SalesforceLoaderException(this.rowsTotal - failedRecords, failedRecords, new SalesforceErrorCollection());
      }
      catch (Exception e)
      {
        // The loader exception passes through unchanged; other errors, including the failed-batch
        // exceptions from the back ends, are wrapped.
        if (e is SalesforceLoaderException) throw;
        throw new SalesforceException(SalesforceRes.GetString(SalesforceRes.SalesforceLoaderCloseFailed, e.Message), e);
      }
    }

    /// <summary>
    /// Returns status of operation performed
    /// for each row inserted or updated by the loader.
    /// </summary>
    /// <remarks>
    /// <para>You may call the GetResult method after you closed the loader.
    /// </para>
    /// </remarks>
    /// <returns>The array of the results.</returns>
    /// <exception cref="InvalidOperationException">The loader is not opened nor closed. </exception>
    /// <exception cref="SalesforceException">Salesforce reported an error.</exception>
    [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate",
      Justification = "Use method because the collection of results builds step by step.")]
    public SalesforceLoaderResult[] GetResults()
    {
      if (service == null)
        throw new InvalidOperationException(SalesforceRes.GetString(SalesforceRes.SalesforceLoaderGetResultsInvalidState));
      if (isOpened)
        throw new InvalidOperationException(SalesforceRes.GetString(SalesforceRes.SalesforceLoaderCallingMethod, "GetResults"));

      // When no rows were written, no server results are needed.
      if (rowsTotal == 0)
        return new SalesforceLoaderResult[0];
      
      try
      {
        return this.loaderImpl.GetResults();
      }
      catch (Exception e)
      {
        throw new SalesforceException(SalesforceRes.GetString(SalesforceRes.SalesforceLoaderGetResultsFailed, e.Message), e);
      }
    }

    /// <summary>
    /// Returns the Id of each result in the same order as GetResults; entries without an id are
    /// null.
    /// </summary>
    public string[] GetIDs()
    {
      SalesforceLoaderResult[] results = GetResults();
      string[] ids = new string[results.Length];

      for (int i = 0; i < ids.Length; i++)
      {
        ids[i] = results[i].Id;
      }

      return ids;
    }

    /// <include file='../doc/DbLoaderDoc.xml' path='docs/members[@name="DbLoader"]/NextRow/*'/>
    /// <exception cref="SalesforceLoaderDuplicateIdException"><c>SalesforceLoaderDuplicateIdException</c>.</exception>
    /// <exception cref="SalesforceException"><c>SalesforceException</c>.</exception>
    public override void NextRow()
    {
      CheckOpen();

      try
      {
        bool rewrite;
        // Each pass offers the row first to the duplicate handler and then to the back end; a
        // rewrite loops again with the same row after a submit.
        do
        {
          bool write = this.duplicateHandler.Write(row);
          if (!write)
            write = this.loaderImpl.Write(row, out rewrite);
          else
            rewrite = true;
          
		  // Only a taken row is cleared and counted; a rejected row keeps its values for the next
		  // pass.
		  if (!rewrite)
		  {
			for (int i = 0; i < row.Length; i++)
			  row[i].Reset();
			this.rowsInBatch++;
			this.rowsTotal++;
		  }

          // Example: with BatchSize 5000 on BulkV1, the 5000th taken row triggers a submit even if
          // the byte limit was not reached.
          if (write || (useBatchSize && rowsInBatch >= this.BatchSize))
          {
            try
            {
              this.loaderImpl.Submit();
              // Duplicate tracking starts over with each chunk, matching what the server receives.
              this.duplicateHandler.Reset();
            }
            finally
            {
              this.rowsInBatch = 0;
            }
          }
        } while (rewrite);
      }
      catch (Exception e)
      {
        throw new SalesforceException(SalesforceRes.GetString(SalesforceRes.SalesforceLoaderNextRowFailed, e.Message), e);
      }
    }

    /// <include file='../doc/DbLoaderDoc.xml' path='docs/members[@name="DbLoader"]/SetValue/*'/>
    public override void SetValue(int i, object value)
    {
      CheckOpen();
      
      // A null for a field that is neither nullable nor required is dropped, which leaves the
      // column unset so it is not sent.
      if ((value == null || value == System.DBNull.Value) && !mdObject.GetField(Columns[i].Name).Nullable && !mdObject.GetField(Columns[i].Name).Required)
        return;
      // In Update mode, values for fields that cannot be updated are dropped, except the primary
      // key that identifies the record.
      if (Mode== SalesforceLoaderMode.Update && !mdObject.GetField(Columns[i].Name).Updateable && !mdObject.GetField(Columns[i].Name).Primary)
          return;
      if (CheckIrregularBehavior(mdObject.GetField(Columns[i].Name), value))
        return;

      row[i].Value = value;
      row[i].IsSet = true;
    }

    /// <include file='../doc/DbLoaderDoc.xml' path='docs/members[@name="DbLoader"]/CreateColumns/*'/>
    public override void CreateColumns()
    {
      CheckTableName();
      CheckConnection();

      service = (ISalesforceService)Connection.InternalConnection.Service;

      IMetadataObject md = GetTableInfo();
      SalesforceLoaderColumnCollection columns = Columns;
      columns.Clear();
      foreach (IMetadataObjectField mdField in md.Fields)
      {
        // The columns depend on Mode at the time of the call: the primary key is included only for
        // non-insert modes.
        if (mdField.Createable || (mdField.Primary && (this.Mode == SalesforceLoaderMode.Update || this.Mode == SalesforceLoaderMode.Delete 
            || this.Mode == SalesforceLoaderMode.Upsert || this.Mode == SalesforceLoaderMode.HardDelete)))
          columns.Add(new SalesforceLoaderColumn(mdField.Name, mdField.GetSfType()));
      }
    }
    
    protected override DbLoaderColumnCollection InitColumns()
    {
      return new SalesforceLoaderColumnCollection();
    }

    protected override DbLoaderColumn CreateColumn(string name, Type type)
    {
      // Every column created from a type is a String column, since TypeToSfType ignores its
      // argument.
      return new SalesforceLoaderColumn(QuoteIfNeed(name), TypeToSfType(type));
    }

    private IMetadataObject GetTableInfo()
    {      
      string tableName = SalesforceUtils.UnQuote(TableName);
	  return service.Metadata.GetObject(tableName);
    }

    private void EnsureClosed(string propName)
    {
      if(isOpened)
        throw new InvalidOperationException(SalesforceRes.GetString(SalesforceRes.SalesforceLoaderChangingProperty, propName));
    }
    
    private static SalesforceType TypeToSfType(Type t)
    {
      return SalesforceType.String;
    }

    private static BulkJobOperation ModeToOperation(SalesforceLoaderMode mode)
    {
      switch (mode)
      {
        case SalesforceLoaderMode.Insert:
          return BulkJobOperation.Insert;
        case SalesforceLoaderMode.Delete:
          return BulkJobOperation.Delete;
        case SalesforceLoaderMode.Update:
          return BulkJobOperation.Update;
        case SalesforceLoaderMode.Upsert:
          return BulkJobOperation.Upsert;
        case SalesforceLoaderMode.HardDelete:
          return BulkJobOperation.HardDelete;
        default:
          throw new NotSupportedException(String.Format("Loader mode '{0}' is not supported.", mode));
      }
    }

    private bool CheckIrregularBehavior(IMetadataObjectField mdField, object value)
    {
      // Blank values for Opportunity.ContactId are treated as not set, so SetValue leaves that
      // column out.
      if (mdField.Name == "ContactId" && mdField.ParentName == "Opportunity" &&
          (value is null or DBNull || (mdField.DbType == DbType.String && string.IsNullOrEmpty(value.ToString().Trim()))))
      {
        return true;
      }
      return false;
    }

    /// <summary>
    /// Chooses the back end from BatchApi; each constructor reads loader state such as the mode and
    /// the field handles built in Open.
    /// </summary>
    private ILoader CreateLoaderImpl(string assignmentRuleId)
    {
      switch (this.batchApi)
      {
        case SalesforceLoaderBatchApi.BulkV1:
          return new BulkLoader(this, assignmentRuleId);
        case SalesforceLoaderBatchApi.BulkV2:
          return new BulkV2Loader(this, assignmentRuleId);
        case SalesforceLoaderBatchApi.Soap:
          return new SoapLoader(this, assignmentRuleId);
        default:
          throw new InvalidOperationException(String.Format("Invalid SalesforceLoaderBatchApi: '{0}'.", this.batchApi));
      }
    }
}
