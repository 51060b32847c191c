// A stand-in for Salesforce: a SOQL parser and evaluator over the in-memory records.
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

namespace SalesforceServer;

// A SOAP fault to send back: exception code, fault element (LoginFault, MalformedQueryFault, …), row/column for query faults.
public sealed class ApiFault : Exception
{
  public string Code, FaultType;
  public int Row = -1, Column = -1;
  public ApiFault(string code, string faultType, string message, int row = -1, int column = -1) : base(message)
  {
    Code = code;
    FaultType = faultType;
    Row = row;
    Column = column;
  }
}

public enum TokKind { Ident, String, Number, Date, DateTime, Punct, End }

public sealed class Token
{
  public TokKind Kind;
  public string Text;
  public object Value;
  public int Row, Col;
  public bool Is(string kw) => Kind == TokKind.Ident && Text.Equals(kw, StringComparison.OrdinalIgnoreCase);
  public bool IsP(string p) => Kind == TokKind.Punct && Text == p;
}

public sealed class FieldPath
{
  public string Text;
  public int Row, Col;
  public List<FieldDef> Hops = new List<FieldDef>();
  public FieldDef Field;
}

public abstract class VExpr
{
  public FieldDef Type;
}

public sealed class PathExpr : VExpr
{
  public FieldPath Path;
}

public sealed class FuncExpr : VExpr
{
  public string Name;
  public VExpr Arg;
  public int Row, Col;
  public bool IsAggregate => Name is "COUNT" or "COUNT_DISTINCT" or "SUM" or "AVG" or "MIN" or "MAX";
}

public sealed class SelectItem
{
  public VExpr Expr;
  public string Alias, OutName;
}

public abstract class Cond { }
public sealed class AndCond : Cond { public List<Cond> Items = new List<Cond>(); }
public sealed class OrCond : Cond { public List<Cond> Items = new List<Cond>(); }
public sealed class NotCond : Cond { public Cond Inner; }

public sealed class CmpCond : Cond
{
  public VExpr Left;
  public string Op; // = != < <= > >= LIKE IN NOT IN INCLUDES EXCLUDES
  public List<Token> Literals = new List<Token>();
  public List<object> Values = new List<object>();
  public SoqlQuery Sub;
  public bool SubDone;
  public Regex Like;
}

public sealed class OrderItem
{
  public VExpr Expr;
  public bool Desc, NullsLast;
}

public sealed class SoqlQuery
{
  public List<SelectItem> Items = new List<SelectItem>();
  public string FromName, FromAlias;
  public int FromRow, FromCol;
  public ObjectDef From;
  public Cond Where, Having;
  public List<VExpr> GroupBy = new List<VExpr>();
  public List<OrderItem> OrderBy = new List<OrderItem>();
  public int? Limit, Offset;
  public bool CountOnly;
  public bool IsAggregate;
}

// One result row: a record, or a group of records for aggregate queries.
public sealed class Row
{
  public Rec Rec;
  public List<Rec> Group;
}

public static class Soql
{
  static readonly HashSet<string> Reserved = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
  {
    "SELECT", "FROM", "WHERE", "AND", "OR", "NOT", "IN", "LIKE", "INCLUDES", "EXCLUDES", "GROUP", "BY", "HAVING",
    "ORDER", "ASC", "DESC", "NULLS", "FIRST", "LAST", "LIMIT", "OFFSET", "NULL", "TRUE", "FALSE", "WITH", "FOR", "USING"
  };

  static readonly HashSet<string> ScalarFunctions = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
  {
    "CALENDAR_YEAR", "CALENDAR_MONTH", "CALENDAR_QUARTER", "DAY_IN_MONTH", "DAY_IN_WEEK", "DAY_IN_YEAR", "DAY_ONLY",
    "HOUR_IN_DAY", "FISCAL_YEAR", "FISCAL_MONTH", "FISCAL_QUARTER", "WEEK_IN_MONTH", "WEEK_IN_YEAR",
    "TOLABEL", "FORMAT", "CONVERTCURRENCY"
  };

  // ---------- tokens ----------

