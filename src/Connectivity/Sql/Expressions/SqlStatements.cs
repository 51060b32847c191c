using System.Collections.Generic;

namespace Devart.Connectivity.Sql.Expressions
{
  public class OrderItem
  {
    public OrderItem()
    {
    }

    public OrderItem(SqlNode argument, bool ascending)
    {
      Argument = argument;
      Ascending = ascending;
    }

    public SqlNode Argument { get; set; }

    /// <summary>
    /// True is the default both here and for a new OrderItem().
    /// </summary>
    public bool Ascending { get; set; } = true;
  }

  public class SqlSelect : SqlNode
  {
    public override SqlNodeType Type { get { return SqlNodeType.Select; } }

    public List<SqlColumn> Columns { get; set; } = new List<SqlColumn>();

    /// <summary>
    /// The Has properties tolerate a null list, but the VisitSelect methods of SqlVisitor and
    /// SqlRewriter iterate the lists directly and need them non-null.
    /// </summary>
    public bool HasColumns { get { return Columns != null && Columns.Count > 0; } }

    public SqlNode From { get; set; }

    public SqlNode Where { get; set; }

    public List<SqlNode> GroupBy { get; set; } = new List<SqlNode>();

    public bool HasGroupBy { get { return GroupBy != null && GroupBy.Count > 0; } }

    public SqlNode Having { get; set; }

    public List<OrderItem> OrderBy { get; set; } = new List<OrderItem>();

    public bool HasOrderBy { get { return OrderBy != null && OrderBy.Count > 0; } }

    /// <summary>
    /// Typed as SqlLimit, unlike the other clauses, so a rewriter must return a SqlLimit for it.
    /// </summary>
    public SqlLimit Limit { get; set; }

    public bool IsDistinct { get; set; }

    /// <summary>
    /// The select was written in parentheses (a sub-select or a parenthesised union member).
    /// </summary>
    public bool Scoped { get; set; }

    public void AddColumn(SqlColumn column)
    {
      Columns.Add(column);
    }

    public void AddGroupBy(SqlNode node)
    {
      GroupBy.Add(node);
    }

    public void AddOrderBy(SqlNode node, bool ascending)
    {
      OrderBy.Add(new OrderItem(node, ascending));
    }

    public override void Accept(SqlVisitor visitor) { visitor.VisitSelect(this); }

    public override SqlNode Accept(SqlRewriter rewriter) { return rewriter.VisitSelect(this); }
  }

  public class SqlUnion : SqlNode
  {
    public SqlUnion()
    {
    }

    public SqlUnion(SqlNode left, SqlNode right, bool all)
    {
      Left = left;
      Right = right;
      IsAll = all;
    }

    public override SqlNodeType Type { get { return SqlNodeType.Union; } }

    /// <summary>
    /// Either side may itself be a SqlUnion, so a chain of unions is a tree of pairs.
    /// </summary>
    public SqlNode Left { get; set; }

    public SqlNode Right { get; set; }

    /// <summary>
    /// True for UNION ALL, which keeps duplicate rows; false for UNION.
    /// </summary>
    public bool IsAll { get; set; }

    public override void Accept(SqlVisitor visitor) { visitor.VisitUnion(this); }

    public override SqlNode Accept(SqlRewriter rewriter) { return rewriter.VisitUnion(this); }
  }

  /// <summary>
  /// The base of INSERT and UPDATE: Columns[i] takes Values[i]. RETURNING arrives as a select of
  /// the returned columns from the statement's table.
  /// </summary>
  public abstract class SqlUpdateStatementBase : SqlNode
  {
    public SqlTable Table { get; set; }

    /// <summary>
    /// Columns[i] takes Values[i]; AddColumn and AddValue do not check that the two counts match.
    /// </summary>
    public List<SqlColumn> Columns { get; set; } = new List<SqlColumn>();

    public List<SqlNode> Values { get; set; } = new List<SqlNode>();

    public SqlSelect Returning { get; set; }

    public void AddColumn(SqlColumn column)
    {
      Columns.Add(column);
    }

    public void AddValue(SqlNode value)
    {
      Values.Add(value);
    }
  }

  public class SqlInsert : SqlUpdateStatementBase
  {
    public override SqlNodeType Type { get { return SqlNodeType.Insert; } }

    public override void Accept(SqlVisitor visitor) { visitor.VisitInsert(this); }

    public override SqlNode Accept(SqlRewriter rewriter) { return rewriter.VisitInsert(this); }
  }

  public class SqlUpdate : SqlUpdateStatementBase
  {
    public override SqlNodeType Type { get { return SqlNodeType.Update; } }

    /// <summary>
    /// Null means the update applies to every row of Table.
    /// </summary>
    public SqlNode Where { get; set; }

    public override void Accept(SqlVisitor visitor) { visitor.VisitUpdate(this); }

    public override SqlNode Accept(SqlRewriter rewriter) { return rewriter.VisitUpdate(this); }
  }

  public class SqlDelete : SqlNode
  {
    public override SqlNodeType Type { get { return SqlNodeType.Delete; } }

    public SqlTable Table { get; set; }

    /// <summary>
    /// Null means the delete applies to every row of Table.
    /// </summary>
    public SqlNode Where { get; set; }

    public override void Accept(SqlVisitor visitor) { visitor.VisitDelete(this); }

    public override SqlNode Accept(SqlRewriter rewriter) { return rewriter.VisitDelete(this); }
  }

  /// <summary>
  /// CALL name(arguments).
  /// </summary>
  public class SqlStoredProcedure : SqlNode
  {
    public SqlStoredProcedure()
    {
    }

    public SqlStoredProcedure(string name, List<SqlNode> arguments)
    {
      Name = name;
      // A null argument list becomes empty, the same as with the initialiser, which this
      // assignment replaces.
      Arguments = arguments ?? new List<SqlNode>();
    }

    public override SqlNodeType Type { get { return SqlNodeType.StoredProcedure; } }

    public string Name { get; set; }

    public List<SqlNode> Arguments { get; set; } = new List<SqlNode>();

    public override void Accept(SqlVisitor visitor) { visitor.VisitStoredProcedure(this); }

    public override SqlNode Accept(SqlRewriter rewriter) { return rewriter.VisitStoredProcedure(this); }
  }

  /// <summary>
  /// A statement passed through as text in another language (Kind, e.g. "soql").
  /// </summary>
  public class SqlCustomStatement : SqlNode
  {
    public SqlCustomStatement(string text, string kind)
    {
      Text = text;
      Kind = kind;
    }

    public override SqlNodeType Type { get { return SqlNodeType.CustomStatement; } }

    public string Text { get; set; }

    public string Kind { get; set; }

    public override void Accept(SqlVisitor visitor) { visitor.VisitCustomStatement(this); }

    public override SqlNode Accept(SqlRewriter rewriter) { return rewriter.VisitCustomStatement(this); }
  }
}
