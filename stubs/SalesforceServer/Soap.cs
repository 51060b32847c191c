// A stand-in for Salesforce: the partner SOAP 1.1 endpoint (login, describe, query, DML, replication calls).
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using System.Xml.Linq;

namespace SalesforceServer;

public sealed class SoapHandler
{
  static readonly XNamespace Env = "http://schemas.xmlsoap.org/soap/envelope/";
  static readonly XNamespace P = "urn:partner.soap.sforce.com";
  static readonly XNamespace SF = "urn:sobject.partner.soap.sforce.com";
  static readonly XNamespace FaultNs = "urn:fault.partner.soap.sforce.com";
  static readonly XNamespace Xsi = "http://www.w3.org/2001/XMLSchema-instance";
  static readonly XNamespace Xsd = "http://www.w3.org/2001/XMLSchema";

  readonly Store store;
  readonly Dictionary<string, Cursor> cursors = new Dictionary<string, Cursor>();
  int cursorCounter;

  sealed class Cursor
  {
    public SoqlQuery Query;
    public List<Row> Rows;
    public int BatchSize;
  }

  sealed class RNode
  {
    public string Name;
    public FieldDef Field; // a leaf
    public FieldDef Rel;   // a parent relationship
    public List<RNode> Children = new List<RNode>();
  }

  public SoapHandler(Store store)
  {
    this.store = store;
  }

  public async Task Handle(HttpContext ctx)
  {
    XDocument doc;
    try
    {
      doc = await XDocument.LoadAsync(ctx.Request.Body, LoadOptions.None, ctx.RequestAborted);
    }
    catch (XmlException e)
    {
      await Write(ctx, 500, Fault(new ApiFault("INVALID_OPERATION", "UnexpectedErrorFault", "Bad SOAP envelope: " + e.Message)));
      return;
    }
    var header = doc.Root?.Elements().FirstOrDefault(e => e.Name.LocalName == "Header");
    var op = doc.Root?.Elements().FirstOrDefault(e => e.Name.LocalName == "Body")?.Elements().FirstOrDefault();
    XElement result;
    int status = 200;
    try
    {
      if (op == null)
        throw new ApiFault("INVALID_OPERATION", "UnexpectedErrorFault", "No operation in the SOAP body.");
      lock (store.Sync)
      {
        if (op.Name.LocalName != "login")
          CheckSession(header);
        result = Dispatch(ctx, op, header);
      }
    }
    catch (ApiFault f)
    {
      result = Fault(f);
      status = 500;
    }
    await Write(ctx, status, result);
  }

  static async Task Write(HttpContext ctx, int status, XElement bodyContent)
  {
    bool fault = bodyContent.Name == Env + "Fault";
    var env = new XElement(Env + "Envelope",
      new XAttribute(XNamespace.Xmlns + "soapenv", Env.NamespaceName),
      fault ? null : new XAttribute("xmlns", P.NamespaceName),
      new XAttribute(XNamespace.Xmlns + "xsi", Xsi.NamespaceName),
      new XAttribute(XNamespace.Xmlns + "xsd", Xsd.NamespaceName),
      new XAttribute(XNamespace.Xmlns + "sf", fault ? FaultNs.NamespaceName : SF.NamespaceName),
      new XElement(Env + "Body", bodyContent));
    ctx.Response.StatusCode = status;
    ctx.Response.ContentType = "text/xml; charset=utf-8";
    var text = "<?xml version=\"1.0\" encoding=\"UTF-8\"?>" + env.ToString(SaveOptions.DisableFormatting);
    await ctx.Response.WriteAsync(text, Encoding.UTF8);
  }

  static XElement Fault(ApiFault f)
  {
    var detail = new XElement(FaultNs + f.FaultType, new XAttribute(Xsi + "type", "sf:" + f.FaultType),
      new XElement(FaultNs + "exceptionCode", f.Code),
      new XElement(FaultNs + "exceptionMessage", f.Message));
    if (f.Row >= 0)
    {
      detail.Add(new XElement(FaultNs + "row", f.Row));
      detail.Add(new XElement(FaultNs + "column", f.Column));
    }
    return new XElement(Env + "Fault",
      new XElement("faultcode", "sf:" + f.Code),
      new XElement("faultstring", f.Code + ": " + f.Message),
      new XElement("detail", detail));
  }