  static List<Token> Tokenize(string s)
  {
    var list = new List<Token>();
    int i = 0, row = 1, lineStart = 0;
    while (true)
    {
      while (i < s.Length && char.IsWhiteSpace(s[i]))
      {
        if (s[i] == '\n') { row++; lineStart = i + 1; }
        i++;
      }
      var t = new Token { Row = row, Col = i - lineStart + 1 };
      if (i >= s.Length)
      {
        t.Kind = TokKind.End;
        t.Text = "<EOF>";
        list.Add(t);
        return list;
      }
      char c = s[i];
      if (char.IsLetter(c) || c == '_')
      {
        int st = i;
        while (i < s.Length && (char.IsLetterOrDigit(s[i]) || s[i] == '_' || s[i] == '.'))
          i++;
        t.Kind = TokKind.Ident;
        t.Text = s.Substring(st, i - st);
      }
      else if (char.IsDigit(c) || ((c == '-' || c == '+') && i + 1 < s.Length && char.IsDigit(s[i + 1])))
      {
        int st = i++;
        while (i < s.Length && (char.IsLetterOrDigit(s[i]) || s[i] == '.' || s[i] == ':' || s[i] == '-' || s[i] == '+'))
          i++;
        t.Text = s.Substring(st, i - st);
        if (Regex.IsMatch(t.Text, @"^\d{4}-\d{2}-\d{2}$"))
        {
          t.Kind = TokKind.Date;
          t.Value = DateTime.ParseExact(t.Text, "yyyy-MM-dd", CultureInfo.InvariantCulture);
        }
        else if (Regex.IsMatch(t.Text, @"^\d{4}-\d{2}-\d{2}T\d{2}:\d{2}:\d{2}(\.\d+)?(Z|[+-]\d{2}:?\d{2})$"))
        {
          t.Kind = TokKind.DateTime;
          t.Value = DateTime.Parse(t.Text, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal);
        }
        else if (decimal.TryParse(t.Text, NumberStyles.Float, CultureInfo.InvariantCulture, out var d))
        {
          t.Kind = TokKind.Number;
          t.Value = d;
        }
        else
          throw Malformed(t, "unexpected token: '" + t.Text + "'");
      }
      else if (c == '\'')
      {
        var sb = new StringBuilder();
        i++;
        while (true)
        {
          if (i >= s.Length)
            throw Malformed(t, "unterminated string literal");
          char ch = s[i++];
          if (ch == '\'')
            break;
          if (ch == '\\' && i < s.Length)
          {
            char e = s[i++];
            switch (e)
            {
              case 'n': sb.Append('\n'); break;
              case 'r': sb.Append('\r'); break;
              case 't': sb.Append('\t'); break;
              case 'b': sb.Append('\b'); break;
              case 'f': sb.Append('\f'); break;
              case '%': case '_': sb.Append('\\').Append(e); break; // kept escaped for LIKE
              default: sb.Append(e); break;
            }
          }
          else
            sb.Append(ch);
        }
        t.Kind = TokKind.String;
        t.Value = sb.ToString();
        t.Text = "'" + t.Value + "'";
      }
      else
      {
        string two = i + 1 < s.Length ? s.Substring(i, 2) : null;
        if (two is "!=" or "<=" or ">=" or "<>")
        {
          t.Text = two == "<>" ? "!=" : two;
          i += 2;
        }
        else if ("(),=<>*".IndexOf(c) >= 0)
        {
          t.Text = c.ToString();
          i++;
        }
        else
          throw Malformed(t, "unexpected token: '" + c + "'");
        t.Kind = TokKind.Punct;
      }
      list.Add(t);
    }
  }

  static ApiFault Malformed(Token t, string message) =>
    new ApiFault("MALFORMED_QUERY", "MalformedQueryFault",
      string.Format(CultureInfo.InvariantCulture, "\nERROR at Row:{0}:Column:{1}\n{2}", t.Row, t.Col, message), t.Row, t.Col);

  static ApiFault InvalidField(int row, int col, string message) =>
    new ApiFault("INVALID_FIELD", "InvalidFieldFault",
      string.Format(CultureInfo.InvariantCulture, "\nERROR at Row:{0}:Column:{1}\n{2}", row, col, message), row, col);

  // ---------- parser ----------

