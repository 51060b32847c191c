// A stand-in for Salesforce: Bulk API v1 (XML/CSV jobs and batches), Bulk API v2 ingest jobs, Analytics report routes.
using System.Globalization;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Xml.Linq;

namespace SalesforceServer;

public sealed class BulkHandler
{
  static readonly XNamespace A = "http://www.force.com/2009/06/asyncapi/dataload";
  static readonly XNamespace Xsi = "http://www.w3.org/2001/XMLSchema-instance";

  readonly Store store;
  readonly SoapHandler soap;
  readonly Dictionary<string, Job> jobs = new Dictionary<string, Job>();

  sealed class Job
  {
    public string Id, Object, Operation, ExtId, ContentType, State, AssignmentRuleId, Version, LineEnding = "LF", Delimiter = "COMMA", Error;
    public bool Parallel = true;
    public DateTime Created, Modified;
    public List<Batch> Batches = new List<Batch>();
    public StringBuilder Data = new StringBuilder();
    public List<string> Header;
    public List<(string Id, bool Created, string Error, List<string> Row)> Results = new List<(string, bool, string, List<string>)>();
  }

  sealed class Batch
  {
    public string Id, State, StateMessage, ResultText;
    public int Processed, Failed;
    public bool Reported;
    public DateTime Created;
    public Dictionary<string, string> QueryResults = new Dictionary<string, string>();
  }

  sealed class BulkError : Exception
  {
    public string Code;
    public int Status;
    public BulkError(int status, string code, string message) : base(message) { Status = status; Code = code; }
  }

  public BulkHandler(Store store, SoapHandler soap)
  {
    this.store = store;
    this.soap = soap;
  }

  public void Map(WebApplication app)
  {
    app.MapMethods("/services/async/{version}/{**path}", new[] { "GET", "POST" }, V1);
    app.MapMethods("/services/data/v{version}/jobs/ingest/{**path}", new[] { "GET", "POST", "PUT", "PATCH" }, V2);
    app.MapMethods("/services/data/v{version}/analytics/reports/{id}/{**rest}", new[] { "GET", "POST" }, Report);
  }

  static async Task<string> Body(HttpContext ctx)
  {
    using var reader = new StreamReader(ctx.Request.Body, Encoding.UTF8, true);
    var text = await reader.ReadToEndAsync();
    return text.TrimStart('\uFEFF');
  }

  // ---------- Bulk API v1 ----------

  async Task V1(HttpContext ctx)
  {
    var body = await Body(ctx);
    var parts = ((string)ctx.Request.RouteValues["path"] ?? "").Split('/', StringSplitOptions.RemoveEmptyEntries);
    string version = (string)ctx.Request.RouteValues["version"];
    XElement answer;
    string text = null, type = "application/xml";
    int status = 200;
    try
    {
      lock (store.Sync)
      {
        if (!soap.ValidSession(ctx.Request.Headers["X-SFDC-Session"]))
          throw new BulkError(400, "InvalidSessionId", "Invalid session id");
        if (parts.Length == 0 || parts[0] != "job")
          throw new BulkError(404, "InvalidUrl", "Unknown resource");
        bool post = ctx.Request.Method == "POST";
        if (parts.Length == 1 && post)
        {
          answer = JobXml(CreateJobV1(XElement.Parse(body), version));
          status = 201;
        }
        else
        {
          var job = FindJob(parts.Length > 1 ? parts[1] : null);
          if (parts.Length == 2)
          {
            if (post)
            {
              var state = SoapHandler.Child(XElement.Parse(body), "state");
              if (state is "Closed" or "Aborted")
                job.State = state;
              job.Modified = store.Now();
            }
            answer = JobXml(job);
          }
          else if (parts[2] != "batch")
            throw new BulkError(404, "InvalidUrl", "Unknown resource");
          else if (parts.Length == 3 && post)
          {
            answer = BatchXml(job, AddBatch(job, body, ctx.Request.ContentType));
            status = 201;
          }
          else if (parts.Length == 3)
            answer = new XElement(A + "batchInfoList", job.Batches.Select(b => BatchXml(job, b)));
          else
          {
            var b = job.Batches.FirstOrDefault(x => x.Id == parts[3]) ?? throw new BulkError(400, "InvalidBatch", "Invalid batch id");
            if (parts.Length == 4)
              answer = BatchXml(job, b);
            else if (job.Operation is "query" or "queryAll")
            {
              if (parts.Length == 5)
                answer = new XElement(A + "result-list", b.QueryResults.Keys.Select(k => new XElement(A + "result", k)));
              else
              {
                answer = null;
                text = b.QueryResults.TryGetValue(parts[5], out var r) ? r : throw new BulkError(400, "InvalidBatch", "Invalid result id");
                type = job.ContentType == "CSV" ? "text/csv" : "application/xml";
              }
            }
            else
            {
              answer = null;
              text = b.ResultText;
              type = job.ContentType == "CSV" ? "text/csv" : "application/xml";
            }
          }
        }
      }
    }
    catch (Exception e) when (e is BulkError || e is System.Xml.XmlException)
    {
      var be = e as BulkError ?? new BulkError(400, "InvalidXML", e.Message);
      answer = new XElement(A + "error", new XElement(A + "exceptionCode", be.Code), new XElement(A + "exceptionMessage", be.Message));
      status = be.Status;
    }
    ctx.Response.StatusCode = status;
    ctx.Response.ContentType = type + "; charset=UTF-8";
    await ctx.Response.WriteAsync(text ?? "<?xml version=\"1.0\" encoding=\"UTF-8\"?>" + answer.ToString(SaveOptions.DisableFormatting), Encoding.UTF8);
  }