  public static string Child(XElement e, string localName) =>
    e?.Elements().FirstOrDefault(c => c.Name.LocalName == localName)?.Value;

  static IEnumerable<XElement> Children(XElement e, string localName) =>
    e?.Elements().Where(c => c.Name.LocalName == localName) ?? Enumerable.Empty<XElement>();

  static bool IsNil(XElement e) => (string)e.Attribute(Xsi + "nil") is "true" or "1";

  // A new session id of the seeded user (callers hold store.Sync).
  public string NewSession()
  {
    var sid = store.OrgId.Substring(0, 15) + "!" + Convert.ToBase64String(RandomNumberGenerator.GetBytes(24)).Replace('+', '.').Replace('/', '_');
    // CheckSession ignores this time, so a session lasts until logout; Salesforce sessions also
    // expire after inactivity.
    store.Sessions[sid] = DateTime.UtcNow;
    return sid;
  }

  public bool ValidSession(string sid) => sid != null && store.Sessions.ContainsKey(sid);

  void CheckSession(XElement header)
  {
    var sid = Child(header?.Elements().FirstOrDefault(e => e.Name.LocalName == "SessionHeader"), "sessionId");
    if (sid == null || !store.Sessions.ContainsKey(sid))
      throw new ApiFault("INVALID_SESSION_ID", "UnexpectedErrorFault", "Invalid Session ID found in SessionHeader: Illegal Session");
  }

  static XElement E(string name, params object[] content) => new XElement(P + name, content);
  static XElement Nil(XName name) => new XElement(name, new XAttribute(Xsi + "nil", "true"));
  static XElement Opt(string name, object value) => value == null ? Nil(P + name) : E(name, value);
  static string B(bool b) => b ? "true" : "false";
  static string Dt(DateTime d) => FieldDef.Format(d, null);

  XElement Dispatch(HttpContext ctx, XElement op, XElement header)
  {
    string name = op.Name.LocalName;
    switch (name)
    {
      case "login": return Login(ctx, op);
      case "logout":
        var sid = Child(header.Elements().First(e => e.Name.LocalName == "SessionHeader"), "sessionId");
        store.Sessions.Remove(sid);
        return E("logoutResponse");
      case "getUserInfo": return E("getUserInfoResponse", UserInfo(E("result")));
      case "describeGlobal": return E("describeGlobalResponse", DescribeGlobal());
      case "describeSObject": return E("describeSObjectResponse", DescribeSObject(Child(op, "sObjectType"), "result"));
      case "query": case "queryAll":
        return E(name + "Response", Query(Child(op, "queryString"), name == "queryAll", BatchSize(header)));
      case "queryMore": return E("queryMoreResponse", QueryMore(Child(op, "queryLocator")));
      case "retrieve": return E("retrieveResponse", Retrieve(Child(op, "fieldList"), Child(op, "sObjectType"), Children(op, "ids").Select(i => i.Value).ToList()));
      case "create": return E("createResponse", Save(Children(op, "sObjects").ToList(), "create", null));
      case "update": return E("updateResponse", Save(Children(op, "sObjects").ToList(), "update", null));
      case "upsert": return E("upsertResponse", Save(Children(op, "sObjects").ToList(), "upsert", Child(op, "externalIDFieldName")));
      case "delete": return E("deleteResponse", Delete(Children(op, "ids").Select(i => i.Value).ToList()));
      case "getUpdated": case "getDeleted":
        return E(name + "Response", Replication(name == "getDeleted", Child(op, "sObjectType"), Child(op, "startDate"), Child(op, "endDate")));
      default:
        // Partner calls such as search, merge, undelete and convertLead fault here, though
        // Salesforce serves them.
        throw new ApiFault("INVALID_OPERATION", "UnexpectedErrorFault", "The stand-in does not serve the operation '" + name + "'.");
    }
  }