  sealed class Parser
  {
    readonly List<Token> toks;
    int pos;
    public Parser(List<Token> toks) { this.toks = toks; }
    public Token Peek => toks[pos];
    Token PeekAt(int k) => toks[Math.Min(pos + k, toks.Count - 1)];
    Token Next() => toks[pos++];

    Token Expect(string kw)
    {
      var t = Next();
      if (!(t.Is(kw) || t.IsP(kw)))
        throw Malformed(t, "unexpected token: '" + t.Text + "' (expecting '" + kw + "')");
      return t;
    }

    public SoqlQuery Query()
    {
      var q = new SoqlQuery();
      Expect("SELECT");
      do
        q.Items.Add(SelectItem());
      while (Accept(","));
      Expect("FROM");
      var from = Next();
      if (from.Kind != TokKind.Ident || Reserved.Contains(from.Text))
        throw Malformed(from, "unexpected token: '" + from.Text + "'");
      q.FromName = from.Text;
      q.FromRow = from.Row;
      q.FromCol = from.Col;
      if (Peek.Kind == TokKind.Ident && !Reserved.Contains(Peek.Text))
        q.FromAlias = Next().Text;
      if (Peek.Is("USING"))
      {
        // The scope name is consumed and ignored, so every record is still returned, unlike
        // Salesforce, which limits the rows to that scope.
        Next(); Expect("SCOPE"); Next();
      }
      if (Peek.Is("WHERE"))
      {
        Next();
        q.Where = Or();
      }
      if (Peek.Is("WITH"))
        throw Malformed(Peek, "unexpected token: 'WITH'");
      if (Peek.Is("GROUP"))
      {
        Next(); Expect("BY");
        do
          q.GroupBy.Add(Value());
        while (Accept(","));
      }
      if (Peek.Is("HAVING"))
      {
        Next();
        q.Having = Or();
      }
      if (Peek.Is("ORDER"))
      {
        Next(); Expect("BY");
        do
        {
          var o = new OrderItem { Expr = Value() };
          if (Peek.Is("ASC")) Next();
          else if (Peek.Is("DESC")) { Next(); o.Desc = true; }
          o.NullsLast = o.Desc;
          if (Peek.Is("NULLS"))
          {
            Next();
            var t = Next();
            if (t.Is("FIRST")) o.NullsLast = false;
            else if (t.Is("LAST")) o.NullsLast = true;
            else throw Malformed(t, "unexpected token: '" + t.Text + "'");
          }
          q.OrderBy.Add(o);
        }
        while (Accept(","));
      }
      if (Peek.Is("LIMIT"))
      {
        Next();
        q.Limit = Int();
      }
      if (Peek.Is("OFFSET"))
      {
        Next();
        // No upper bound is checked, unlike Salesforce, which rejects an OFFSET above 2,000.
        q.Offset = Int();
      }
      if (Peek.Is("FOR"))
      {
        Next(); Next();
      }
      return q;
    }

    int Int()
    {
      var t = Next();
      if (t.Kind != TokKind.Number || (decimal)t.Value < 0 || (decimal)t.Value != Math.Floor((decimal)t.Value))
        throw Malformed(t, "unexpected token: '" + t.Text + "'");
      return (int)(decimal)t.Value;
    }

    bool Accept(string p)
    {
      if (Peek.IsP(p) || Peek.Is(p))
      {
        pos++;
        return true;
      }
      return false;
    }

    SelectItem SelectItem()
    {
      var item = new SelectItem();
      if (Peek.IsP("("))
        throw Malformed(Peek, "unexpected token: '(' (relationship subqueries are not served here)");
      if (Peek.Is("COUNT") && PeekAt(1).IsP("(") && PeekAt(2).IsP(")"))
      {
        var t = Next(); Next(); Next();
        item.Expr = new FuncExpr { Name = "COUNT", Row = t.Row, Col = t.Col };
        return item;
      }
      item.Expr = Value();
      if (Peek.Kind == TokKind.Ident && !Reserved.Contains(Peek.Text))
        item.Alias = Next().Text;
      return item;
    }

