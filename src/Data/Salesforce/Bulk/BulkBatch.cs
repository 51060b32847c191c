/*
 * Holds the client-side view of one bulk API batch: UpdateState copies the id, state, counts and
 * message from a service BatchInfo and translates the service state enum into the local one.
 * RowValue is a separate per-column slot used by the batch writers, where IsSet tells a column
 * that was not supplied apart from one supplied as null.
 */
using System;
using Devart.Data.Salesforce.Bulk.Api;

namespace Devart.Data.Salesforce.Bulk
{
    internal struct RowValue
    {
        internal object Value;

        /// <summary>
        /// False means the column was not supplied for this row, and the writers skip it; IsSet
        /// with a null Value is instead handled as a blank value.
        /// </summary>
        internal bool IsSet;

        /// <summary>
        /// Clears both members so the slot can be reused for the next row without carrying the
        /// previous value over.
        /// </summary>
        internal void Reset()
        {
            this.Value = null;
            this.IsSet = false;
        }
    }

    internal sealed class BulkBatch
    {
        public string StateMessage
        {
            get
            {
                return this.stateMessage;
            }
        }
        public int RecordsProcessed
        {
            get
            {
                return this.recordsProcessed;
            }
        }
        public int RecordsFailed
        {
            get
            {
                return this.recordsFailed;
            }
        }
        private string id;

        private string stateMessage;

        private int recordsProcessed;

        private int recordsFailed;

        private BulkBatchState state;

        private BulkJob job;

        internal BulkBatch(BulkJob job)
        {
            if (job == null)
                throw new ArgumentNullException("job");

            this.job = job;
        }

        internal BulkJob Job
        {
            get
            {
                return this.job;
            }
        }

        internal string ID
        {
            get
            {
                return this.id;
            }
        }

        internal BulkBatchState State
        {
            get
            {
                return this.state;
            }
        }
        internal void UpdateState(BatchInfo info)
        {
            this.id = info.id;
            this.state = BatchStateEnumToBulkBatchState(info.state);
            this.recordsProcessed = info.numberRecordsProcessed;
            // Set to zero first so that a BatchInfo without a failed count reports 0 instead of
            // keeping the count from an earlier update.
            this.recordsFailed = 0;
            this.stateMessage = info.stateMessage;
            if (info.numberRecordsFailedSpecified)
                this.recordsFailed = info.numberRecordsFailed;
        }

        /// <summary>
        /// Maps each listed service state one to one; any other state throws NotSupportedException,
        /// so UpdateState fails rather than storing an unmapped value.
        /// </summary>
        private static BulkBatchState BatchStateEnumToBulkBatchState(BatchStateEnum st)
        {
            switch (st)
            {
                case BatchStateEnum.Queued:
                    return BulkBatchState.Queued;
                case BatchStateEnum.InProgress:
                    return BulkBatchState.InProgress;
                case BatchStateEnum.Completed:
                    return BulkBatchState.Completed;
                case BatchStateEnum.Failed:
                    return BulkBatchState.Failed;
                case BatchStateEnum.NotProcessed:
                    return BulkBatchState.NotProcessed;
                default:
                    throw new NotSupportedException();
            }
        }
    }
}
