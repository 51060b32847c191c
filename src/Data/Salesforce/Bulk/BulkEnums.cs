using System.Runtime.Serialization;

namespace Devart.Data.Salesforce.Bulk
{
    /// <summary>
    /// This mirrors OperationEnum member for member, in the same order.
    /// </summary>
    internal enum BulkJobOperation
    {
        Insert,
        Upsert,
        Update,
        Delete,
        HardDelete,
        Query
    }

    internal enum BulkJobState
    {
        Open,
        Closed,
        Aborted,
        Failed
    }

    internal enum BulkBatchState
    {
        Queued,
        InProgress,
        Completed,
        Failed,
        NotProcessed
    }

    // The EnumMember names are the Bulk API v2 wire values; they stand over the camel casing of
    // JobV2Builder's serializer.
    internal enum BulkV2Operation
    {
        [EnumMember(Value = "insert")]
        Insert,
        [EnumMember(Value = "upsert")]
        Upsert,
        [EnumMember(Value = "update")]
        Update,
        [EnumMember(Value = "delete")]
        Delete,
        [EnumMember(Value = "hardDelete")]
        HardDelete
    }

    /// <summary>
    /// These members carry no EnumMember, so their wire form is whatever the serializer makes of
    /// the names.
    /// </summary>
    internal enum JobV2State
    {
        Open,
        UploadComplete,
        InProgress,
        JobComplete,
        Failed,
        Aborted
    }

    /// <summary>
    /// The wire values are upper case, unlike the serializer's camel-cased default.
    /// </summary>
    internal enum CsvLineEnding
    {
        [EnumMember(Value = "CRLF")]
        CrLf,
        [EnumMember(Value = "LF")]
        Lf
    }

    /// <summary>
    /// EnumMember sets the upper-case wire names that Bulk API v2 takes for the delimiter.
    /// </summary>
    internal enum CsvColumnDelimiter
    {
        [EnumMember(Value = "BACKQUOTE")]
        Backquote,
        [EnumMember(Value = "CARET")]
        Caret,
        [EnumMember(Value = "COMMA")]
        Comma,
        [EnumMember(Value = "PIPE")]
        Pipe,
        [EnumMember(Value = "SEMICOLON")]
        Semicolon,
        [EnumMember(Value = "TAB")]
        Tab
    }
}