  // ---------- login and user ----------

  XElement Login(HttpContext ctx, XElement op)
  {
    var user = Child(op, "username");
    var pwd = Child(op, "password");
    if (!string.Equals(user, store.UserName, StringComparison.OrdinalIgnoreCase) || pwd != store.Password + store.SecurityToken)
      throw new ApiFault("INVALID_LOGIN", "LoginFault", "Invalid username, password, security token; or user locked out.");
    var sid = NewSession();
    var version = (string)ctx.Request.RouteValues["version"] ?? "64.0";
    var baseUrl = ctx.Request.Scheme + "://" + ctx.Request.Host.Value;
    return E("loginResponse", E("result",
      E("serverUrl", baseUrl + "/services/Soap/u/" + version + "/" + store.OrgId.Substring(0, 15)),
      E("sessionId", sid)));
  }

  XElement UserInfo(XElement e)
  {
    e.Add(
      E("organizationId", store.OrgId), E("organizationName", store.OrgName), E("userEmail", store.UserEmail),
      E("userFullName", store.UserFullName), E("userId", store.UserId), E("userName", store.UserName));
    return e;
  }

  // ---------- describe ----------

  XElement DescribeGlobal()
  {
    var r = E("result");
    foreach (var o in store.Objects)
      r.Add(E("sobjects", E("createable", B(o.Createable)), E("custom", B(o.Custom)), E("deletable", B(o.Deletable)),
        E("name", o.Name), E("queryable", B(o.Queryable)), E("replicateable", B(o.Replicateable)), E("updateable", B(o.Updateable))));
    return r;
  }

  static XElement FieldElement(FieldDef f)
  {
    var e = E("fields",
      E("autoNumber", B(f.AutoNumber)), E("calculated", B(f.Calculated)), E("cascadeDelete", "false"),
      E("caseSensitive", B(f.CaseSensitive)), E("createable", B(f.Createable)), E("custom", B(f.Custom)),
      Nil(P + "defaultValueFormula"), E("defaultedOnCreate", B(f.DefaultedOnCreate)), E("dependentPicklist", "false"),
      E("deprecatedAndHidden", "false"), E("displayLocationInDecimal", "false"), E("externalId", B(f.ExternalId)),
      E("filterable", B(f.Filterable)), E("groupable", B(f.Groupable)), E("htmlFormatted", "false"),
      E("idLookup", B(f.IdLookup)), E("label", f.Label), E("length", f.Length), E("name", f.Name),
      E("nameField", B(f.NameField)), E("namePointing", "false"), E("nillable", B(f.Nillable)),
      E("permissionable", B(f.Custom && f.Nillable)));
    foreach (var v in f.PicklistValues)
      e.Add(E("picklistValues", E("defaultValue", B(v == f.DefaultValue)), E("value", v)));
    e.Add(E("precision", f.Precision));
    foreach (var r in f.ReferenceTo)
      e.Add(E("referenceTo", r));
    e.Add(Opt("relationshipName", f.RelationshipName), E("restrictedDelete", "false"), E("restrictedPicklist", "false"),
      E("scale", f.Scale), E("sortable", B(f.Sortable)), E("type", f.Type), E("unique", B(f.Unique)),
      E("updateable", B(f.Updateable)), E("writeRequiresMasterRead", "false"));
    return e;
  }

  XElement DescribeSObject(string name, string element)
  {
    var o = ObjectOrFault(name);
    var e = E(element);
    foreach (var child in store.Objects)
      foreach (var f in child.Fields.Where(f => f.ReferenceTo.Contains(o.Name, StringComparer.OrdinalIgnoreCase)))
        e.Add(E("childRelationships", E("cascadeDelete", "false"), E("childSObject", child.Name),
          E("field", f.Name), Opt("relationshipName", f.ChildRelationshipName)));
    foreach (var f in o.Fields)
      e.Add(FieldElement(f));
    e.Add(E("name", o.Name));
    return e;
  }