    public VExpr Value()
    {
      var t = Next();
      if (t.Kind != TokKind.Ident || Reserved.Contains(t.Text))
        throw Malformed(t, "unexpected token: '" + t.Text + "'");
      if (Peek.IsP("("))
      {
        Next();
        var f = new FuncExpr { Name = t.Text.ToUpperInvariant(), Row = t.Row, Col = t.Col };
        if (!f.IsAggregate && !ScalarFunctions.Contains(f.Name))
          throw Malformed(t, "unknown function: '" + t.Text + "'");
        if (!Peek.IsP(")"))
          f.Arg = Value();
        else if (f.Name != "COUNT")
          throw Malformed(Peek, "unexpected token: ')'");
        Expect(")");
        return f;
      }
      return new PathExpr { Path = new FieldPath { Text = t.Text, Row = t.Row, Col = t.Col } };
    }

    public Cond Or()
    {
      var first = And();
      if (!Peek.Is("OR"))
        return first;
      var or = new OrCond();
      or.Items.Add(first);
      while (Peek.Is("OR"))
      {
        Next();
        or.Items.Add(And());
      }
      return or;
    }

    Cond And()
    {
      var first = Not();
      if (!Peek.Is("AND"))
        return first;
      var and = new AndCond();
      and.Items.Add(first);
      while (Peek.Is("AND"))
      {
        Next();
        and.Items.Add(Not());
      }
      return and;
    }

    Cond Not()
    {
      if (Peek.Is("NOT"))
      {
        Next();
        return new NotCond { Inner = Not() };
      }
      if (Peek.IsP("("))
      {
        Next();
        var c = Or();
        Expect(")");
        return c;
      }
      return Comparison();
    }

    Cond Comparison()
    {
      var c = new CmpCond { Left = Value() };
      var t = Next();
      if (t.Kind == TokKind.Punct && t.Text is "=" or "!=" or "<" or "<=" or ">" or ">=")
      {
        c.Op = t.Text;
        c.Literals.Add(Literal());
      }
      else if (t.Is("LIKE"))
      {
        c.Op = "LIKE";
        c.Literals.Add(Literal());
      }
      else if (t.Is("IN") || (t.Is("NOT") && Peek.Is("IN")))
      {
        if (t.Is("NOT"))
          Next();
        c.Op = t.Is("NOT") ? "NOT IN" : "IN";
        Expect("(");
        if (Peek.Is("SELECT"))
          c.Sub = Query();
        else
          do
            c.Literals.Add(Literal());
          while (Accept(","));
        Expect(")");
      }
      else if (t.Is("INCLUDES") || t.Is("EXCLUDES"))
      {
        c.Op = t.Text.ToUpperInvariant();
        Expect("(");
        do
          c.Literals.Add(Literal());
        while (Accept(","));
        Expect(")");
      }
      else
        throw Malformed(t, "unexpected token: '" + t.Text + "'");
      return c;
    }

    Token Literal()
    {
      var t = Next();
      // Only quoted strings, numbers, ISO dates and date-times, NULL, TRUE and FALSE count as
      // literals, so date literals such as TODAY or LAST_N_DAYS:7 are rejected here, unlike
      // Salesforce, which accepts them.
      if (t.Kind is TokKind.String or TokKind.Number or TokKind.Date or TokKind.DateTime || t.Is("NULL") || t.Is("TRUE") || t.Is("FALSE"))
        return t;
      throw Malformed(t, "unexpected token: '" + t.Text + "'");
    }
  }

  public static SoqlQuery Parse(string text, Store store)
  {
    var p = new Parser(Tokenize(text ?? ""));
    var q = p.Query();
    if (p.Peek.Kind != TokKind.End)
      throw Malformed(p.Peek, "unexpected token: '" + p.Peek.Text + "'");
    Bind(q, store);
    return q;
  }

  // ---------- binding: names to fields, literals to the fields' value types ----------

