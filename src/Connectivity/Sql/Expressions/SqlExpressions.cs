using System.Collections.Generic;

namespace Devart.Connectivity.Sql.Expressions
{
  /// <summary>
  /// A column reference ([OwnerAlias.]Name, Name "*" for a star) or, when Expression is set, a
  /// computed select item. OwnerAlias is the qualifier as written; TableName is the table that
  /// the column resolves to.
  /// </summary>
  public class SqlColumn : SqlNode
  {
    public override SqlNodeType Type { get { return SqlNodeType.Column; } }

    public string Name { get; set; }

    public string Alias { get; set; }

    public string TableName { get; set; }

    public string OwnerAlias { get; set; }

    public SqlDataType ColumnType { get; set; }

    public SqlNode Expression { get; set; }

    public bool IsExpression { get { return Expression != null; } }

    /// <summary>
    /// IsStar and IsExpression exclude each other: a computed item is never a star, even when its
    /// Name is "*".
    /// </summary>
    public bool IsStar { get { return Expression == null && Name == "*"; } }

    public override void Accept(SqlVisitor visitor) { visitor.VisitColumn(this); }

    public override SqlNode Accept(SqlRewriter rewriter) { return rewriter.VisitColumn(this); }
  }

  public class SqlBinary : SqlNode
  {
    /// <summary>
    /// Leaves Operation at And, the default value of BinaryOperation.
    /// </summary>
    public SqlBinary()
    {
    }

    public SqlBinary(BinaryOperation operation)
    {
      Operation = operation;
    }

    public SqlBinary(BinaryOperation operation, SqlNode left, SqlNode right)
    {
      Operation = operation;
      Left = left;
      Right = right;
    }

    public override SqlNodeType Type { get { return SqlNodeType.Binary; } }

    public BinaryOperation Operation { get; set; }

    public SqlNode Left { get; set; }

    public SqlNode Right { get; set; }

    /// <summary>
    /// Logical and comparison operations (And, Or, Equals through LessThanOrEquals) give false
    /// here.
    /// </summary>
    public bool IsArithmetic
    {
      get
      {
        return Operation == BinaryOperation.Add || Operation == BinaryOperation.Subtract ||
          Operation == BinaryOperation.Multiply || Operation == BinaryOperation.Divide || Operation == BinaryOperation.Modulo;
      }
    }

    public override void Accept(SqlVisitor visitor) { visitor.VisitBinary(this); }

    public override SqlNode Accept(SqlRewriter rewriter) { return rewriter.VisitBinary(this); }
  }

  /// <summary>
  /// NOT x, x IS NULL, x IS NOT NULL, -x. NOT LIKE, NOT IN and NOT BETWEEN are NOT over the
  /// positive predicate.
  /// </summary>
  public class SqlUnary : SqlNode
  {
    /// <summary>
    /// Leaves Operation at Not, the default value of UnaryOperation.
    /// </summary>
    public SqlUnary()
    {
    }

    public SqlUnary(UnaryOperation operation, SqlNode argument)
    {
      Operation = operation;
      Argument = argument;
    }

    public override SqlNodeType Type { get { return SqlNodeType.Unary; } }

    public UnaryOperation Operation { get; set; }

    public SqlNode Argument { get; set; }

    public override void Accept(SqlVisitor visitor) { visitor.VisitUnary(this); }

    public override SqlNode Accept(SqlRewriter rewriter) { return rewriter.VisitUnary(this); }
  }

  public class SqlConstant : SqlNode
  {
    public SqlConstant()
    {
    }

    public SqlConstant(object value, SqlDataType valueType)
    {
      Value = value;
      ValueType = valueType;
    }

    public override SqlNodeType Type { get { return SqlNodeType.Constant; } }

    /// <summary>
    /// The rewriter passes this object on by reference, so a copied tree shares the value with its
    /// source.
    /// </summary>
    public object Value { get; set; }

    public SqlDataType ValueType { get; set; }

    public override void Accept(SqlVisitor visitor) { visitor.VisitConstant(this); }

    public override SqlNode Accept(SqlRewriter rewriter) { return rewriter.VisitConstant(this); }
  }

  /// <summary>
  /// A command parameter; Name is without its @ or : prefix.
  /// </summary>
  public class SqlParameter : SqlNode
  {
    public SqlParameter(string name, SqlDataType valueType)
    {
      Name = name;
      ValueType = valueType;
    }

    public override SqlNodeType Type { get { return SqlNodeType.Parameter; } }

    public string Name { get; set; }

    public SqlDataType ValueType { get; set; }

    public override void Accept(SqlVisitor visitor) { visitor.VisitParameter(this); }

    public override SqlNode Accept(SqlRewriter rewriter) { return rewriter.VisitParameter(this); }
  }

  public class SqlNull : SqlNode
  {
    public override SqlNodeType Type { get { return SqlNodeType.Null; } }

    public override void Accept(SqlVisitor visitor) { visitor.VisitNull(this); }

    public override SqlNode Accept(SqlRewriter rewriter) { return rewriter.VisitNull(this); }
  }

  public class SqlLike : SqlNode
  {
    public override SqlNodeType Type { get { return SqlNodeType.Like; } }

    public SqlNode Argument { get; set; }

    public SqlNode Pattern { get; set; }

    /// <summary>
    /// May be null; Visit skips a null child and the rewriter copies it as null.
    /// </summary>
    public SqlNode Escape { get; set; }

    public override void Accept(SqlVisitor visitor) { visitor.VisitLike(this); }