  ObjectDef ObjectOrFault(string name)
  {
    var o = store.Object(name ?? "");
    if (o == null)
      throw new ApiFault("INVALID_TYPE", "InvalidSObjectFault", "sObject type '" + name + "' is not supported.");
    return o;
  }

  // ---------- query ----------

  static int BatchSize(XElement header)
  {
    var text = Child(header?.Elements().FirstOrDefault(e => e.Name.LocalName == "QueryOptions"), "batchSize");
    // Salesforce defaults to 500 and raises sizes under 200; here a missing size gives 2000 and
    // any positive size up to 2000 is kept.
    return int.TryParse(text, out var n) && n > 0 ? Math.Min(n, 2000) : 2000;
  }

  XElement Query(string soql, bool all, int batchSize)
  {
    var q = Soql.Parse(soql, store);
    var rows = Soql.Execute(q, store, all);
    if (q.CountOnly)
      return E("result", E("done", "true"), Nil(P + "queryLocator"), E("size", rows.Count));
    var c = new Cursor { Query = q, Rows = rows, BatchSize = batchSize };
    return Page(c, "01g" + store.OrgId.Substring(3, 6) + "CUR" + ++cursorCounter, 0);
  }

  XElement QueryMore(string locator)
  {
    int dash = locator?.LastIndexOf('-') ?? -1;
    if (dash < 0 || !cursors.TryGetValue(locator.Substring(0, dash), out var c) || !int.TryParse(locator.Substring(dash + 1), out int pos) || pos > c.Rows.Count)
      throw new ApiFault("INVALID_QUERY_LOCATOR", "InvalidQueryLocatorFault", "invalid query locator");
    return Page(c, locator.Substring(0, dash), pos);
  }

  XElement Page(Cursor c, string cursorKey, int pos)
  {
    int end = Math.Min(pos + c.BatchSize, c.Rows.Count);
    bool done = end >= c.Rows.Count;
    // A cursor stays until read to the end; Salesforce drops query locators after inactivity and
    // caps how many a user holds open.
    if (done)
      cursors.Remove(cursorKey);
    else
      cursors[cursorKey] = c;
    var result = E("result", E("done", B(done)), done ? Nil(P + "queryLocator") : E("queryLocator", cursorKey + "-" + end));
    var plan = Plan(c.Query);
    for (int i = pos; i < end; i++)
      result.Add(c.Query.IsAggregate ? AggregateRecord(c.Query, c.Rows[i]) : Record(P + "records", c.Rows[i].Rec, c.Query, plan));
    result.Add(E("size", c.Rows.Count));
    return result;
  }

  // The element tree of a record: selected fields in SELECT order, a parent path nested at its first use.
  static List<RNode> Plan(SoqlQuery q)
  {
    var root = new List<RNode>();
    foreach (var item in q.Items)
    {
      if (item.Expr is not PathExpr pe && (item.Expr is not FuncExpr fe || fe.Arg is not PathExpr))
        continue;
      var path = item.Expr is PathExpr p ? p.Path : ((PathExpr)((FuncExpr)item.Expr).Arg).Path;
      var level = root;
      foreach (var hop in path.Hops)
      {
        var node = level.FirstOrDefault(n => n.Rel == hop);
        if (node == null)
          level.Add(node = new RNode { Name = hop.RelationshipName, Rel = hop });
        level = node.Children;
      }
      level.Add(new RNode { Name = path.Field.Name, Field = path.Field });
    }
    return root;
  }

  XElement Record(XName name, Rec r, SoqlQuery q, List<RNode> plan)
  {
    bool idSelected = plan.Any(n => n.Field != null && n.Field.Type == "id");
    var e = new XElement(name, new XAttribute(Xsi + "type", "sf:sObject"),
      new XElement(SF + "type", r.Object.Name), idSelected ? new XElement(SF + "Id", r.Id) : Nil(SF + "Id"));
    AddNodes(e, r, plan);
    return e;
  }