  static void Bind(SoqlQuery q, Store store)
  {
    q.From = store.Object(q.FromName);
    if (q.From == null || !q.From.Queryable)
      throw new ApiFault("INVALID_TYPE", "InvalidSObjectFault",
        string.Format(CultureInfo.InvariantCulture, "\nERROR at Row:{0}:Column:{1}\nsObject type '{2}' is not supported. If you are attempting to use a custom object, be sure to append the '__c' after the entity name.",
          q.FromRow, q.FromCol, q.FromName), q.FromRow, q.FromCol);
    foreach (var item in q.Items)
      BindExpr(q, item.Expr, store);
    q.CountOnly = q.Items.Count == 1 && q.Items[0].Expr is FuncExpr { Name: "COUNT", Arg: null };
    q.IsAggregate = !q.CountOnly && (q.GroupBy.Count > 0 || q.Items.Any(i => i.Expr is FuncExpr { IsAggregate: true }));
    int expr = 0;
    foreach (var item in q.Items)
    {
      if (item.Expr is FuncExpr { IsAggregate: true } || (q.IsAggregate && item.Expr is FuncExpr))
        item.OutName = item.Alias ?? "expr" + expr++;
      else
        item.OutName = item.Alias ?? LeafField(item.Expr).Name;
    }
    if (q.CountOnly && q.Items.Count > 1)
      throw Malformed(new Token { Row = 1, Col = 1 }, "COUNT() cannot be used with other fields");
    if (q.Where != null)
      BindCond(q, q.Where, store, false);
    foreach (var g in q.GroupBy)
    {
      BindExpr(q, g, store);
      if (g is PathExpr pe && !pe.Path.Field.Groupable)
        throw InvalidField(pe.Path.Row, pe.Path.Col, "field '" + pe.Path.Field.Name + "' can not be grouped in a query call");
    }
    if (q.IsAggregate)
      foreach (var item in q.Items)
        if (item.Expr is PathExpr pe && !q.GroupBy.Any(g => g is PathExpr gp && SamePath(gp.Path, pe.Path)))
          throw Malformed(new Token { Row = pe.Path.Row, Col = pe.Path.Col }, "Field must be grouped or aggregated: " + pe.Path.Field.Name);
    if (q.Having != null)
      BindCond(q, q.Having, store, true);
    foreach (var o in q.OrderBy)
    {
      BindExpr(q, o.Expr, store);
      if (o.Expr is PathExpr pe && !pe.Path.Field.Sortable)
        throw InvalidField(pe.Path.Row, pe.Path.Col, "field '" + pe.Path.Field.Name + "' can not be sorted in a query call");
    }
  }

  static bool SamePath(FieldPath a, FieldPath b) =>
    a.Field == b.Field && a.Hops.Count == b.Hops.Count && a.Hops.Zip(b.Hops).All(z => z.First == z.Second);

  static FieldDef LeafField(VExpr e) => e switch
  {
    PathExpr p => p.Path.Field,
    FuncExpr f when f.Arg != null => LeafField(f.Arg),
    _ => e.Type,
  };

  static void BindExpr(SoqlQuery q, VExpr e, Store store)
  {
    if (e is PathExpr pe)
    {
      BindPath(q, pe.Path, store);
      pe.Type = pe.Path.Field;
      return;
    }
    var f = (FuncExpr)e;
    if (f.Arg != null)
      BindExpr(q, f.Arg, store);
    switch (f.Name)
    {
      case "COUNT": case "COUNT_DISTINCT":
        f.Type = Synthetic("int");
        break;
      case "SUM": case "AVG":
        if (!f.Arg.Type.IsNumber)
          throw Malformed(new Token { Row = f.Row, Col = f.Col }, "field " + f.Arg.Type.Name + " does not support aggregate operator " + f.Name);
        f.Type = Synthetic("double");
        break;
      case "MIN": case "MAX": case "TOLABEL": case "FORMAT": case "CONVERTCURRENCY":
        f.Type = f.Arg.Type;
        break;
      case "DAY_ONLY":
        f.Type = Synthetic("date");
        break;
      default:
        if (f.Arg.Type.Type is not ("date" or "datetime"))
          throw Malformed(new Token { Row = f.Row, Col = f.Col }, "Invalid field for date function: " + f.Arg.Type.Name);
        f.Type = Synthetic("int");
        break;
    }
  }

  static FieldDef Synthetic(string type) => new FieldDef { Name = type, Type = type, Filterable = true, Sortable = true, Groupable = true };

