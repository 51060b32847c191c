using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;
using Devart.Data.Salesforce.Bulk;
using Devart.Data.Salesforce.Bulk.Api;
using Devart.Data.Salesforce.Rest;
using Newtonsoft.Json;

namespace Devart.Data.Salesforce
{
  /// <summary>
  /// The Bulk API calls: v1 jobs and batches at /services/async/{version}/job (XML, session in
  /// X-SFDC-Session), v2 ingest jobs at /services/data/v{version}/jobs/ingest (JSON and CSV, session
  /// as Bearer token), on the host of the login's serverUrl.
  /// </summary>
  internal sealed partial class SalesforceService
  {
    /// <summary>
    /// The wait before each poll of a batch's state.
    /// </summary>
    private const int BatchPollInterval = 1000;

    private static readonly XNamespace AsyncNs = "http://www.force.com/2009/06/asyncapi/dataload";

    // The v1 jobs made with CSV content; their batches go as text/csv.
    private readonly HashSet<string> csvJobs = new HashSet<string>();

    #region Bulk API v1

    /// <summary>
    /// Creates a v1 job; csvContent makes its batches and results CSV instead of XML.
    /// </summary>
    public BulkJob CreateJob(string objectName, BulkJobOperation operation, string externalIdFieldName, bool parallel, string assignmentRuleId, bool csvContent)
    {
      JobInfo info = new JobInfo
      {
        operation = BulkJob.JobOperationToOperationEnum(operation),
        operationSpecified = true,
        @object = objectName,
        externalIdFieldName = externalIdFieldName,
        concurrencyMode = parallel ? "Parallel" : "Serial",
        contentType = csvContent ? "CSV" : "XML",
        assignmentRuleId = string.IsNullOrEmpty(assignmentRuleId) ? null : assignmentRuleId
      };
      BulkJob job = new BulkJob(objectName);
      job.UpdateState(SendV1<JobInfo>("POST", JobUrl(null), Serialize(info)));
      if (csvContent)
        csvJobs.Add(job.ID);
      return job;
    }

    public BulkBatch CreateQueryBatch(BulkJob job, string soql)
    {
      string contentType = csvJobs.Contains(job.ID) ? "text/csv; charset=UTF-8" : "application/xml; charset=UTF-8";
      BulkBatch batch = new BulkBatch(job);
      batch.UpdateState(SendV1<BatchInfo>("POST", JobUrl(job.ID) + "/batch", soql, contentType));
      return batch;
    }

    /// <summary>
    /// Waits the poll interval, then reads the batch's state again.
    /// </summary>
    public void UpdateBatch(BulkBatch batch)
    {
      Thread.Sleep(BatchPollInterval);
      batch.UpdateState(SendV1<BatchInfo>("GET", BatchUrl(batch), null));
    }

    /// <summary>
    /// Reads the states of all the job's batches into the batches of the dictionary (by id).
    /// </summary>
    public void UpdateBatches(BulkJob job, Dictionary<string, BulkBatch> batches)
    {
      BatchInfoList list = SendV1<BatchInfoList>("GET", JobUrl(job.ID) + "/batch", null);
      if (list.batchInfo == null)
        return;
      foreach (BatchInfo info in list.batchInfo)
      {
        BulkBatch batch;
        if (batches.TryGetValue(info.id, out batch))
          batch.UpdateState(info);
      }
    }

    public void CloseJob(BulkJob job)
    {
      JobInfo info = new JobInfo { state = JobStateEnum.Closed, stateSpecified = true };
      job.UpdateState(SendV1<JobInfo>("POST", JobUrl(job.ID), Serialize(info)));
    }

    public string[] GetQueryBatchResultIds(BulkBatch batch)
    {
      XElement list = XElement.Load(OpenV1(BatchUrl(batch) + "/result"));
      return list.Elements(AsyncNs + "result").Select(e => e.Value).ToArray();
    }

    public Stream GetQueryBatchResultStream(BulkBatch batch, string resultId)
    {
      return OpenV1(BatchUrl(batch) + "/result/" + resultId);
    }

    /// <summary>
    /// Starts the POST of a data batch; the caller writes the rows into the stream and sends it
    /// with PostBatch.
    /// </summary>
    public BulkBatchStream CreateBatchStream(BulkJob job, FieldHandle[] fields)
    {
      HttpWebRequest request = CreateV1Request("POST", JobUrl(job.ID) + "/batch");
      request.ContentType = "application/xml; charset=UTF-8";
      return new BulkBatchStream(request, request.GetRequestStream(), fields, IgnoreBlankValues);
    }

