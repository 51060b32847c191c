/*
 * Keeps the client-side view of one bulk API job: the target object name fixed at construction,
 * plus the id, operation and state that UpdateState refreshes from service JobInfo replies. The
 * static helpers translate between the local operation and state enums and the service enums, in
 * both directions for operations, and throw NotSupportedException for any value they do not map.
 */
using System;
using Devart.Data.Salesforce.Bulk.Api;

namespace Devart.Data.Salesforce.Bulk
{
    internal sealed class BulkJob
    {
        private string id;

        private BulkJobOperation operation;

        private BulkJobState state;

        private string objectName;

        internal BulkJob(string objectName)
        {
            // An empty name is rejected the same way as null, with ArgumentNullException.
            if (string.IsNullOrEmpty(objectName))
                throw new ArgumentNullException("objectName");

            this.objectName = objectName;
        }

        internal string ID
        {
            get
            {
                return this.id;
            }
        }

        internal string ObjectName
        {
            get
            {
                return this.objectName;
            }
        }

        internal BulkJobOperation Operation
        {
            get
            {
                return this.operation;
            }
        }

        internal BulkJobState State
        {
            get
            {
                return this.state;
            }
        }
        /// <summary>
        /// Converts a local operation into the service enum, the reverse of
        /// OperationEnumToJobOperation; for example HardDelete maps to hardDelete, and any value
        /// outside the six listed throws.
        /// </summary>
        internal static OperationEnum JobOperationToOperationEnum(BulkJobOperation op)
        {
            switch (op)
            {
                case BulkJobOperation.Insert:
                    return OperationEnum.insert;
                case BulkJobOperation.Upsert:
                    return OperationEnum.upsert;
                case BulkJobOperation.Update:
                    return OperationEnum.update;
                case BulkJobOperation.Delete:
                    return OperationEnum.delete;
                case BulkJobOperation.HardDelete:
                    return OperationEnum.hardDelete;
                case BulkJobOperation.Query:
                    return OperationEnum.query;
                default:
                    throw new NotSupportedException();
            }
        }

        internal void UpdateState(JobInfo info)
        {
            // The id is always overwritten, while operation and state change only when the reply
            // flags them as specified, so a partial reply keeps the values from an earlier update.
            this.id = info.id;
            if (info.operationSpecified)
                this.operation = OperationEnumToJobOperation(info.operation);
            if (info.stateSpecified)
                this.state = JobStateEnumToBulkJobState(info.state);
        }
        private static BulkJobOperation OperationEnumToJobOperation(OperationEnum op)
        {
            switch (op)
            {
                case OperationEnum.insert:
                    return BulkJobOperation.Insert;
                case OperationEnum.upsert:
                    return BulkJobOperation.Upsert;
                case OperationEnum.update:
                    return BulkJobOperation.Update;
                case OperationEnum.delete:
                    return BulkJobOperation.Delete;
                case OperationEnum.hardDelete:
                    return BulkJobOperation.HardDelete;
                case OperationEnum.query:
                    return BulkJobOperation.Query;
                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Covers the four listed job states; any other service state throws NotSupportedException
        /// out of UpdateState.
        /// </summary>
        private static BulkJobState JobStateEnumToBulkJobState(JobStateEnum st)
        {
            switch (st)
            {
                case JobStateEnum.Open:
                    return BulkJobState.Open;
                case JobStateEnum.Closed:
                    return BulkJobState.Closed;
                case JobStateEnum.Aborted:
                    return BulkJobState.Aborted;
                case JobStateEnum.Failed:
                    return BulkJobState.Failed;
                default:
                    throw new NotSupportedException();
            }
        }
    }
}