  static void BindPath(SoqlQuery q, FieldPath p, Store store)
  {
    var segs = p.Text.Split('.');
    int start = 0;
    if (segs.Length > 1 && (segs[0].Equals(q.FromAlias ?? "\0", StringComparison.OrdinalIgnoreCase) ||
      (segs[0].Equals(q.From.Name, StringComparison.OrdinalIgnoreCase) && q.From.Relationship(segs[0]) == null)))
      start = 1;
    var obj = q.From;
    for (int i = start; i < segs.Length - 1; i++)
    {
      var hop = obj.Relationship(segs[i]);
      if (hop == null)
        throw InvalidField(p.Row, p.Col, "Didn't understand relationship '" + segs[i] + "' in field path. If you are attempting to use a custom relationship, be sure to append the '__r' after the custom relationship name.");
      p.Hops.Add(hop);
      obj = store.Object(hop.ReferenceTo[0]);
    }
    p.Field = obj.Field(segs[^1]);
    if (p.Field == null)
      throw InvalidField(p.Row, p.Col, "No such column '" + segs[^1] + "' on entity '" + obj.Name + "'. If you are attempting to use a custom field, be sure to append the '__c' after the custom field name.");
  }

  static void BindCond(SoqlQuery q, Cond c, Store store, bool having)
  {
    switch (c)
    {
      case AndCond a: a.Items.ForEach(i => BindCond(q, i, store, having)); return;
      case OrCond o: o.Items.ForEach(i => BindCond(q, i, store, having)); return;
      case NotCond n: BindCond(q, n.Inner, store, having); return;
    }
    var cmp = (CmpCond)c;
    BindExpr(q, cmp.Left, store);
    var f = cmp.Left.Type;
    if (cmp.Left is PathExpr pe && !f.Filterable)
      throw InvalidField(pe.Path.Row, pe.Path.Col, "field '" + f.Name + "' can not be filtered in query call");
    if (cmp.Sub != null)
    {
      Bind(cmp.Sub, store);
      if (cmp.Sub.Items.Count != 1 || cmp.Sub.Items[0].Expr is not PathExpr)
        throw Malformed(new Token { Row = cmp.Sub.FromRow, Col = cmp.Sub.FromCol }, "semi join sub-selects can only select one field");
    }
    foreach (var lit in cmp.Literals)
      cmp.Values.Add(LiteralValue(lit, f));
    if (cmp.Op == "LIKE")
    {
      if (cmp.Values[0] is not string pattern)
        throw InvalidField(cmp.Literals[0].Row, cmp.Literals[0].Col, "invalid operator on field '" + f.Name + "'");
      cmp.Like = LikeRegex(pattern);
    }
    if ((cmp.Op is "INCLUDES" or "EXCLUDES") && f.Type != "multipicklist")
      throw InvalidField(cmp.Literals[0].Row, cmp.Literals[0].Col, "includes or excludes operator only valid on multipicklist field");
  }

  static object LiteralValue(Token t, FieldDef f)
  {
    if (t.Is("NULL"))
      return null;
    try
    {
      if (t.Is("TRUE") || t.Is("FALSE"))
      {
        if (f.Type != "boolean")
          throw new FormatException();
        return t.Is("TRUE");
      }
      switch (t.Kind)
      {
        case TokKind.String:
          if (f.IsNumber || f.Type is "boolean" or "date" or "datetime")
            throw new FormatException();
          return f.IsId && Store.IsIdLike((string)t.Value) ? Store.To18((string)t.Value) : (string)t.Value;
        case TokKind.Number:
          if (!f.IsNumber)
            throw new FormatException();
          return (decimal)t.Value;
        case TokKind.Date:
          if (f.Type == "datetime")
            return DateTime.SpecifyKind((DateTime)t.Value, DateTimeKind.Utc);
          if (f.Type != "date")
            throw new FormatException();
          return t.Value;
        case TokKind.DateTime:
          if (f.Type == "date")
            return ((DateTime)t.Value).Date;
          if (f.Type != "datetime")
            throw new FormatException();
          return t.Value;
      }
    }
    catch (FormatException)
    {
    }
    throw InvalidField(t.Row, t.Col, "value of filter criterion for field '" + f.Name + "' must be of type " + f.Type + " and should not be enclosed in quotes");
  }