    public override SqlNode Accept(SqlRewriter rewriter) { return rewriter.VisitLike(this); }
  }

  /// <summary>
  /// Argument IN (Expressions) or Argument IN (Subquery).
  /// </summary>
  public class SqlIn : SqlNode
  {
    public SqlIn()
    {
    }

    public SqlIn(SqlNode argument, List<SqlNode> expressions, SqlNode subquery)
    {
      Argument = argument;
      Expressions = expressions;
      Subquery = subquery;
    }

    public override SqlNodeType Type { get { return SqlNodeType.In; } }

    public SqlNode Argument { get; set; }

    /// <summary>
    /// May be null in the subquery form; VisitIn checks for null, and the rewriter keeps null as
    /// null.
    /// </summary>
    public List<SqlNode> Expressions { get; set; }

    public SqlNode Subquery { get; set; }

    /// <summary>
    /// Decided by Subquery alone, even if Expressions also holds items.
    /// </summary>
    public bool IsSubquery { get { return Subquery != null; } }

    public override void Accept(SqlVisitor visitor) { visitor.VisitIn(this); }

    public override SqlNode Accept(SqlRewriter rewriter) { return rewriter.VisitIn(this); }
  }

  public class SqlBetween : SqlNode
  {
    public SqlBetween()
    {
    }

    public SqlBetween(SqlNode argument, SqlNode begin, SqlNode end)
    {
      Argument = argument;
      Begin = begin;
      End = end;
    }

    public override SqlNodeType Type { get { return SqlNodeType.Between; } }

    public SqlNode Argument { get; set; }

    public SqlNode Begin { get; set; }

    public SqlNode End { get; set; }

    public override void Accept(SqlVisitor visitor) { visitor.VisitBetween(this); }

    public override SqlNode Accept(SqlRewriter rewriter) { return rewriter.VisitBetween(this); }
  }

  /// <summary>
  /// CASE [Argument] WHEN Whens[i] THEN Thens[i] ... [ELSE Else] END.
  /// </summary>
  public class SqlCase : SqlNode
  {
    public override SqlNodeType Type { get { return SqlNodeType.Case; } }

    /// <summary>
    /// Null for the searched form, CASE WHEN condition THEN ...; set for the simple form, where it
    /// is compared with each When.
    /// </summary>
    public SqlNode Argument { get; set; }

    /// <summary>
    /// Whens[i] pairs with Thens[i]; VisitCase indexes Thens up to Whens.Count, so Thens needs at
    /// least as many items.
    /// </summary>
    public List<SqlNode> Whens { get; set; } = new List<SqlNode>();

    public List<SqlNode> Thens { get; set; } = new List<SqlNode>();

    public SqlNode Else { get; set; }

    public override void Accept(SqlVisitor visitor) { visitor.VisitCase(this); }

    public override SqlNode Accept(SqlRewriter rewriter) { return rewriter.VisitCase(this); }
  }

  public class SqlExists : SqlNode
  {
    public SqlExists()
    {
    }

    public SqlExists(SqlNode subquery)
    {
      Subquery = subquery;
    }

    public override SqlNodeType Type { get { return SqlNodeType.Exists; } }

    public SqlNode Subquery { get; set; }

    public override void Accept(SqlVisitor visitor) { visitor.VisitExists(this); }

    public override SqlNode Accept(SqlRewriter rewriter) { return rewriter.VisitExists(this); }
  }

  /// <summary>
  /// LIMIT Count [OFFSET Offset].
  /// </summary>
  public class SqlLimit : SqlNode
  {
    public override SqlNodeType Type { get { return SqlNodeType.Limit; } }

    /// <summary>
    /// Count and Offset are nodes, so a parameter or expression can stand where a constant would.
    /// </summary>
    public SqlNode Count { get; set; }

    public SqlNode Offset { get; set; }

    public override void Accept(SqlVisitor visitor) { visitor.VisitLimit(this); }

    public override SqlNode Accept(SqlRewriter rewriter) { return rewriter.VisitLimit(this); }
  }

  /// <summary>
  /// COUNT/SUM/AVG/MIN/MAX([DISTINCT] Argument); COUNT(*) has a star column as its argument.
  /// </summary>
  public class SqlAggregateFunction : SqlNode
  {
    public override SqlNodeType Type { get { return SqlNodeType.AggregateFunction; } }

    /// <summary>
    /// Count is the default value when this is not set.
    /// </summary>
    public SqlAggregationType AggregationType { get; set; }

    public SqlNode Argument { get; set; }

    public bool IsDistinct { get; set; }

    public override void Accept(SqlVisitor visitor) { visitor.VisitAggregateFunction(this); }

    public override SqlNode Accept(SqlRewriter rewriter) { return rewriter.VisitAggregateFunction(this); }
  }

  /// <summary>
  /// A scalar function call name(arguments).
  /// </summary>
  public class SqlCoreFunction : SqlNode
  {
    public SqlCoreFunction(string name, List<SqlNode> arguments)
    {
      Name = name;
      // A null argument list becomes an empty one, so walkers iterate without a check; assigning
      // null later through the setter gets past this.
      Arguments = arguments ?? new List<SqlNode>();
    }

    public override SqlNodeType Type { get { return SqlNodeType.CoreFunction; } }

    public string Name { get; set; }

    public List<SqlNode> Arguments { get; set; }

    public override void Accept(SqlVisitor visitor) { visitor.VisitCoreFunction(this); }

    public override SqlNode Accept(SqlRewriter rewriter) { return rewriter.VisitCoreFunction(this); }
  }
}