    public BulkBatch PostBatch(BulkJob job, BulkBatchStream stream)
    {
      stream.Flush();
      BulkBatch batch = new BulkBatch(job);
      using (Stream answer = GetResponseStream(stream.Request, false))
        batch.UpdateState(Deserialize<BatchInfo>(answer));
      return batch;
    }

    /// <summary>
    /// Reads the per-record results of a data batch in input order: id (null when not set),
    /// success, and the first error's message.
    /// </summary>
    public void GetBatchResult(BulkBatch batch, Action<string, bool, string> onResult)
    {
      XElement results = XElement.Load(OpenV1(BatchUrl(batch) + "/result"));
      foreach (XElement result in results.Elements(AsyncNs + "result"))
      {
        XElement id = result.Element(AsyncNs + "id");
        string message = result.Elements(AsyncNs + "errors").Select(e => (string)e.Element(AsyncNs + "message")).FirstOrDefault();
        onResult(id == null || id.Value.Length == 0 ? null : id.Value, (bool)result.Element(AsyncNs + "success"), message);
      }
    }

    private string JobUrl(string jobId)
    {
      string url = BulkBaseUrl() + "/services/async/" + ApiVersion + "/job";
      return jobId == null ? url : url + "/" + jobId;
    }

    private string BatchUrl(BulkBatch batch)
    {
      return JobUrl(batch.Job.ID) + "/batch/" + batch.ID;
    }

    private HttpWebRequest CreateV1Request(string method, string url)
    {
      HttpWebRequest request = CreateBulkRequest(method, url);
      request.Headers["X-SFDC-Session"] = sessionHeader.sessionId;
      return request;
    }

    private T SendV1<T>(string method, string url, string body, string contentType = "application/xml; charset=UTF-8")
    {
      HttpWebRequest request = CreateV1Request(method, url);
      if (body != null)
        WriteBody(request, body, contentType);
      using (Stream answer = GetResponseStream(request, false))
        return Deserialize<T>(answer);
    }

    private Stream OpenV1(string url)
    {
      return GetResponseStream(CreateV1Request("GET", url), false);
    }

    private static string Serialize<T>(T value)
    {
      using (MemoryStream stream = new MemoryStream())
      {
        using (XmlWriter writer = XmlWriter.Create(stream, new XmlWriterSettings { Encoding = new UTF8Encoding(false) }))
          new XmlSerializer(typeof(T)).Serialize(writer, value);
        return Encoding.UTF8.GetString(stream.ToArray());
      }
    }

    private static T Deserialize<T>(Stream stream)
    {
      return (T)new XmlSerializer(typeof(T)).Deserialize(stream);
    }

    #endregion

    #region Bulk API v2

    /// <summary>
    /// Creates an ingest job from the JobV2Builder body.
    /// </summary>
    public JobV2Info CreateJobV2(string body)
    {
      return SendV2<JobV2Info>("POST", IngestUrl(null), body);
    }

    /// <summary>
    /// Starts the PUT of the job's CSV data, in the job's delimiter and line ending.
    /// </summary>
    public BulkJobV2DataStream CreateJobV2DataStream(JobV2Info job, FieldHandle[] fields)
    {
      HttpWebRequest request = CreateV2Request("PUT", IngestUrl(job.Id) + "/batches");
      request.ContentType = "text/csv";
      return new BulkJobV2DataStream(request, request.GetRequestStream(), fields, job.GetColumnDelimiter(), job.GetRowDelimiter(), IgnoreBlankValues);
    }

    public void CloseJobV2DataStream(BulkJobV2DataStream stream)
    {
      stream.Flush();
      GetResponseStream(stream.Request, true).Dispose();
    }

    /// <summary>
    /// Sets the job's state with the JobV2Builder.FormatClose body (UploadComplete or Aborted).
    /// </summary>
    public JobV2Info CloseV2Job(string jobId, string body)
    {
      return SendV2<JobV2Info>("PATCH", IngestUrl(jobId), body);
    }

    public JobV2Info GetJobInfo(string jobId)
    {
      return SendV2<JobV2Info>("GET", IngestUrl(jobId), null);
    }

    /// <summary>
    /// Reads the successful records (sf__Id, sf__Created, then the input columns); idField and
    /// externalIdField name the input columns that give OriginalId and ExternalId.
    /// </summary>
    public void GetJobSuccessResult(JobV2Info job, Action<RecordResult> onResult, string idField, string externalIdField)
    {
      ReadJobResult(job, "successfulResults/", true, onResult, idField, externalIdField);
    }

    /// <summary>
    /// Reads the failed records (sf__Id, sf__Error, then the input columns).
    /// </summary>
    public void GetJobFailedResult(JobV2Info job, Action<RecordResult> onResult, string idField, string externalIdField)
    {
      ReadJobResult(job, "failedResults/", false, onResult, idField, externalIdField);
    }