  static Regex LikeRegex(string pattern)
  {
    var sb = new StringBuilder("^");
    for (int i = 0; i < pattern.Length; i++)
    {
      char c = pattern[i];
      if (c == '\\' && i + 1 < pattern.Length)
        sb.Append(Regex.Escape(pattern[++i].ToString()));
      else if (c == '%')
        sb.Append(".*");
      else if (c == '_')
        sb.Append('.');
      else
        sb.Append(Regex.Escape(c.ToString()));
    }
    return new Regex(sb.Append('$').ToString(), RegexOptions.IgnoreCase | RegexOptions.Singleline);
  }

  // ---------- evaluation ----------

  public static List<Row> Execute(SoqlQuery q, Store store, bool includeDeleted)
  {
    var recs = q.From.Records.Where(r => includeDeleted || !r.IsDeleted)
      .Where(r => q.Where == null || Test(q.Where, new Row { Rec = r }, store)).ToList();
    List<Row> rows;
    if (q.IsAggregate)
    {
      rows = new List<Row>();
      if (q.GroupBy.Count == 0)
        rows.Add(new Row { Rec = recs.FirstOrDefault(), Group = recs });
      else
        foreach (var g in recs.GroupBy(r => GroupKey(q, r, store)))
          rows.Add(new Row { Rec = g.First(), Group = g.ToList() });
      if (q.Having != null)
        rows = rows.Where(r => Test(q.Having, r, store)).ToList();
    }
    else
      rows = recs.Select(r => new Row { Rec = r }).ToList();
    if (q.OrderBy.Count > 0)
      rows.Sort((a, b) => CompareRows(q, a, b, store));
    IEnumerable<Row> result = rows;
    if (q.Offset.HasValue)
      result = result.Skip(q.Offset.Value);
    if (q.Limit.HasValue)
      result = result.Take(q.Limit.Value);
    return result.ToList();
  }

  static string GroupKey(SoqlQuery q, Rec r, Store store)
  {
    var sb = new StringBuilder();
    foreach (var g in q.GroupBy)
    {
      var v = Eval(g, new Row { Rec = r }, store);
      sb.Append(v == null ? "\u0002" : (FieldDef.Format(v, g.Type) ?? "").ToUpperInvariant()).Append('\u0001');
    }
    return sb.ToString();
  }

  static int CompareRows(SoqlQuery q, Row a, Row b, Store store)
  {
    foreach (var o in q.OrderBy)
    {
      var va = Eval(o.Expr, a, store);
      var vb = Eval(o.Expr, b, store);
      int c;
      if (va == null || vb == null)
        c = va == null && vb == null ? 0 : (va == null) == o.NullsLast ? 1 : -1;
      else
        c = o.Desc ? -Compare(va, vb, o.Expr.Type) : Compare(va, vb, o.Expr.Type);
      if (c != 0)
        return c;
    }
    return 0;
  }

  public static int Compare(object a, object b, FieldDef f)
  {
    switch (a)
    {
      case string s:
        return f != null && f.IsId
          ? string.CompareOrdinal(s.Length > 15 ? s.Substring(0, 15) : s, b is string t && t.Length > 15 ? t.Substring(0, 15) : (string)b)
          : string.Compare(s, (string)b, StringComparison.OrdinalIgnoreCase);
      case decimal d: return d.CompareTo(Convert.ToDecimal(b, CultureInfo.InvariantCulture));
      case bool x: return x.CompareTo((bool)b);
      case DateTime dt: return dt.CompareTo((DateTime)b);
      default: return string.CompareOrdinal(a.ToString(), b.ToString());
    }
  }

