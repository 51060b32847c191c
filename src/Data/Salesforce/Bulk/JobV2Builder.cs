/*
 * Builds the JSON body that creates a bulk API 2.0 job, and the small JSON body that closes or
 * aborts one. A single shared serializer, configured once in the static constructor, drops null
 * properties, camel-cases property names and writes enum members as camel-cased strings. Format
 * checks the builder before serializing it.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using System.Reflection;

namespace Devart.Data.Salesforce.Bulk
{
    [Obfuscation]
    internal sealed class JobV2Builder
    {
        /// <summary>
        /// Overrides the camel-cased name, since the JSON key is object rather than objectName.
        /// </summary>
        [JsonProperty("object")]
        public string ObjectName { get; set; }
        public BulkV2Operation Operation { get; set; }
        public string ExternalIdFieldName { get; set; }
        public string ContentType { get; set; }
        public string AssignmentRuleId { get; set; }
        public CsvLineEnding LineEnding { get; set; }
        public CsvColumnDelimiter ColumnDelimiter { get; set; }

        private static JsonSerializer jSerializer;

        static JobV2Builder()
        {
            jSerializer = new JsonSerializer();
            jSerializer.NullValueHandling = NullValueHandling.Ignore;
            jSerializer.ContractResolver = new CamelCasePropertyNamesContractResolver();
            jSerializer.Converters.Add(new Newtonsoft.Json.Converters.StringEnumConverter { CamelCaseText = true });
        }

        public JobV2Builder(string objectName, BulkV2Operation operation)
        {
            if (String.IsNullOrEmpty(objectName))
                throw new ArgumentNullException("objectName");

            this.ObjectName = objectName;
            this.Operation = operation;
            this.ColumnDelimiter = CsvColumnDelimiter.Comma;
            // These defaults give a comma-delimited CSV job with CRLF line endings; callers can
            // change them before calling Format.
            this.LineEnding = CsvLineEnding.CrLf;
            this.ContentType = "CSV";
        }

        public string Format()
        {
            if (String.IsNullOrEmpty(ObjectName))
                throw new ArgumentNullException("objectName");

            // Upsert needs ExternalIdFieldName; for other operations a null value is left out of
            // the JSON by the serializer.
            if (Operation == BulkV2Operation.Upsert && String.IsNullOrEmpty(ExternalIdFieldName))
                throw new InvalidOperationException("The upsert operation requires the external ID field.");

            return JObject.FromObject(this, jSerializer).ToString();
        }

        public static string FormatClose(bool aborted = false)
        {
            JObject jobj = new JObject();
            // This body is built without the shared serializer, so the state is the enum member
            // name unchanged: Aborted when aborted is true, and UploadComplete otherwise.
            jobj.Add("state", aborted ? JobV2State.Aborted.ToString() : JobV2State.UploadComplete.ToString());

            return jobj.ToString();
        }
    }
}