  void AddNodes(XElement e, Rec r, List<RNode> nodes)
  {
    foreach (var n in nodes)
    {
      if (n.Field != null)
      {
        var v = FieldDef.Format(r.Get(n.Field.Name), n.Field);
        e.Add(v == null ? Nil(SF + n.Name) : new XElement(SF + n.Name, v));
        continue;
      }
      var parent = store.Find(r.Get(n.Rel.Name) as string);
      if (parent == null)
      {
        e.Add(Nil(SF + n.Name));
        continue;
      }
      var pe = new XElement(SF + n.Name, new XAttribute(Xsi + "type", "sf:sObject"),
        new XElement(SF + "type", parent.Object.Name), Nil(SF + "Id"));
      AddNodes(pe, parent, n.Children);
      e.Add(pe);
    }
  }

  XElement AggregateRecord(SoqlQuery q, Row row)
  {
    var e = new XElement(P + "records", new XAttribute(Xsi + "type", "sf:sObject"),
      new XElement(SF + "type", "AggregateResult"), Nil(SF + "Id"));
    foreach (var item in q.Items)
    {
      var v = FieldDef.Format(Soql.Eval(item.Expr, row, store), item.Expr.Type);
      e.Add(v == null ? Nil(SF + item.OutName) : new XElement(SF + item.OutName, v));
    }
    return e;
  }

  IEnumerable<XElement> Retrieve(string fieldList, string type, List<string> ids)
  {
    // Salesforce caps retrieve at 2000 ids; no such limit is checked here.
    var o = ObjectOrFault(type);
    var q = Soql.Parse("SELECT " + fieldList + " FROM " + o.Name, store);
    var plan = Plan(q);
    foreach (var id in ids)
    {
      var r = store.Find(id);
      yield return r == null || r.IsDeleted || r.Object != o ? Nil(P + "result") : Record(P + "result", r, q, plan);
    }
  }

  // ---------- DML ----------

  sealed class SaveError
  {
    public string Code, Message;
    public string[] Fields = Array.Empty<string>();
  }

  static XElement ErrorsElement(string name, SaveError err) =>
    E(name, err.Fields.Select(f => E("fields", f)), E("message", err.Message), E("statusCode", err.Code));

  List<XElement> Save(List<XElement> sobjects, string op, string extIdField)
  {
    if (sobjects.Count > 200)
      throw new ApiFault("EXCEEDED_ID_LIMIT", "UnexpectedErrorFault", "record limit reached. cannot submit more than 200 records into this call");
    var results = new List<XElement>();
    foreach (var so in sobjects)
    {
      var o = ObjectOrFault(Child(so, "type"));
      FieldDef ext = null;
      if (op == "upsert")
      {
        ext = o.Field(extIdField ?? "");
        if (ext == null || !(ext.ExternalId || ext.IdLookup))
          throw new ApiFault("INVALID_FIELD", "InvalidFieldFault", "Field name provided, " + extIdField + " is not an External ID or indexed field for " + o.Name);
      }
      string id = null;
      bool created = false;
      var err = SaveOne(o, so, op, ext, ref id, ref created);
      var res = E("result");
      if (err != null)
        res.Add(ErrorsElement("errors", err));
      res.Add(id == null ? Nil(P + "id") : E("id", id));
      res.Add(E("success", B(err == null)));
      results.Add(res);
    }
    return results;
  }

  // One record of a bulk job: the same rules as the SOAP calls. Returns the error code and message, or nulls.
  public (string Id, bool Created, string Code, string Message, string[] Fields) Apply(string op, ObjectDef o, XElement so, FieldDef ext)
  {
    string id = null;
    bool created = false;
    if (op is "delete" or "hardDelete")
    {
      id = Child(so, "Id");
      var e = DeleteOne(id, op == "hardDelete", out var r);
      return (r?.Id ?? id, false, e?.Code, e?.Message, e?.Fields);
    }
    var err = SaveOne(o, so, op == "insert" ? "create" : op, ext, ref id, ref created);
    return (id, created, err?.Code, err?.Message, err?.Fields);
  }