  public static object Eval(VExpr e, Row row, Store store)
  {
    if (e is PathExpr pe)
      return row.Rec == null ? null : PathValue(pe.Path, row.Rec, store);
    var f = (FuncExpr)e;
    if (f.IsAggregate)
    {
      var group = row.Group ?? new List<Rec> { row.Rec };
      if (f.Arg == null)
        return (decimal)group.Count;
      var vals = group.Select(r => Eval(f.Arg, new Row { Rec = r }, store)).Where(v => v != null).ToList();
      switch (f.Name)
      {
        case "COUNT": return (decimal)vals.Count;
        case "COUNT_DISTINCT":
          return (decimal)vals.Select(v => (FieldDef.Format(v, f.Arg.Type) ?? "").ToUpperInvariant()).Distinct().Count();
        case "SUM": return vals.Count == 0 ? null : vals.Cast<decimal>().Sum();
        case "AVG": return vals.Count == 0 ? null : vals.Cast<decimal>().Average();
        case "MIN":
          return vals.Count == 0 ? null : vals.Aggregate((x, y) => Compare(x, y, f.Arg.Type) <= 0 ? x : y);
        default:
          return vals.Count == 0 ? null : vals.Aggregate((x, y) => Compare(x, y, f.Arg.Type) >= 0 ? x : y);
      }
    }
    // TOLABEL, FORMAT and CONVERTCURRENCY hand back the stored value unchanged in this stub,
    // unlike Salesforce, which returns the translated picklist label, the locale-formatted value
    // and the amount converted to the user's currency.
    var v = Eval(f.Arg, row, store);
    if (v is not DateTime dt)
      return v;
    switch (f.Name)
    {
      // The fiscal functions give calendar year, month and quarter here, unlike Salesforce, which
      // follows the org's fiscal year settings.
      case "CALENDAR_YEAR": case "FISCAL_YEAR": return (decimal)dt.Year;
      case "CALENDAR_MONTH": case "FISCAL_MONTH": return (decimal)dt.Month;
      case "CALENDAR_QUARTER": case "FISCAL_QUARTER": return (decimal)((dt.Month + 2) / 3);
      case "DAY_IN_MONTH": return (decimal)dt.Day;
      case "DAY_IN_WEEK": return (decimal)((int)dt.DayOfWeek + 1);
      case "DAY_IN_YEAR": return (decimal)dt.DayOfYear;
      case "DAY_ONLY": return dt.Date;
      case "HOUR_IN_DAY": return (decimal)dt.Hour;
      case "WEEK_IN_MONTH": return (decimal)((dt.Day - 1) / 7 + 1);
      case "WEEK_IN_YEAR": return (decimal)((dt.DayOfYear - 1) / 7 + 1);
      default: return v;
    }
  }

  public static object PathValue(FieldPath p, Rec r, Store store)
  {
    foreach (var hop in p.Hops)
    {
      r = store.Find(r.Get(hop.Name) as string);
      if (r == null)
        return null;
    }
    return r.Get(p.Field.Name);
  }

  static bool Test(Cond c, Row row, Store store)
  {
    switch (c)
    {
      case AndCond a: return a.Items.All(i => Test(i, row, store));
      case OrCond o: return o.Items.Any(i => Test(i, row, store));
      case NotCond n: return !Test(n.Inner, row, store);
    }
    var cmp = (CmpCond)c;
    var v = Eval(cmp.Left, row, store);
    var f = cmp.Left.Type;
    switch (cmp.Op)
    {
      case "LIKE":
        return v != null && cmp.Like.IsMatch(FieldDef.Format(v, f));
      case "IN": case "NOT IN":
        if (cmp.Sub != null && !cmp.SubDone)
        {
          cmp.SubDone = true;
          cmp.Values.AddRange(Execute(cmp.Sub, store, false).Select(r => Eval(cmp.Sub.Items[0].Expr, r, store)).Where(x => x != null).Distinct());
        }
        bool found = v != null && cmp.Values.Any(x => x != null && Compare(v, x, f) == 0);
        return cmp.Op == "IN" ? found : v != null && !found;
      case "INCLUDES": case "EXCLUDES":
        var have = new HashSet<string>(((string)v ?? "").Split(';', StringSplitOptions.RemoveEmptyEntries), StringComparer.OrdinalIgnoreCase);
        bool any = cmp.Values.OfType<string>().Any(s => s.Split(';', StringSplitOptions.RemoveEmptyEntries).All(have.Contains));
        return cmp.Op == "INCLUDES" ? any : !any;
    }
    var lit = cmp.Values[0];
    if (lit == null)
      return cmp.Op == "=" ? v == null : cmp.Op == "!=" && v != null;
    if (v == null)
      return cmp.Op == "!=";
    int r = Compare(v, lit, f);
    return cmp.Op switch
    {
      "=" => r == 0,
      "!=" => r != 0,
      "<" => r < 0,
      "<=" => r <= 0,
      ">" => r > 0,
      _ => r >= 0,
    };
  }
}