  Job FindJob(string id)
  {
    if (id == null || !jobs.TryGetValue(Store.To18(id), out var job))
      throw new BulkError(400, "InvalidJob", "Invalid job id: " + id);
    return job;
  }

  Job CreateJobV1(XElement info, string version)
  {
    var job = NewJob(SoapHandler.Child(info, "object"), SoapHandler.Child(info, "operation"), SoapHandler.Child(info, "externalIdFieldName"), version);
    job.ContentType = SoapHandler.Child(info, "contentType") ?? "XML";
    job.Parallel = SoapHandler.Child(info, "concurrencyMode") != "Serial";
    job.AssignmentRuleId = SoapHandler.Child(info, "assignmentRuleId");
    if (job.ContentType is not ("XML" or "CSV"))
      throw new BulkError(400, "InvalidJob", "Unsupported content type " + job.ContentType);
    return job;
  }

  Job NewJob(string obj, string op, string extId, string version)
  {
    var o = store.Object(obj ?? "") ?? throw new BulkError(400, "InvalidJob", "Unable to find object: " + obj);
    if (op is not ("insert" or "update" or "upsert" or "delete" or "hardDelete" or "query" or "queryAll"))
      throw new BulkError(400, "InvalidJob", "Invalid operation: " + op);
    if (op == "upsert" && (o.Field(extId ?? "") is not FieldDef f || !(f.ExternalId || f.IdLookup)))
      throw new BulkError(400, "InvalidJob", "External ID was blank or not an external ID field for " + o.Name);
    var now = store.Now();
    var job = new Job { Id = store.NewId("750"), Object = o.Name, Operation = op, ExtId = extId, State = "Open", Created = now, Modified = now, Version = version };
    jobs[job.Id] = job;
    return job;
  }

  XElement JobXml(Job j)
  {
    var done = j.Batches.Where(b => b.Reported).ToList();
    // This stub fixes the in-progress count, retries and processing times at 0, whereas Salesforce
    // reports live values.
    return new XElement(A + "jobInfo",
      new XElement(A + "id", j.Id), new XElement(A + "operation", j.Operation), new XElement(A + "object", j.Object),
      new XElement(A + "createdById", store.UserId), new XElement(A + "createdDate", Dt(j.Created)),
      new XElement(A + "systemModstamp", Dt(j.Modified)), new XElement(A + "state", j.State),
      j.ExtId == null ? null : new XElement(A + "externalIdFieldName", j.ExtId),
      new XElement(A + "concurrencyMode", j.Parallel ? "Parallel" : "Serial"), new XElement(A + "contentType", j.ContentType),
      new XElement(A + "numberBatchesQueued", j.Batches.Count(b => !b.Reported)),
      new XElement(A + "numberBatchesInProgress", 0),
      new XElement(A + "numberBatchesCompleted", done.Count(b => b.State == "Completed")),
      new XElement(A + "numberBatchesFailed", done.Count(b => b.State == "Failed")),
      new XElement(A + "numberBatchesTotal", j.Batches.Count),
      new XElement(A + "numberRecordsProcessed", done.Sum(b => b.Processed)), new XElement(A + "numberRetries", 0),
      new XElement(A + "apiVersion", j.Version),
      j.AssignmentRuleId == null ? null : new XElement(A + "assignmentRuleId", j.AssignmentRuleId),
      new XElement(A + "numberRecordsFailed", done.Sum(b => b.Failed)),
      new XElement(A + "totalProcessingTime", 0), new XElement(A + "apiActiveProcessingTime", 0), new XElement(A + "apexProcessingTime", 0));
  }