  SaveError SaveOne(ObjectDef o, XElement so, string op, FieldDef ext, ref string id, ref bool created)
  {
    var values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
    var nulls = Children(so, "fieldsToNull").Select(e => e.Value).Where(v => v.Length > 0).ToList();
    string givenId = null;
    foreach (var el in so.Elements())
    {
      var n = el.Name.LocalName;
      if (n is "type" or "fieldsToNull")
        continue;
      if (n == "Id")
      {
        givenId = IsNil(el) || el.Value.Length == 0 ? null : el.Value;
        continue;
      }
      var err = ReadField(o, el, values);
      if (err != null)
        return err;
    }
    foreach (var n in nulls)
    {
      var f = o.Field(n);
      if (f == null)
        return new SaveError { Code = "INVALID_FIELD", Message = "No such column '" + n + "' on sobject of type " + o.Name, Fields = new[] { n } };
      values[f.Name] = f.Type == "boolean" ? false : null;
    }

    Rec target = null;
    bool create = op == "create";
    if (op == "update" || (op == "upsert" && ext.Type == "id"))
    {
      if (givenId == null)
      {
        if (op == "update")
          return new SaveError { Code = "MISSING_ARGUMENT", Message = "Id not specified in an update call", Fields = new[] { "Id" } };
        create = true;
      }
      else
      {
        var e = FindForChange(o, givenId, out target);
        if (e != null)
          return e;
      }
    }
    else if (op == "upsert")
    {
      if (!values.TryGetValue(ext.Name, out var key) || key == null)
        return new SaveError { Code = "MISSING_ARGUMENT", Message = ext.Name + " not specified", Fields = new[] { ext.Name } };
      var matches = o.Records.Where(r => !r.IsDeleted && r.Get(ext.Name) != null && Soql.Compare(r.Get(ext.Name), key, ext) == 0).ToList();
      if (matches.Count > 1)
        return new SaveError { Code = "DUPLICATE_EXTERNAL_ID", Message = "Duplicate external id specified: " + FieldDef.Format(key, ext), Fields = new[] { ext.Name } };
      target = matches.FirstOrDefault();
      create = target == null;
    }

    if (create && !o.Createable || !create && !o.Updateable)
      return new SaveError { Code = "INSUFFICIENT_ACCESS_OR_READONLY", Message = "insufficient access rights on object " + o.Name };
    foreach (var kv in values)
    {
      var f = o.Field(kv.Key);
      if (op == "upsert" && f == ext && !create)
        continue;
      if (create ? !f.Createable : !f.Updateable)
        return new SaveError { Code = "INVALID_FIELD_FOR_INSERT_UPDATE", Message = "Unable to " + (create ? "create" : "update") + " fields: " + f.Name + ". Please check the security settings of this field and verify that it is read/write for your profile or permission set.", Fields = new[] { f.Name } };
    }

    var rec = new Rec(o);
    if (target != null)
      foreach (var kv in target)
        rec[kv.Key] = kv.Value;
    else
      foreach (var f in o.Fields)
        rec[f.Name] = null;
    foreach (var kv in values)
      rec[o.Field(kv.Key).Name] = kv.Value;
    var now = store.Now();
    if (create)
    {
      foreach (var f in o.Fields)
        if (rec[f.Name] == null)
        {
          // An auto-number gets eight digits from the record count here, not the field's display
          // format as in Salesforce.
          if (f.DefaultValue != null)
            rec[f.Name] = f.Parse(f.DefaultValue);
          else if (f.Type == "boolean")
            rec[f.Name] = false;
          else if (f.AutoNumber)
            rec[f.Name] = (o.Records.Count + 1001).ToString("00000000", CultureInfo.InvariantCulture);
          else if (f.Name == "OwnerId")
            rec[f.Name] = store.UserId;
        }
      rec["Id"] = store.NewId(o);
      rec["CreatedDate"] = now;
      rec["CreatedById"] = store.UserId;
    }
    if (o.Field("FirstName") != null && o.Field("Name") is FieldDef nf && !nf.Createable)
      rec["Name"] = ((rec.Get("FirstName") as string) + " " + (rec.Get("LastName") as string)).Trim();
    rec["IsDeleted"] = false;
    rec["LastModifiedDate"] = now;
    rec["LastModifiedById"] = store.UserId;
    rec["SystemModstamp"] = now;

    var missing = o.Fields.Where(f => f.Createable && !f.Nillable && !f.DefaultedOnCreate && rec[f.Name] == null).Select(f => f.Name).ToArray();
    if (missing.Length > 0)
      return new SaveError { Code = "REQUIRED_FIELD_MISSING", Message = "Required fields are missing: [" + string.Join(", ", missing) + "]", Fields = missing };
    foreach (var f in o.Fields.Where(f => f.Unique && rec[f.Name] != null))
      if (o.Records.Any(r => r != target && !r.IsDeleted && r.Get(f.Name) != null && Soql.Compare(r.Get(f.Name), rec[f.Name], f) == 0))
        return new SaveError { Code = "DUPLICATE_VALUE", Message = "duplicate value found: " + f.Name + " duplicates value on another record", Fields = new[] { f.Name } };

    if (target != null)
    {
      foreach (var kv in rec)
        target[kv.Key] = kv.Value;
      id = target.Id;
    }
    else
    {
      o.Records.Add(rec);
      store.ById[rec.Id] = rec;
      id = rec.Id;
      created = true;
    }
    return null;
  }

