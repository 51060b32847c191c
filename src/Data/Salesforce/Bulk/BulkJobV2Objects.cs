/*
 * Defines the bulk API 2.0 job description read as JSON, a per-record result holder, and
 * BulkJobV2DataStream, which reuses the BulkBatchStream row caching to write CSV instead of XML.
 * JobV2Info turns its CSV settings into the delimiter character and line-ending string that the
 * data stream's constructor takes. The stream writes a quoted header row and then one line per
 * row, each value quoted, with no footer.
 */
using System;
using System.Net;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace Devart.Data.Salesforce.Bulk
{
    [Obfuscation]
    internal sealed class JobV2Info
    {
        public string Id;
        public BulkV2Operation Operation;
        /// <summary>
        /// Because object is a C# keyword, the JSON key is mapped onto ObjectName explicitly.
        /// </summary>
        [JsonProperty("object")]
        public string ObjectName;
        public string CreatedById;
        public DateTime CreatedDate;
        public DateTime SystemModstamp;
        public JobV2State State;
        public string ExternalIdFieldName;
        public string ConcurrencyMode;
        public string ContentType;
        public string ApiVersion;
        public string AssignmentRuleId;
        public string ContentUrl;
        public string ErrorMessage = null;

        public string JobType;
        public CsvLineEnding LineEnding;
        public CsvColumnDelimiter ColumnDelimiter;

        public int NumberRecordsProcessed = 0;
        public int NumberRecordsFailed;
        public int Retries;
        public Int64 TotalProcessingTime;
        public Int64 ApiActiveProcessingTime;
        public Int64 ApexProcessingTime;

        /// <summary>
        /// Any delimiter value not listed falls back to a comma.
        /// </summary>
        public char GetColumnDelimiter()
        {
            switch (ColumnDelimiter)
            {
                case CsvColumnDelimiter.Backquote: return '`';
                case CsvColumnDelimiter.Caret: return '^';
                case CsvColumnDelimiter.Comma: return ',';
                case CsvColumnDelimiter.Pipe: return '|';
                case CsvColumnDelimiter.Semicolon: return ';';
                case CsvColumnDelimiter.Tab: return '\t';
                default: return ',';
            }
        }

        /// <summary>
        /// Anything other than CrLf, including an unrecognized value, yields a bare line feed.
        /// </summary>
        public string GetRowDelimiter()
        {
            switch (LineEnding)
            {
                case CsvLineEnding.CrLf: return "\r\n";
                case CsvLineEnding.Lf: return "\n";
            }
            return "\n";
        }

        /// <summary>
        /// Returns the camel-cased operation name, for example hardDelete for HardDelete; any
        /// member other than the five listed throws NotSupportedException.
        /// </summary>
        public static string FromatBulkOperation(BulkV2Operation op)
        {
            switch (op)
            {
                case BulkV2Operation.Insert:
                    return "insert";
                case BulkV2Operation.Upsert:
                    return "upsert";
                case BulkV2Operation.Update:
                    return "update";
                case BulkV2Operation.Delete:
                    return "delete";
                case BulkV2Operation.HardDelete:
                    return "hardDelete";
                default:
                    throw new NotSupportedException(string.Format("Unsupported '{0}' bulk operation.", op.ToString()));
            }
        }

    }

    internal class RecordResult
    {
        public string Id;
        public bool Success;
        public string ErrorText;
        public string OriginalId;
        public string ExternalId;
    }

    internal sealed class BulkJobV2DataStream : BulkBatchStream
    {
        private const string NullValue = "#N/A";
        private char columnDelimiter;
        private string rowDelimiter;

        internal BulkJobV2DataStream(HttpWebRequest request, System.IO.Stream outStream, FieldHandle[] fields,
            char columnDelimiter, string rowDelimiter, bool ignoreBlankValues)
            : base(request, outStream, fields, ignoreBlankValues, false)
        {
            this.columnDelimiter = columnDelimiter;
            this.rowDelimiter = rowDelimiter;
        }

        // Writes the CSV header row.
        internal override void WriteHeader()
        {
            for (int i = 0; i < fields.Length; i++)
            {
                if (i > 0)
                    writer.Write(columnDelimiter);

                // Reference columns are named Relation.Field, so RelationName Rel and
                // ReferencedField Ext give "Rel.Ext"; plain columns use the field name. Every name
                // is quoted.
                if(fields[i].IsReference)
                    writer.Write("\"" + fields[i].RelationName + "." + fields[i].ReferencedField + "\"");
                else
                    writer.Write("\"" + fields[i].Name + "\"");
            }
            writer.Write(rowDelimiter);
        }

        /// <summary>
        /// Write row values.
        /// </summary>
        /// <param name="values">Column values.</param>
        internal override void Write(RowValue[] values)
        {
            if (values == null)
                throw new ArgumentNullException("values");
            if (values.Length != this.fields.Length)
                throw new ArgumentException("Value count must be equal to field count.");

            RowId = null;
            ExternalId = null;

            // Starts caching the row; as with the base class, the caller must follow with
            // AcceptRow or RejectRow. FormatError is neither set nor cleared by this writer.
            NewRow();

            for (int i = 0; i < values.Length; i++)
            {
                // The delimiter is written before the IsSet check, so an unset column still leaves
                // an empty slot and every line keeps the header's column count. For example, three
                // columns with only the first set give "a",, followed by the row delimiter.
                if (i > 0)
                    writer.Write(columnDelimiter);

                RowValue val = values[i];
                FieldHandle fi = this.fields[i];
                if (!val.IsSet)
                    continue;

                if (BulkBatchStream.IsNull(val.Value, fi))
                {
                    // With ignoreBlankValues, a blank value leaves the slot empty instead of
                    // writing the quoted null marker.
                    if (!this.ignoreBlankValues)
                        writer.Write(string.Format("\"{0}\"", NullValue));
                }
                else
                {
                    string str = FormatValue(val.Value, fi);
                    writer.Write(string.Format("\"{0}\"", str));
                    // Because of the else, a primary column never sets ExternalId.
                    if (fi.IsPrimary)
                        RowId = str;
                    else if (fi.IsExternalId)
                        ExternalId = str;
                }
            }
            writer.Write(rowDelimiter);
        }

        /// <summary>
        /// CSV needs no closing text, so Flush only closes the writer.
        /// </summary>
        protected override void WriteFooter()
        {
        }

        private string FormatValue(object value, FieldHandle field)
        {
            // String values only have embedded quotes doubled, so ab"c is written as "ab""c".
            // Multi-select values skip that step and go through FormatMultiEnum instead. No XML
            // escaping or control-character removal is applied to strings here.
            if (field.Type == SalesforceType.String)
                if (field.MultiEnum)
                    return BulkBatchStream.FormatMultiEnum(value.ToString());
                else
                    return value.ToString().Replace("\"", "\"\"");
            else
            {
                try
                {
                    return BulkBatchStream.FormatValue(value, field, false);
                }
                catch (FormatException)
                {
                    return value.ToString();
                }
            }
        }

    }

}