  // A batch is done when it is added; it reports Queued once, then its final state.
  XElement BatchXml(Job j, Batch b)
  {
    string state = b.Reported ? b.State : "Queued";
    var e = new XElement(A + "batchInfo",
      new XElement(A + "id", b.Id), new XElement(A + "jobId", j.Id), new XElement(A + "state", state),
      b.Reported && b.StateMessage != null ? new XElement(A + "stateMessage", b.StateMessage) : null,
      new XElement(A + "createdDate", Dt(b.Created)), new XElement(A + "systemModstamp", Dt(b.Created)),
      new XElement(A + "numberRecordsProcessed", b.Reported ? b.Processed : 0),
      new XElement(A + "numberRecordsFailed", b.Reported ? b.Failed : 0),
      new XElement(A + "totalProcessingTime", 0), new XElement(A + "apiActiveProcessingTime", 0), new XElement(A + "apexProcessingTime", 0));
    b.Reported = true;
    return e;
  }

  static string Dt(DateTime d) => FieldDef.Format(d, null);

  Batch AddBatch(Job job, string body, string contentType)
  {
    if (job.State != "Open")
      throw new BulkError(400, "InvalidJobState", "Job " + job.Id + " is not open");
    // This stub processes a batch as soon as it is added, whereas Salesforce queues batches and
    // processes them asynchronously.
    var b = new Batch { Id = store.NewId("751"), Created = store.Now(), State = "Completed" };
    job.Batches.Add(b);
    var o = store.Object(job.Object);
    if (job.Operation is "query" or "queryAll")
    {
      try
      {
        var q = Soql.Parse(body.Trim(), store);
        var rows = Soql.Execute(q, store, job.Operation == "queryAll");
        b.Processed = rows.Count;
        b.QueryResults[store.NewId("752")] = job.ContentType == "CSV" ? QueryCsv(q, rows) : QueryXml(q, rows);
      }
      catch (ApiFault f)
      {
        b.State = "Failed";
        b.StateMessage = f.Code + " : " + f.Message.Trim();
      }
      return b;
    }
    List<XElement> records;
    if (job.ContentType == "CSV")
      records = CsvRecords(o, ParseCsv(body, ','), null);
    else
      records = XElement.Parse(body).Elements().Where(e => e.Name.LocalName == "sObject").Select(e => ToSObject(o, e)).ToList();
    if (records.Count == 0)
    {
      b.State = "Failed";
      b.StateMessage = "InvalidBatch : Records not found";
      return b;
    }
    var ext = job.Operation == "upsert" ? o.Field(job.ExtId) : null;
    var results = new List<(string Id, bool Created, string Code, string Message, string[] Fields)>();
    foreach (var so in records)
      results.Add(soap.Apply(job.Operation, o, so, ext));
    b.Processed = results.Count;
    b.Failed = results.Count(r => r.Code != null);
    if (job.ContentType == "CSV")
    {
      var sb = new StringBuilder("\"Id\",\"Success\",\"Created\",\"Error\"\n");
      foreach (var r in results)
        sb.Append(Csv(r.Code == null ? r.Id : "")).Append(',').Append(Csv(r.Code == null ? "true" : "false")).Append(',')
          .Append(Csv(r.Created ? "true" : "false")).Append(',').Append(Csv(r.Code == null ? "" : r.Code + ":" + r.Message + ":" + string.Join(",", r.Fields ?? Array.Empty<string>()) + " --")).Append('\n');
      b.ResultText = sb.ToString();
    }
    else
      b.ResultText = "<?xml version=\"1.0\" encoding=\"UTF-8\"?>" + new XElement(A + "results", new XAttribute(XNamespace.Xmlns + "xsi", Xsi.NamespaceName),
        results.Select(r => new XElement(A + "result",
          r.Code == null ? new XElement(A + "id", r.Id) : new XElement(A + "id", new XAttribute(Xsi + "nil", "true")),
          new XElement(A + "success", r.Code == null ? "true" : "false"),
          new XElement(A + "created", r.Created ? "true" : "false"),
          r.Code == null ? null : new XElement(A + "errors",
            (r.Fields ?? Array.Empty<string>()).Select(f => new XElement(A + "fields", f)),
            new XElement(A + "message", r.Message), new XElement(A + "statusCode", r.Code))))).ToString(SaveOptions.DisableFormatting);
    return b;
  }

