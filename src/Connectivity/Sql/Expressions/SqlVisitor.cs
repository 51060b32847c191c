using System;

namespace Devart.Connectivity.Sql.Expressions
{
  /// <summary>
  /// Walks a tree. Each base Visit method visits the node's children, so an override that calls
  /// the base method keeps the walk going.
  /// </summary>
  public abstract class SqlVisitor : IDisposable
  {
    public void Visit(SqlNode node)
    {
      if (node != null)
        node.Accept(this);
    }

    public virtual void Dispose()
    {
    }

    public virtual void VisitSelect(SqlSelect expr)
    {
      // Children are visited in clause order: columns, FROM, WHERE, GROUP BY, HAVING, ORDER BY,
      // LIMIT.
      foreach (SqlColumn column in expr.Columns)
        Visit(column);
      Visit(expr.From);
      Visit(expr.Where);
      foreach (SqlNode node in expr.GroupBy)
        Visit(node);
      Visit(expr.Having);
      foreach (OrderItem item in expr.OrderBy)
        Visit(item.Argument);
      Visit(expr.Limit);
    }

    public virtual void VisitUnion(SqlUnion expr)
    {
      Visit(expr.Left);
      Visit(expr.Right);
    }

    public virtual void VisitInsert(SqlInsert expr)
    {
      // An insert has no Where; the shared part walks the table, the columns, the values, then
      // Returning.
      VisitUpdateStatement(expr);
    }

    public virtual void VisitUpdate(SqlUpdate expr)
    {
      VisitUpdateStatement(expr);
      // Where comes after Returning, so a visitor that collects in order sees the RETURNING
      // columns before the WHERE.
      Visit(expr.Where);
    }

    private void VisitUpdateStatement(SqlUpdateStatementBase expr)
    {
      Visit(expr.Table);
      foreach (SqlColumn column in expr.Columns)
        Visit(column);
      foreach (SqlNode value in expr.Values)
        Visit(value);
      Visit(expr.Returning);
    }

    public virtual void VisitDelete(SqlDelete expr)
    {
      Visit(expr.Table);
      Visit(expr.Where);
    }

    public virtual void VisitStoredProcedure(SqlStoredProcedure expr)
    {
      foreach (SqlNode node in expr.Arguments)
        Visit(node);
    }

    public virtual void VisitCustomStatement(SqlCustomStatement expr)
    {
    }

    /// <summary>
    /// A table reference has no child nodes.
    /// </summary>
    public virtual void VisitTable(SqlTable expr)
    {
    }

    public virtual void VisitJoin(SqlJoin expr)
    {
      Visit(expr.Left);
      Visit(expr.Right);
      // The condition is visited last, after both sides.
      Visit(expr.Condition);
    }

    public virtual void VisitColumn(SqlColumn expr)
    {
      // A plain column reference has no Expression, so nothing more is visited.
      Visit(expr.Expression);
    }

    public virtual void VisitBinary(SqlBinary expr)
    {
      Visit(expr.Left);
      Visit(expr.Right);
    }

    public virtual void VisitUnary(SqlUnary expr)
    {
      Visit(expr.Argument);
    }

    public virtual void VisitConstant(SqlConstant expr)
    {
    }

    public virtual void VisitParameter(SqlParameter expr)
    {
    }

    public virtual void VisitNull(SqlNull expr)
    {
    }

    public virtual void VisitLike(SqlLike expr)
    {
      Visit(expr.Argument);
      Visit(expr.Pattern);
      Visit(expr.Escape);
    }

    public virtual void VisitIn(SqlIn expr)
    {
      Visit(expr.Argument);
      // Expressions may be null in the subquery form.
      if (expr.Expressions != null)
        foreach (SqlNode node in expr.Expressions)
          Visit(node);
      Visit(expr.Subquery);
    }

    public virtual void VisitBetween(SqlBetween expr)
    {
      Visit(expr.Argument);
      Visit(expr.Begin);
      Visit(expr.End);
    }

    public virtual void VisitCase(SqlCase expr)
    {
      Visit(expr.Argument);
      // Each When is visited just before its Then; Thens must hold at least Whens.Count items.
      for (int i = 0; i < expr.Whens.Count; i++)
      {
        Visit(expr.Whens[i]);
        Visit(expr.Thens[i]);
      }
      Visit(expr.Else);
    }

    public virtual void VisitExists(SqlExists expr)
    {
      Visit(expr.Subquery);
    }

    public virtual void VisitLimit(SqlLimit expr)
    {
      Visit(expr.Count);
      Visit(expr.Offset);
    }

    public virtual void VisitAggregateFunction(SqlAggregateFunction expr)
    {
      Visit(expr.Argument);
    }

    public virtual void VisitCoreFunction(SqlCoreFunction expr)
    {
      foreach (SqlNode node in expr.Arguments)
        Visit(node);
    }

    public virtual void VisitTableDeclaration(SqlTableDeclaration expr)
    {
      // Column declarations have no child nodes.
      foreach (SqlColumnDeclaration column in expr.ColumnDeclarations)
        Visit(column);
    }

    public virtual void VisitColumnDeclaration(SqlColumnDeclaration expr)
    {
    }

    public virtual void VisitDropTable(SqlDropTable expr)
    {
    }
  }
}