  SaveError FindForChange(ObjectDef o, string givenId, out Rec target)
  {
    target = null;
    if (!Store.IsIdLike(givenId))
      return new SaveError { Code = "MALFORMED_ID", Message = "malformed id " + givenId, Fields = new[] { "Id" } };
    target = store.Find(givenId);
    if (target != null && target.IsDeleted)
      return new SaveError { Code = "ENTITY_IS_DELETED", Message = "entity is deleted" };
    if (target == null || (o != null && target.Object != o))
      return new SaveError { Code = "INVALID_CROSS_REFERENCE_KEY", Message = "invalid cross reference id" };
    return null;
  }

  // One field element of an sObject: a value, xsi:nil, or a nested parent reference by external id.
  SaveError ReadField(ObjectDef o, XElement el, Dictionary<string, object> values)
  {
    var n = el.Name.LocalName;
    if (el.HasElements)
    {
      var hop = o.Relationship(n);
      if (hop == null)
        return new SaveError { Code = "INVALID_FIELD", Message = "No such column '" + n + "' on sobject of type " + o.Name, Fields = new[] { n } };
      var po = store.Object(Child(el, "type") ?? hop.ReferenceTo[0]);
      var keyEl = el.Elements().FirstOrDefault(c => c.Name.LocalName != "type");
      var kf = keyEl == null ? null : po?.Field(keyEl.Name.LocalName);
      if (kf == null || !(kf.ExternalId || kf.IdLookup))
        return new SaveError { Code = "INVALID_FIELD", Message = "Invalid foreign key relationship name " + n, Fields = new[] { n } };
      object key;
      try { key = kf.Parse(keyEl.Value); }
      catch (FormatException) { key = keyEl.Value; }
      var found = po.Records.Where(r => !r.IsDeleted && r.Get(kf.Name) != null && Soql.Compare(r.Get(kf.Name), key, kf) == 0).ToList();
      if (found.Count != 1)
        return new SaveError
        {
          Code = found.Count == 0 ? "INVALID_FIELD" : "DUPLICATE_EXTERNAL_ID",
          Message = "Foreign key external ID: " + keyEl.Value + (found.Count == 0 ? " not found" : " matches more than one record") + " for field " + kf.Name + " in entity " + po.Name,
          Fields = new[] { hop.Name },
        };
      values[hop.Name] = found[0].Id;
      return null;
    }
    var f = o.Field(n);
    if (f == null)
      return new SaveError { Code = "INVALID_FIELD", Message = "No such column '" + n + "' on sobject of type " + o.Name, Fields = new[] { n } };
    if (IsNil(el))
    {
      values[f.Name] = null;
      return null;
    }
    var text = el.Value;
    if (values.TryGetValue(f.Name, out var prev) && prev is string ps && f.Type == "multipicklist")
      text = ps + ";" + text;
    object v;
    try
    {
      v = f.IsText && text.Length == 0 ? null : f.Parse(text);
    }
    catch (FormatException)
    {
      return new SaveError { Code = "INVALID_TYPE_ON_FIELD_IN_RECORD", Message = f.Label + ": value not of required type: " + text, Fields = new[] { f.Name } };
    }
    if (v is string s && f.IsText && f.Length > 0 && s.Length > f.Length)
      return new SaveError { Code = "STRING_TOO_LONG", Message = f.Label + ": data value too large: " + s, Fields = new[] { f.Name } };
    if (f.Type == "reference" && v is string rid)
    {
      if (!Store.IsIdLike(rid))
        return new SaveError { Code = "MALFORMED_ID", Message = f.Label + ": id value of incorrect type: " + rid, Fields = new[] { f.Name } };
      var target = store.Find(rid);
      if (target == null || target.IsDeleted || !f.ReferenceTo.Contains(target.Object.Name, StringComparer.OrdinalIgnoreCase))
        return new SaveError { Code = "FIELD_INTEGRITY_EXCEPTION", Message = f.Label + ": id value of incorrect type: " + rid, Fields = new[] { f.Name } };
    }
    values[f.Name] = v;
    return null;
  }