    private void ReadJobResult(JobV2Info job, string resource, bool success, Action<RecordResult> onResult, string idField, string externalIdField)
    {
      Stream stream = GetResponseStream(CreateV2Request("GET", IngestUrl(job.Id) + "/" + resource), true);
      using (CsvReader reader = new CsvReader(stream, job.GetColumnDelimiter(), job.LineEnding == CsvLineEnding.CrLf))
      {
        // The first Read takes the header.
        if (!reader.Read())
          return;
        while (reader.Read())
        {
          string id = reader.GetValue("sf__Id");
          onResult(new RecordResult
          {
            Id = string.IsNullOrEmpty(id) ? null : id,
            Success = success,
            ErrorText = success ? null : reader.GetValue("sf__Error"),
            OriginalId = idField != null ? reader.GetValue(idField) : null,
            ExternalId = externalIdField != null ? reader.GetValue(externalIdField) : null
          });
        }
      }
    }

    private string IngestUrl(string jobId)
    {
      string url = BulkBaseUrl() + "/services/data/v" + ApiVersion + "/jobs/ingest/";
      return jobId == null ? url : url + jobId;
    }

    private HttpWebRequest CreateV2Request(string method, string url)
    {
      HttpWebRequest request = CreateBulkRequest(method, url);
      request.Headers[HttpRequestHeader.Authorization] = "Bearer " + sessionHeader.sessionId;
      request.Accept = "application/json";
      return request;
    }

    private T SendV2<T>(string method, string url, string body)
    {
      HttpWebRequest request = CreateV2Request(method, url);
      if (body != null)
        WriteBody(request, body, "application/json; charset=UTF-8");
      using (StreamReader reader = new StreamReader(GetResponseStream(request, true)))
        return JsonConvert.DeserializeObject<T>(reader.ReadToEnd());
    }

    #endregion

    private string BulkBaseUrl()
    {
      EnsureSession();
      return instanceUrl;
    }

    private HttpWebRequest CreateBulkRequest(string method, string url)
    {
      HttpWebRequest request = WebRequest.CreateHttp(url);
      request.Method = method;
      request.UserAgent = userAgent;
      request.Timeout = (int)timeout.TotalMilliseconds;
      if (!string.IsNullOrEmpty(options.ProxyHost))
      {
        request.Proxy = new WebProxy(options.ProxyHost, options.ProxyPort);
        if (!string.IsNullOrEmpty(options.ProxyUser))
          request.Proxy.Credentials = new NetworkCredential(options.ProxyUser, options.ProxyPassword);
      }
      return request;
    }

    private static void WriteBody(HttpWebRequest request, string body, string contentType)
    {
      request.ContentType = contentType;
      byte[] bytes = new UTF8Encoding(false).GetBytes(body);
      using (Stream stream = request.GetRequestStream())
        stream.Write(bytes, 0, bytes.Length);
    }

    /// <summary>
    /// Sends the request and returns the answer's body; an error answer becomes a
    /// SalesforceException: from the XML error (exceptionCode, exceptionMessage) of v1, or from the
    /// JSON error list (errorCode, message, fields) of v2.
    /// </summary>
    private static Stream GetResponseStream(HttpWebRequest request, bool json)
    {
      try
      {
        return request.GetResponse().GetResponseStream();
      }
      catch (WebException ex) when (ex.Response is HttpWebResponse)
      {
        HttpWebResponse response = (HttpWebResponse)ex.Response;
        int status = (int)response.StatusCode;
        string text;
        using (StreamReader reader = new StreamReader(response.GetResponseStream()))
          text = reader.ReadToEnd();
        try
        {
          if (json)
          {
            Error[] errors = JsonConvert.DeserializeObject<Error[]>(text);
            if (errors != null && errors.Length > 0)
              throw new SalesforceException(RestErrorHelper.FormatError(errors), status, errors[0].ErroCode,
                new SalesforceErrorCollection(RestErrorHelper.ConvertToSalesforceErrors(errors, status)));
          }
          else
          {
            XElement error = XElement.Parse(text);
            string code = (string)error.Element(AsyncNs + "exceptionCode");
            string message = (string)error.Element(AsyncNs + "exceptionMessage");
            if (message != null)
              throw new SalesforceException(message, status, code);
          }
        }
        catch (Exception parseError) when (parseError is JsonException || parseError is System.Xml.XmlException)
        {
          // Not an error document: the text is the message.
        }
        throw new SalesforceException(string.IsNullOrEmpty(text) ? ex.Message : text, status, ex);
      }
    }
  }
}
