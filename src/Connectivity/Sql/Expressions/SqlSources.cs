namespace Devart.Connectivity.Sql.Expressions
{
  public class SqlTable : SqlNode
  {
    public SqlTable()
    {
    }

    public SqlTable(string name)
    {
      Name = name;
    }

    public override SqlNodeType Type { get { return SqlNodeType.Table; } }

    public string Name { get; set; }

    public string Alias { get; set; }

    public override void Accept(SqlVisitor visitor) { visitor.VisitTable(this); }

    public override SqlNode Accept(SqlRewriter rewriter) { return rewriter.VisitTable(this); }
  }

  /// <summary>
  /// Left JOIN Right ON Condition. Joins nest to the left: a JOIN b JOIN c is (a JOIN b) JOIN c.
  /// </summary>
  public class SqlJoin : SqlNode
  {
    public SqlJoin()
    {
    }

    public SqlJoin(SqlJoinType joinType, SqlNode left, SqlNode right, SqlNode condition)
    {
      JoinType = joinType;
      Left = left;
      Right = right;
      Condition = condition;
    }

    public override SqlNodeType Type { get { return SqlNodeType.Join; } }

    public SqlJoinType JoinType { get; set; }

    /// <summary>
    /// In a chain Left is the inner join, so the first table is the leftmost leaf.
    /// </summary>
    public SqlNode Left { get; set; }

    public SqlNode Right { get; set; }

    /// <summary>
    /// May be null; both walkers pass it through Visit, which skips a null child.
    /// </summary>
    public SqlNode Condition { get; set; }

    public override void Accept(SqlVisitor visitor) { visitor.VisitJoin(this); }

    public override SqlNode Accept(SqlRewriter rewriter) { return rewriter.VisitJoin(this); }
  }
}
