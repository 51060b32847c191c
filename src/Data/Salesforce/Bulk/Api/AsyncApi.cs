using System;
using System.Xml.Serialization;

namespace Devart.Data.Salesforce.Bulk.Api
{
    /// <summary>
    /// The jobInfo element of the Bulk API v1: sent to create or close a job, read back from every
    /// job call. Members follow the schema's sequence, so a created job is written in its order.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://www.force.com/2009/06/asyncapi/dataload")]
    [XmlRoot("jobInfo", Namespace = "http://www.force.com/2009/06/asyncapi/dataload", IsNullable = false)]
    public class JobInfo
    {
        public string id;

        public OperationEnum operation;

        [XmlIgnore]
        public bool operationSpecified;

        [XmlElement("object")]
        public string @object;

        public JobStateEnum state;

        [XmlIgnore]
        public bool stateSpecified;

        public string externalIdFieldName;

        public string concurrencyMode;

        public string contentType;

        public string assignmentRuleId;
    }

    /// <summary>
    /// The batchInfo element of the Bulk API v1.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://www.force.com/2009/06/asyncapi/dataload")]
    [XmlRoot("batchInfo", Namespace = "http://www.force.com/2009/06/asyncapi/dataload", IsNullable = false)]
    public class BatchInfo
    {
        public string id;

        public string jobId;

        public BatchStateEnum state;

        public string stateMessage;

        public int numberRecordsProcessed;

        public int numberRecordsFailed;

        [XmlIgnore]
        public bool numberRecordsFailedSpecified;
    }

    /// <summary>
    /// The batchInfoList element: every batch of a job.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://www.force.com/2009/06/asyncapi/dataload")]
    [XmlRoot("batchInfoList", Namespace = "http://www.force.com/2009/06/asyncapi/dataload", IsNullable = false)]
    public class BatchInfoList
    {
        [XmlElement("batchInfo")]
        public BatchInfo[] batchInfo;
    }

    [Serializable]
    [XmlType(Namespace = "http://www.force.com/2009/06/asyncapi/dataload")]
    public enum OperationEnum
    {
        insert,
        upsert,
        update,
        delete,
        hardDelete,
        query
    }

    [Serializable]
    [XmlType(Namespace = "http://www.force.com/2009/06/asyncapi/dataload")]
    public enum JobStateEnum
    {
        Open,
        Closed,
        Aborted,
        Failed
    }

    [Serializable]
    [XmlType(Namespace = "http://www.force.com/2009/06/asyncapi/dataload")]
    public enum BatchStateEnum
    {
        Queued,
        InProgress,
        Completed,
        Failed,
        NotProcessed
    }
}
