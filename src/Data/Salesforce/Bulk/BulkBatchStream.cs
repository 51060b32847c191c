/*
 * Serializes rows of column values into a bulk upload body and tracks its size in bytes; this
 * class writes XML sObject elements, and a derived class writes CSV. The constructor wraps the
 * caller's stream in StreamWithByteCount and an auto-flushing UTF-8 StreamWriter. Callers write
 * the header, then call Write for each row followed by AcceptRow or RejectRow, and finish with
 * Flush, which adds the footer and closes the writer. Each value passes through IsNull and
 * FormatValue according to its FieldHandle, and in the XML writer a conversion failure is kept in
 * FormatError instead of escaping from Write.
 */
using System;
using System.Net;
using System.IO;
using System.Text;
using System.Security;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Devart.Data.Salesforce.Bulk
{
    /// <summary>
    /// Writes a single batch
    /// </summary>
    internal class BulkBatchStream
    {
        private HttpWebRequest request;

        private Stream outStream;

        private StreamWithByteCount stream;

        /// <summary>
        /// Has the Flush method been called on the reader/output?
        /// </summary>
        protected bool flushed;

        /// <summary>
        /// The output from this class.
        /// </summary>
        protected StreamWriter writer;

        /// <summary>
        /// Holds one entry per column; Write requires the values array to have exactly this length
        /// and pairs values with handles by index.
        /// </summary>
        protected FieldHandle[] fields;

        /// <summary>
        /// When true, null or blank values produce no output at all instead of an explicit null
        /// marker.
        /// </summary>
        protected bool ignoreBlankValues;

        internal BulkBatchStream(HttpWebRequest request, Stream outStream, FieldHandle[] fields,
            bool ignoreBlankValues, bool writeBOM = true)
        {
            if (request == null)
                throw new ArgumentNullException("request");
            if (outStream == null)
                throw new ArgumentNullException("outStream");

            this.fields = fields;
            this.ignoreBlankValues = ignoreBlankValues;
            this.request = request;
            this.outStream = outStream;
            this.stream = new StreamWithByteCount(outStream);
            // writeBOM chooses whether the UTF-8 preamble is emitted; the XML body uses the
            // default of true, and the CSV subclass passes false.
            this.writer = new StreamWriter(stream, new System.Text.UTF8Encoding(writeBOM));
            // AutoFlush pushes every write straight into StreamWithByteCount, so a row's bytes are
            // already in its cache when AcceptRow or RejectRow runs and BytesWritten is current.
            // With buffering, part of a row could arrive after the accept or reject and be kept or
            // dropped along with the wrong row.
            this.writer.AutoFlush = true;
        }

        internal HttpWebRequest Request
        {
            get
            {
                return this.request;
            }
        }

        internal Stream OutStream
        {
            get
            {
                return this.outStream;
            }
        }
        /// <summary>
        /// How large in bytes we have written the batch xml document so far.
        /// </summary>
        internal int BytesWritten
        {
            get
            {
                // Counts every byte passed to the wrapper, including the bytes of rows that are
                // later rejected.
                return this.stream.BytesWritten;
            }
        }

        internal string RowId { get; set; }

        internal string ExternalId { get; set; }

        internal string FormatError { get; private set; }

        internal bool FailedRow
        {
            get
            {
                // A row counts as failed whenever FormatError holds a message; the base Write
                // clears it at the start of each row and sets it on a conversion error.
                return !string.IsNullOrEmpty(FormatError);
            }
        }

        // Writes the beginning of the batch XML.
        internal virtual void WriteHeader()
        {
            writer.WriteLine("<?xml version=\"1.0\" encoding=\"UTF-8\"?>\r\n<sObjects xmlns=\"http://www.force.com/2009/06/asyncapi/dataload\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\">");
        }

        /// <summary>
        /// Starts caching the output of a row, so it can be dropped
        /// if the row turns out to be unusable.
        /// Always call AcceptRow or RejectRow after each call to this method.
        /// </summary>
        internal void NewRow()
        {
            this.stream.StartRow();
        }

        internal void AcceptRow()
        {
            this.stream.Accept();
        }
        internal void RejectRow()
        {
            this.stream.Reject();
        }
        /// <summary>
        /// Calls Flush() on the output.
        /// It may be hard to see why flush would need to be called separately
        /// from Dispose(), but it's needed if you still need to write use the
        /// output stream after this stream has been disposed.
        /// </summary>
        internal void Flush()
        {
            // Later calls return here, so the footer is written only once and the closed writer is
            // not touched again.
            if (this.flushed)
                return;

            WriteFooter();
            this.writer.Close();
            this.flushed = true;
        }

        /// <summary>
        /// Write row values.
        /// </summary>
        /// <param name="values">Column values.</param>
        internal virtual void Write(RowValue[] values)
        {
            if (values == null)
                throw new ArgumentNullException("values");
            if (values.Length != this.fields.Length)
                throw new ArgumentException("Value count must be equal to field count.");

            // Row output is cached from this point until the caller calls AcceptRow or RejectRow.
            // Write itself does neither, so after a FormatException the partial element stays in
            // the cache for the caller to drop.
            stream.StartRow();
            bool hasAny = false;
            // Cleared for each row so they never carry over from the previous row.
            RowId = null;
            FormatError = null;
            try
            {
                for (int i = 0; i < values.Length; i++)
                {
                    RowValue val = values[i];
                    if (!val.IsSet)
                        continue;
                    // The opening tag is written only when the first set column is reached, so a
                    // row with no set columns produces no sObject element at all.
                    if (!hasAny)
                    {
                        hasAny = true;
                        writer.WriteLine("<sObject>");
                    }
                    object value = val.Value;
                    FieldHandle fi = this.fields[i];

                    // A blank value becomes an empty element marked xsi:nil, unless
                    // ignoreBlankValues drops it entirely.
                    if (IsNull(value, fi))
                    {
                        if(!ignoreBlankValues)
                          writer.WriteLine(string.Format("<{0} xsi:nil=\"true\" />", fi.Name));
                    }
                    else
                    {
                        string str = FormatValue(value, fi, true);
                        // After the call, RowId exposes the primary field's escaped text.
                        if (fi.IsPrimary)
                            RowId = str;
                        // A reference is written as a nested sObject identified by
                        // ReferencedField. For example, RelationName Rel, ReferencedField Ext and
                        // value 7 give <Rel><sObject><Ext>7</Ext></sObject></Rel>, and a
                        // polymorphic reference first adds a <type> element holding
                        // ReferencedObject.
                        if (fi.IsReference)
                        {
                            if (fi.IsPolymorphic)
                                writer.WriteLine(string.Format("<{0}><sObject><type>{1}</type><{2}>{3}</{2}></sObject></{0}>", fi.RelationName, fi.ReferencedObject, fi.ReferencedField, str));
                            else
                                writer.WriteLine(string.Format("<{0}><sObject><{1}>{2}</{1}></sObject></{0}>", fi.RelationName, fi.ReferencedField, str));
                        }
                        else
                            writer.WriteLine(string.Format("<{0}>{1}</{0}>", fi.Name, str));
                    }
                }
                if (hasAny)
                    writer.WriteLine("</sObject>");
            }
            catch (FormatException ex)
            {
                // FormatValue wraps any conversion error in a FormatException whose message names
                // the field and its type; that message becomes the row's FormatError.
                FormatError = ex.Message;
            }
        }

        /// <summary>
        /// Write the ending of the Xml batch document.
        /// </summary>
        protected virtual void WriteFooter()
        {
            writer.Write("</sObjects>");

        }

        /// <summary>
        /// Treats these as blank: null, DBNull, a String field whose text is empty after trimming
        /// spaces (tabs are not trimmed), and a multi-select field whose text trims to []. For
        /// example, three spaces on a String field count as null, while "0" never does.
        /// </summary>
        internal static bool IsNull(object value, FieldHandle field)
        {
            if (value == null || value == DBNull.Value)
                return true;
            else if (field.Type == SalesforceType.String && string.IsNullOrEmpty(value.ToString().Trim(' ')))
                return true;
            else if (field.MultiEnum && value.ToString().Trim() == "[]")
                return true;
            else
                return false;
        }
        /// <summary>
        /// Converts a value into the text written for the field's type; escape applies XML escaping
        /// to string output, and the CSV writer passes false. Any exception raised inside, such as
        /// an invalid cast or the OverflowException from Convert.ToByte(300), is rethrown as a
        /// FormatException that carries the original as its inner exception.
        /// </summary>
        internal static string FormatValue(object value, FieldHandle field, bool escape)
        {
            try
            {
                switch (field.Type)
                {
                    case SalesforceType.Binary:
                        // Binary values must already be byte arrays; anything else fails the cast
                        // and comes out as a FormatException.
                        return Convert.ToBase64String((byte[])value);
                    case SalesforceType.String:
                        // A multi-select value given as a JSON array is first turned into its
                        // semicolon-separated form.
                        if (field.MultiEnum)
                            value = FormatMultiEnum(value.ToString());
                        return RemoveControlChars(escape ? SecurityElement.Escape(value.ToString()) : value.ToString());
                    case SalesforceType.Boolean:
                        return Convert.ToBoolean(value).ToString();
                    case SalesforceType.Byte:
                        return Convert.ToByte(value).ToString();
                    case SalesforceType.Int:
                        return Convert.ToInt32(value).ToString();
                    case SalesforceType.Double:
                        return SalesforceParametersFormatter.Format(System.Data.DbType.Double, Convert.ToDouble(value));
                    case SalesforceType.Date:
                        DateTime date;
                        // A TimeSpan is treated as an offset from DateTime.MinValue, so 13:30
                        // becomes that date at 13:30. A DateTimeOffset is converted to UTC, and
                        // anything else goes through Convert.ToDateTime.
                        if (value is TimeSpan)
                            date = new DateTime() + (TimeSpan)value;
                        else if(value is DateTimeOffset)
                            date = ((DateTimeOffset)value).UtcDateTime;
                        else
                            date = Convert.ToDateTime(value);
                        return SalesforceParametersFormatter.Format(System.Data.DbType.Date, date);
                    case SalesforceType.DateTime:
                        DateTime dateTime;
                        if (value is TimeSpan)
                            dateTime = new DateTime() + (TimeSpan)value;
                        else if (value is DateTimeOffset)
                            dateTime = ((DateTimeOffset)value).UtcDateTime;
                        else
                            dateTime = Convert.ToDateTime(value);
                        return SalesforceParametersFormatter.Format(System.Data.DbType.DateTime, dateTime);
                    case SalesforceType.Time:
                        DateTime time;
                        if (value is TimeSpan)
                            time = new DateTime() + (TimeSpan)value;
                        else if (value is DateTimeOffset)
                            time = ((DateTimeOffset)value).UtcDateTime;
                        else
                            time = Convert.ToDateTime(value);
                        return SalesforceParametersFormatter.Format(System.Data.DbType.Time, time);
                    // Other types fall back to ToString, with the same escaping and
                    // control-character removal as strings.
                    default:
                        return RemoveControlChars(escape ? SecurityElement.Escape(value.ToString()) : value.ToString());
                }
            }
            catch(Exception ex)
            {
                throw new FormatException(string.Format("field '{0}', type '{1}', error: {2}]", field.Name, field.Type, ex.Message), ex);
            }
        }

        /// <summary>
        /// Only text containing [ is parsed as a JSON array; for example ["A","B"] becomes A;B. If
        /// parsing fails, the text is returned unchanged, so plain A;B input passes through as is.
        /// </summary>
        protected static string FormatMultiEnum(string value)
        {
            if (value.IndexOf('[') > -1)
            {
                try
                {
                    var jsonArray = JArray.Parse(value);
                    value = string.Join(";", jsonArray.Select(x => x.Value<string>()).ToArray());
                }
                catch { }
            }
            return value;
        }

        /// <summary>
        /// Drops characters with codes 0 to 31 except tab, newline and carriage return; codes 32
        /// and above are kept.
        /// </summary>
        private static string RemoveControlChars(string input)
        {
            return new string(
                input.Where(c => c > 31 || c == '\t' || c == '\n' || c == '\r').ToArray());
        }

        #region Nested Types

        /// <summary>
        /// Wraps the output stream, counts the bytes written and can hold one row in memory:
        /// between StartRow and Accept or Reject, writes go to cachedRow instead of the inner
        /// stream. Reads, seeks and length calls are forwarded to the inner stream unchanged.
        /// </summary>
        private sealed class StreamWithByteCount : Stream
        {
            private Stream inner;
            private int bytesWritten;
            private bool cacheRow = false;
            private MemoryStream cachedRow = new MemoryStream();

            internal StreamWithByteCount(Stream inner)
            {
                this.inner = inner;
            }

            /// <summary>
            /// Disposing or closing the wrapper also disposes or closes the wrapped stream, so
            /// closing the StreamWriter reaches the stream passed to BulkBatchStream.
            /// </summary>
            protected override void  Dispose(bool disposing)
            {
                if (disposing)
                    inner.Dispose();
                base.Dispose(disposing);
            }

            public override void  Close()
            {
                inner.Close();
                base.Close();
            }
            /// <summary>
            /// How much have we written to TheStream so far?
            /// </summary>
            internal int BytesWritten
            {
                get { return this.bytesWritten; }
            }

            public override bool CanRead
            {
                get { return inner.CanRead; }
            }

            public override bool CanSeek
            {
                get { return this.inner.CanSeek; }
            }

            public override bool CanWrite
            {
                get { return this.inner.CanWrite; }
            }

            public override void Flush()
            {
                // While a row is cached, the inner stream is not flushed, because the row's bytes
                // are held in memory and may still be dropped.
                if (!cacheRow)
                    inner.Flush();
            }

            public override long Length
            {
                get { return inner.Length; }
            }

            public override long Position
            {
                get
                {
                    return inner.Position;
                }
                set
                {
                    inner.Position = value;
                }
            }

            public override int  Read(byte[] buffer, int offset, int count)
            {
                return inner.Read(buffer, offset, count);
            }
            public override long Seek(long offset, SeekOrigin origin)
            {
                return inner.Seek(offset, origin);
            }

            public override void SetLength(long value)
            {
                inner.SetLength(value);
            }

            public override void  Write(byte[] buffer, int offset, int count)
            {
                // The count grows before the caching decision, so rejected rows still add to
                // BytesWritten.
                this.bytesWritten += count;
                if (cacheRow)
                    cachedRow.Write(buffer, offset, count);
                else
                    inner.Write(buffer, offset, count);
            }

            internal void StartRow()
            {
                cacheRow = true;
                // Truncating the cache here discards any bytes left over from a previously
                // rejected row.
                cachedRow.SetLength(0);
            }
            internal void Accept()
            {
                cacheRow = false;
                // Copies the cached row to the inner stream and flushes it, so accepted rows reach
                // the output in the order they were accepted.
                cachedRow.WriteTo(inner);
                inner.Flush();
            }
            internal void Reject()
            {
                // Only stops caching; the rejected bytes stay in cachedRow until the next StartRow
                // truncates them, and they are never written out.
                cacheRow = false;
            }
        }

        #endregion
    }

    /// <summary>
    /// Describes one output column. The first constructor builds a plain field; the second builds a
    /// reference, which is written through RelationName and ReferencedField and is never primary,
    /// multi-select or an external ID.
    /// </summary>
    internal class FieldHandle
    {
        internal readonly string Name;
        internal readonly string RelationName;
        internal readonly SalesforceType Type;
        internal readonly bool IsPrimary;
        internal readonly bool IsReference;
        internal readonly bool IsPolymorphic;
        internal readonly string ReferencedObject;
        internal readonly string ReferencedField;
        internal readonly bool MultiEnum;
        internal readonly bool IsExternalId;

        internal FieldHandle(string name, SalesforceType type, bool isPrimary, bool multiEnum, bool isExternal)
        {
            this.Name = name;
            this.RelationName = null;
            this.Type = type;
            this.IsPrimary = isPrimary;
            this.IsReference = false;
            this.IsPolymorphic = false;
            this.ReferencedObject = null;
            this.ReferencedField = null;
            this.MultiEnum = multiEnum;
            this.IsExternalId = isExternal;
        }

        internal FieldHandle(string name, string relationName, SalesforceType type, string referencedObject, string referencedField, bool isPolymorphic)
        {
            Name = name;
            RelationName = relationName;
            Type = type;
            IsPrimary = false;
            IsReference = true;
            IsPolymorphic = isPolymorphic;
            ReferencedObject = referencedObject;
            ReferencedField = referencedField;
            MultiEnum = false;
            IsExternalId = false;
        }
    }
}