  List<XElement> Delete(List<string> ids)
  {
    if (ids.Count > 200)
      throw new ApiFault("EXCEEDED_ID_LIMIT", "UnexpectedErrorFault", "record limit reached. cannot submit more than 200 records into this call");
    var results = new List<XElement>();
    foreach (var givenId in ids)
    {
      var err = DeleteOne(givenId, false, out var r);
      results.Add(E("result", err == null ? null : ErrorsElement("errors", err),
        err == null ? E("id", r.Id) : Opt("id", Store.IsIdLike(givenId) ? Store.To18(givenId) : null), E("success", B(err == null))));
    }
    return results;
  }

  SaveError DeleteOne(string givenId, bool hard, out Rec r)
  {
    var err = FindForChange(null, givenId ?? "", out r);
    if (err == null && !r.Object.Deletable)
      err = new SaveError { Code = "INSUFFICIENT_ACCESS_OR_READONLY", Message = "insufficient access rights on object id" };
    if (err != null)
      return err;
    if (hard)
    {
      r.Object.Records.Remove(r);
      store.ById.Remove(r.Id);
      return null;
    }
    var now = store.Now();
    // Only this record is marked deleted; Salesforce would also delete its master-detail children.
    r["IsDeleted"] = true;
    r["LastModifiedDate"] = now;
    r["LastModifiedById"] = store.UserId;
    r["SystemModstamp"] = now;
    return null;
  }

  // ---------- replication ----------

  XElement Replication(bool deleted, string type, string start, string end)
  {
    var o = ObjectOrFault(type);
    if (!o.Replicateable)
      throw new ApiFault("INVALID_TYPE", "InvalidSObjectFault", "Replication is not enabled for " + o.Name);
    var s = DateTime.Parse(start, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal);
    var e = DateTime.Parse(end, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal);
    // Salesforce also rejects a startDate more than 30 days back; no such check is made here.
    if (e < s)
      throw new ApiFault("INVALID_REPLICATION_DATE", "UnexpectedErrorFault", "startDate must chronologically precede endDate");
    var now = DateTime.UtcNow;
    var latest = e < now ? e : now;
    var hits = o.Records.Where(r => r.IsDeleted == deleted && (DateTime)r["SystemModstamp"] >= s && (DateTime)r["SystemModstamp"] < e).ToList();
    if (!deleted)
      return E("result", hits.Select(r => E("ids", r.Id)), E("latestDateCovered", Dt(latest)));
    // Salesforce also gives each deleted record its deletedDate and the result an
    // earliestDateAvailable; here only ids come back.
    return E("result", hits.Select(r => E("deletedRecords", E("id", r.Id))), E("latestDateCovered", Dt(latest)));
  }
}