  // A bulk XML record (<F>v</F>, <F xsi:nil="true"/>, <Rel><sObject>[<type/>]<Ext>v</Ext></sObject></Rel>) in the SOAP sObject form.
  static XElement ToSObject(ObjectDef o, XElement e)
  {
    var so = new XElement("sObject", new XElement("type", o.Name));
    foreach (var f in e.Elements())
    {
      var inner = f.Elements().FirstOrDefault(c => c.Name.LocalName == "sObject");
      so.Add(inner != null ? new XElement(f.Name.LocalName, inner.Elements().Select(c => new XElement(c.Name.LocalName, c.Value))) : new XElement(f.Name.LocalName, f.Attributes(), f.Value));
    }
    return so;
  }

  static List<XElement> CsvRecords(ObjectDef o, List<List<string>> rows, List<string> header)
  {
    var list = new List<XElement>();
    if (rows.Count == 0)
      return list;
    header ??= rows[0];
    foreach (var row in rows.Skip(1))
    {
      var so = new XElement("sObject", new XElement("type", o.Name));
      for (int i = 0; i < header.Count && i < row.Count; i++)
      {
        var v = row[i];
        if (v.Length == 0)
          continue;
        var name = header[i].Trim();
        int dot = name.IndexOf('.');
        if (v == "#N/A")
          so.Add(new XElement(name, new XAttribute(Xsi + "nil", "true")));
        else if (dot > 0)
          so.Add(new XElement(name.Substring(0, dot), new XElement(name.Substring(dot + 1), v)));
        else
          so.Add(new XElement(name, v));
      }
      list.Add(so);
    }
    return list;
  }

  static List<List<string>> ParseCsv(string text, char delim)
  {
    var rows = new List<List<string>>();
    var row = new List<string>();
    var cell = new StringBuilder();
    bool quoted = false, any = false;
    for (int i = 0; i < text.Length; i++)
    {
      char c = text[i];
      if (quoted)
      {
        if (c == '"' && i + 1 < text.Length && text[i + 1] == '"') { cell.Append('"'); i++; }
        else if (c == '"') quoted = false;
        else cell.Append(c);
        continue;
      }
      if (c == '"') { quoted = true; any = true; }
      else if (c == delim) { row.Add(cell.ToString()); cell.Clear(); any = true; }
      else if (c == '\r') { }
      else if (c == '\n')
      {
        if (any || cell.Length > 0) { row.Add(cell.ToString()); rows.Add(row); }
        row = new List<string>(); cell.Clear(); any = false;
      }
      else { cell.Append(c); any = true; }
    }
    if (any || cell.Length > 0) { row.Add(cell.ToString()); rows.Add(row); }
    return rows;
  }

  static string Csv(string v) => v == null ? "" : "\"" + v.Replace("\"", "\"\"") + "\"";

  string QueryXml(SoqlQuery q, List<Row> rows)
  {
    var root = new XElement(A + "queryResult", new XAttribute(XNamespace.Xmlns + "xsi", Xsi.NamespaceName));
    foreach (var row in rows)
    {
      var rec = new XElement(A + "records", new XAttribute(Xsi + "type", "sObject"), new XElement(A + "type", q.From.Name),
        q.Items.Any(i => i.Expr is PathExpr { Path.Hops.Count: 0, Path.Field.Type: "id" }) ? new XElement(A + "Id", row.Rec.Id) : new XElement(A + "Id", new XAttribute(Xsi + "nil", "true")));
      foreach (var item in q.Items)
      {
        var v = FieldDef.Format(Soql.Eval(item.Expr, row, store), item.Expr.Type);
        var leaf = v == null ? new XElement(A + item.OutName, new XAttribute(Xsi + "nil", "true")) : new XElement(A + item.OutName, v);
        // A parent path is nested as the partner API does: <Owner xsi:type="sObject"><type/><Id nil/><Name/></Owner>.
        var hops = item.Expr is PathExpr pe ? pe.Path.Hops : new List<FieldDef>();
        for (int h = hops.Count - 1; h >= 0; h--)
          leaf = new XElement(A + hops[h].RelationshipName, new XAttribute(Xsi + "type", "sObject"),
            new XElement(A + "type", hops[h].ReferenceTo[0]), new XElement(A + "Id", new XAttribute(Xsi + "nil", "true")), leaf);
        rec.Add(leaf);
      }
      root.Add(rec);
    }
    return "<?xml version=\"1.0\" encoding=\"UTF-8\"?>" + root.ToString(SaveOptions.DisableFormatting);
  }

  string QueryCsv(SoqlQuery q, List<Row> rows)
  {
    var sb = new StringBuilder();
    sb.Append(string.Join(",", q.Items.Select(i => Csv(i.Expr is PathExpr pe ? pe.Path.Text : i.OutName)))).Append('\n');
    foreach (var row in rows)
      sb.Append(string.Join(",", q.Items.Select(i => Csv(FieldDef.Format(Soql.Eval(i.Expr, row, store), i.Expr.Type) ?? "")))).Append('\n');
    return sb.ToString();
  }

  // ---------- Bulk API v2 ingest ----------

  bool Bearer(HttpContext ctx)
  {
    var auth = (string)ctx.Request.Headers.Authorization;
    return auth != null && auth.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase) && soap.ValidSession(auth.Substring(7).Trim());
  }

  static async Task Json(HttpContext ctx, int status, JsonNode node)
  {
    ctx.Response.StatusCode = status;
    if (node == null)
      return;
    ctx.Response.ContentType = "application/json;charset=UTF-8";
    await ctx.Response.WriteAsync(node.ToJsonString(), Encoding.UTF8);
  }

  static JsonArray JsonError(string code, string message) =>
    new JsonArray(new JsonObject { ["errorCode"] = code, ["message"] = message });

  async Task V2(HttpContext ctx)
  {
    var body = await Body(ctx);
    var parts = ((string)ctx.Request.RouteValues["path"] ?? "").Split('/', StringSplitOptions.RemoveEmptyEntries);
    string version = (string)ctx.Request.RouteValues["version"];
    string method = ctx.Request.Method;
    int status = 200;
    JsonNode answer = null;
    string text = null;
    lock (store.Sync)
    {
      try
      {
        if (!Bearer(ctx))
          throw new BulkError(401, "INVALID_SESSION_ID", "Session expired or invalid");
        if (parts.Length == 0 && method == "POST")
        {
          var req = JsonNode.Parse(body).AsObject();
          var job = NewJob((string)req["object"], (string)req["operation"], (string)req["externalIdFieldName"], version);
          job.ContentType = "CSV";
          job.AssignmentRuleId = (string)req["assignmentRuleId"];
          job.LineEnding = ((string)req["lineEnding"] ?? "LF").ToUpperInvariant();
          job.Delimiter = ((string)req["columnDelimiter"] ?? "COMMA").ToUpperInvariant();
          if (job.Operation is "query" or "queryAll")
            throw new BulkError(400, "INVALIDJOB", "query jobs are not served on the ingest route");
          answer = JobJson(job);
        }
        else
        {
          var job = FindJob(parts.FirstOrDefault());
          if (parts.Length == 1 && method == "PATCH")
          {
            var state = (string)JsonNode.Parse(body)["state"];
            if (state == "UploadComplete" && job.State == "Open")
            {
              // This stub runs the whole job inside the PATCH, and the next read shows JobComplete
              // or Failed. Salesforce moves the job through InProgress asynchronously.
              RunV2(job);
              job.State = "UploadComplete";
            }
            else if (state == "Aborted")
              job.State = "Aborted";
            job.Modified = store.Now();
            answer = JobJson(job);
            if (job.State == "UploadComplete")
              job.State = job.Error == null ? "JobComplete" : "Failed";
          }
          else if (parts.Length == 1)
            answer = JobJson(job);
          else if (parts[1] == "batches" && method == "PUT")
          {
            if (job.State != "Open")
              throw new BulkError(409, "INVALIDJOBSTATE", "Job is not open for uploads");
            job.Data.Append(body);
            status = 201;
          }
          else if (parts[1] is "successfulResults" or "failedResults")
          {
            bool ok = parts[1] == "successfulResults";
            string nl = job.LineEnding == "CRLF" ? "\r\n" : "\n";
            string d = Delim(job).ToString();
            var sb = new StringBuilder();
            var header = new List<string> { "sf__Id", ok ? "sf__Created" : "sf__Error" };
            header.AddRange(job.Header ?? new List<string>());
            sb.Append(string.Join(d, header.Select(Csv))).Append(nl);
            foreach (var r in job.Results.Where(r => (r.Error == null) == ok))
            {
              var cells = new List<string> { r.Id ?? "", ok ? (r.Created ? "true" : "false") : r.Error };
              cells.AddRange(r.Row);
              sb.Append(string.Join(d, cells.Select(Csv))).Append(nl);
            }
            text = sb.ToString();
          }
          else
            throw new BulkError(404, "NOT_FOUND", "The requested resource does not exist");
        }
      }
      catch (Exception e) when (e is BulkError || e is JsonException)
      {
        var be = e as BulkError ?? new BulkError(400, "JSON_PARSER_ERROR", e.Message);
        status = be.Status;
        answer = JsonError(be.Code, be.Message);
      }
    }
    if (text != null)
    {
      ctx.Response.ContentType = "text/csv";
      await ctx.Response.WriteAsync(text, Encoding.UTF8);
      return;
    }
    await Json(ctx, status, answer);
  }

  static char Delim(Job j) => j.Delimiter switch
  {
    "BACKQUOTE" => '`',
    "CARET" => '^',
    "PIPE" => '|',
    "SEMICOLON" => ';',
    "TAB" => '\t',
    _ => ',',
  };

  void RunV2(Job job)
  {
    var o = store.Object(job.Object);
    var rows = ParseCsv(job.Data.ToString().TrimStart('\uFEFF'), Delim(job));
    if (rows.Count == 0)
    {
      job.Error = "InvalidBatch : Records not found";
      return;
    }
    job.Header = rows[0];
    var records = CsvRecords(o, rows, null);
    var ext = job.Operation == "upsert" ? o.Field(job.ExtId) : null;
    for (int i = 0; i < records.Count; i++)
    {
      var r = soap.Apply(job.Operation, o, records[i], ext);
      var err = r.Code == null ? null : r.Code + ":" + r.Message + ":" + string.Join(",", r.Fields ?? Array.Empty<string>()) + " --";
      job.Results.Add((r.Code == null ? r.Id : "", r.Created, err, rows[i + 1]));
    }
  }

  JsonObject JobJson(Job j)
  {
    var o = new JsonObject
    {
      ["id"] = j.Id, ["operation"] = j.Operation, ["object"] = j.Object, ["createdById"] = store.UserId,
      ["createdDate"] = Dt(j.Created), ["systemModstamp"] = Dt(j.Modified), ["state"] = j.State,
      ["externalIdFieldName"] = j.ExtId, ["concurrencyMode"] = "Parallel", ["contentType"] = "CSV",
      ["apiVersion"] = double.Parse(j.Version, CultureInfo.InvariantCulture), ["jobType"] = "V2Ingest",
      ["contentUrl"] = "services/data/v" + j.Version + "/jobs/ingest/" + j.Id + "/batches",
      ["lineEnding"] = j.LineEnding, ["columnDelimiter"] = j.Delimiter,
      ["numberRecordsProcessed"] = j.Results.Count, ["numberRecordsFailed"] = j.Results.Count(r => r.Error != null),
      ["retries"] = 0, ["totalProcessingTime"] = 0, ["apiActiveProcessingTime"] = 0, ["apexProcessingTime"] = 0,
    };
    if (j.AssignmentRuleId != null)
      o["assignmentRuleId"] = j.AssignmentRuleId;
    if (j.Error != null)
      o["errorMessage"] = j.Error;
    return o;
  }

  // ---------- Analytics reports ----------

  async Task Report(HttpContext ctx)
  {
    var body = await Body(ctx);
    string id = (string)ctx.Request.RouteValues["id"];
    string rest = (string)ctx.Request.RouteValues["rest"] ?? "";
    JsonNode answer;
    int status = 200;
    lock (store.Sync)
    {
      try
      {
        if (!Bearer(ctx))
          throw new BulkError(401, "INVALID_SESSION_ID", "Session expired or invalid");
        var rep = store.Find(id);
        if (rep == null || rep.Object.Name != "Report" || rep.IsDeleted)
          throw new BulkError(404, "NOT_FOUND", "The requested resource does not exist");
        var meta = Metadata(rep, out var obj, out var cols);
        if (rest == "describe")
          answer = new JsonObject { ["reportMetadata"] = meta, ["reportExtendedMetadata"] = Extended(cols), ["reportTypeMetadata"] = new JsonObject() };
        else if (rest.Length == 0)
          answer = RunReport(rep, meta, obj, cols, body, ctx.Request.Query["includeDetails"] != "false");
        else
          throw new BulkError(404, "NOT_FOUND", "The requested resource does not exist");
      }
      catch (Exception e) when (e is BulkError || e is ApiFault || e is JsonException)
      {
        var be = e as BulkError ?? new BulkError(400, e is ApiFault f ? f.Code : "BAD_REQUEST", e.Message);
        status = be.Status;
        answer = JsonError(be.Code, be.Message.Trim());
      }
    }
    await Json(ctx, status, answer);
  }

  // A report of seed.json: its object, its columns (field paths) and its date column.
  JsonObject Metadata(Rec rep, out ObjectDef obj, out List<(string Name, FieldPath Path)> cols)
  {
    var extra = store.Objects.First(o => o.Name == "Report").Extra;
    obj = store.Object((string)extra[rep.Id.Substring(0, 15) + ".reportObject"] ?? (string)extra[rep.Id + ".reportObject"] ?? "Account");
    var names = ((extra[rep.Id.Substring(0, 15) + ".reportColumns"] ?? extra[rep.Id + ".reportColumns"]) as JsonArray)?.Select(n => (string)n).ToList() ?? new List<string> { "Name" };
    string dateCol = (string)(extra[rep.Id.Substring(0, 15) + ".reportDateColumn"] ?? extra[rep.Id + ".reportDateColumn"]) ?? "CreatedDate";
    var q = Soql.Parse("SELECT " + string.Join(", ", names) + " FROM " + obj.Name, store);
    cols = names.Zip(q.Items, (n, i) => (n, ((PathExpr)i.Expr).Path)).ToList();
    return new JsonObject
    {
      ["id"] = rep.Id.Substring(0, 15), ["name"] = (string)rep.Get("Name"), ["developerName"] = (string)rep.Get("DeveloperName"),
      ["reportFormat"] = "TABULAR", ["reportType"] = new JsonObject { ["type"] = obj.Name, ["label"] = obj.LabelPlural },
      ["detailColumns"] = new JsonArray(names.Select(n => (JsonNode)n).ToArray()),
      ["standardDateFilter"] = new JsonObject { ["column"] = dateCol, ["durationValue"] = "CUSTOM", ["startDate"] = null, ["endDate"] = null },
      ["reportFilters"] = new JsonArray(), ["reportBooleanFilter"] = null, ["sortBy"] = new JsonArray(), ["hasDetailRows"] = true,
    };
  }

  static JsonObject Extended(List<(string Name, FieldPath Path)> cols)
  {
    var info = new JsonObject();
    foreach (var c in cols)
      info[c.Name] = new JsonObject { ["label"] = c.Path.Field.Label, ["dataType"] = c.Path.Field.Type, ["filterable"] = c.Path.Field.Filterable };
    return new JsonObject { ["detailColumnInfo"] = info, ["aggregateColumnInfo"] = new JsonObject(), ["groupingColumnInfo"] = new JsonObject() };
  }

  // Runs the report as SOQL over its object: standard date filter, report filters with the boolean filter, sort.
  JsonObject RunReport(Rec rep, JsonObject meta, ObjectDef obj, List<(string Name, FieldPath Path)> cols, string body, bool details)
  {
    var req = body.Trim().Length > 0 ? JsonNode.Parse(body)?["reportMetadata"] as JsonObject : null;
    var conds = new List<string>();
    string dateCol = (string)meta["standardDateFilter"]["column"];
    if (req?["standardDateFilter"] is JsonObject sdf)
    {
      dateCol = (string)sdf["column"] ?? dateCol;
      var df = Soql.Parse("SELECT " + dateCol + " FROM " + obj.Name, store).Items[0].Expr.Type;
      if ((string)sdf["startDate"] is string sd && sd.Length > 0)
        conds.Add(dateCol + " >= " + DateLiteral(sd, df, false));
      if ((string)sdf["endDate"] is string ed && ed.Length > 0)
        conds.Add(dateCol + " <= " + DateLiteral(ed, df, true));
    }
    var filters = (req?["reportFilters"] as JsonArray)?.OfType<JsonObject>().ToList() ?? new List<JsonObject>();
    var parts = filters.Select(f => Filter(obj, (string)f["column"], (string)f["operator"], f["value"]?.ToString())).ToList();
    if (parts.Count > 0)
    {
      var logic = (string)req["reportBooleanFilter"];
      if (string.IsNullOrEmpty(logic))
        conds.Add("(" + string.Join(" AND ", parts) + ")");
      else
        conds.Add("(" + System.Text.RegularExpressions.Regex.Replace(logic, @"\d+", m => parts[int.Parse(m.Value, CultureInfo.InvariantCulture) - 1]) + ")");
    }
    var soql = new StringBuilder("SELECT " + string.Join(", ", cols.Select(c => c.Name)) + " FROM " + obj.Name);
    if (conds.Count > 0)
      soql.Append(" WHERE ").Append(string.Join(" AND ", conds));
    var sorts = (req?["sortBy"] as JsonArray)?.OfType<JsonObject>().ToList() ?? new List<JsonObject>();
    if (sorts.Count > 0)
      soql.Append(" ORDER BY ").Append(string.Join(", ", sorts.Select(s => (string)s["sortColumn"] + ((string)s["sortOrder"] is string so && so.StartsWith("Desc", StringComparison.OrdinalIgnoreCase) ? " DESC" : " ASC"))));
    var q = Soql.Parse(soql.ToString(), store);
    var rows = Soql.Execute(q, store, false);
    var data = new JsonArray();
    if (details)
      foreach (var row in rows)
        data.Add(new JsonObject
        {
          ["dataCells"] = new JsonArray(q.Items.Select(i =>
          {
            var v = Soql.Eval(i.Expr, row, store);
            var s = FieldDef.Format(v, i.Expr.Type);
            return (JsonNode)new JsonObject { ["label"] = s ?? "-", ["value"] = s };
          }).ToArray()),
        });
    if (req != null)
      foreach (var kv in req)
        meta[kv.Key] = kv.Value?.DeepClone();
    // This stub builds only the grand-total T!T entry; Salesforce adds grouping entries for
    // summary and matrix reports.
    return new JsonObject
    {
      ["attributes"] = new JsonObject { ["reportId"] = rep.Id.Substring(0, 15), ["reportName"] = (string)rep.Get("Name"), ["type"] = "Report" },
      ["allData"] = true,
      ["hasDetailRows"] = details,
      ["factMap"] = new JsonObject
      {
        ["T!T"] = new JsonObject
        {
          ["rows"] = data,
          ["aggregates"] = new JsonArray(new JsonObject { ["label"] = rows.Count.ToString(CultureInfo.InvariantCulture), ["value"] = rows.Count }),
        },
      },
      ["reportMetadata"] = meta,
      ["reportExtendedMetadata"] = Extended(cols),
    };
  }

  static string DateLiteral(string text, FieldDef f, bool end)
  {
    var d = DateTime.Parse(text, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal);
    if (f.Type == "date")
      return d.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
    if (end && text.Length <= 10)
      d = d.AddDays(1).AddSeconds(-1);
    return d.ToString("yyyy-MM-dd'T'HH:mm:ss'Z'", CultureInfo.InvariantCulture);
  }

  string Filter(ObjectDef obj, string column, string op, string value)
  {
    var f = Soql.Parse("SELECT " + column + " FROM " + obj.Name, store).Items[0].Expr.Type;
    string lit;
    if (value == null || value.Length == 0)
      lit = "NULL";
    else if (f.IsNumber)
      lit = decimal.Parse(value, NumberStyles.Float, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
    else if (f.Type == "boolean")
      lit = value.Equals("true", StringComparison.OrdinalIgnoreCase) ? "TRUE" : "FALSE";
    else if (f.Type is "date" or "datetime")
      lit = DateLiteral(value, f, false);
    else
      lit = "'" + value.Replace("\\", "\\\\").Replace("'", "\\'") + "'";
    string like = lit == "NULL" ? "''" : lit.Trim('\'');
    // This stub serves only these nine operators and answers 400 for the rest, whereas Salesforce
    // also accepts operators such as includes, excludes and within.
    return op switch
    {
      "equals" => column + " = " + lit,
      "notEqual" => column + " != " + lit,
      "lessThan" => column + " < " + lit,
      "greaterThan" => column + " > " + lit,
      "lessOrEqual" => column + " <= " + lit,
      "greaterOrEqual" => column + " >= " + lit,
      "contains" => column + " LIKE '%" + like + "%'",
      "notContain" => "(NOT " + column + " LIKE '%" + like + "%')",
      "startsWith" => column + " LIKE '" + like + "%'",
      _ => throw new BulkError(400, "BAD_REQUEST", "Unsupported filter operator: " + op),
    };
  }
}
