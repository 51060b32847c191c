using System;
using System.Collections.Generic;

namespace Devart.Connectivity.Sql.Expressions
{
  /// <summary>
  /// Rebuilds a tree. Each base Visit method returns a new node made from what Visit returns for
  /// the children, so a rewriter that overrides nothing makes a deep copy.
  /// </summary>
  public abstract class SqlRewriter : IDisposable
  {
    public SqlNode Visit(SqlNode node)
    {
      // Null children stay null, so optional parts such as Where, Limit or Else need no checks in
      // the Visit methods.
      return node == null ? null : node.Accept(this);
    }

    public virtual void Dispose()
    {
    }

    private List<SqlNode> VisitList(List<SqlNode> nodes)
    {
      // A null list stays null rather than becoming empty; the copy keeps count and order, and
      // null items stay null.
      if (nodes == null)
        return null;
      var result = new List<SqlNode>(nodes.Count);
      foreach (SqlNode node in nodes)
        result.Add(Visit(node));
      return result;
    }

    public virtual SqlNode VisitSelect(SqlSelect expr)
    {
      // Columns, GroupBy and OrderBy must not be null here, unlike the Has properties, which
      // tolerate null.
      var result = new SqlSelect { IsDistinct = expr.IsDistinct, Scoped = expr.Scoped };
      // Results are cast with as: a VisitColumn override that returns anything other than a
      // SqlColumn puts null into Columns.
      foreach (SqlColumn column in expr.Columns)
        result.AddColumn(Visit(column) as SqlColumn);
      result.From = Visit(expr.From);
      result.Where = Visit(expr.Where);
      foreach (SqlNode node in expr.GroupBy)
        result.AddGroupBy(Visit(node));
      result.Having = Visit(expr.Having);
      foreach (OrderItem item in expr.OrderBy)
        result.AddOrderBy(Visit(item.Argument), item.Ascending);
      // Same cast rule: a result that is not a SqlLimit leaves Limit null.
      result.Limit = Visit(expr.Limit) as SqlLimit;
      return result;
    }

    public virtual SqlNode VisitUnion(SqlUnion expr)
    {
      return new SqlUnion(Visit(expr.Left), Visit(expr.Right), expr.IsAll);
    }

    private void CopyUpdateStatement(SqlUpdateStatementBase expr, SqlUpdateStatementBase result)
    {
      // Table and Returning are cast the same way; Values goes through VisitList, so a null Values
      // list stays null.
      result.Table = Visit(expr.Table) as SqlTable;
      foreach (SqlColumn column in expr.Columns)
        result.AddColumn(Visit(column) as SqlColumn);
      result.Values = VisitList(expr.Values);
      result.Returning = Visit(expr.Returning) as SqlSelect;
    }

    public virtual SqlNode VisitInsert(SqlInsert expr)
    {
      var result = new SqlInsert();
      CopyUpdateStatement(expr, result);
      return result;
    }

    public virtual SqlNode VisitUpdate(SqlUpdate expr)
    {
      var result = new SqlUpdate();
      CopyUpdateStatement(expr, result);
      // Where is copied after the shared part, the same order SqlVisitor walks an update.
      result.Where = Visit(expr.Where);
      return result;
    }

    public virtual SqlNode VisitDelete(SqlDelete expr)
    {
      return new SqlDelete { Table = Visit(expr.Table) as SqlTable, Where = Visit(expr.Where) };
    }

    public virtual SqlNode VisitStoredProcedure(SqlStoredProcedure expr)
    {
      return new SqlStoredProcedure(expr.Name, VisitList(expr.Arguments));
    }

    public virtual SqlNode VisitCustomStatement(SqlCustomStatement expr)
    {
      // Text and Kind are copied as they are; a custom statement has no child nodes to rewrite.
      return new SqlCustomStatement(expr.Text, expr.Kind);
    }

    public virtual SqlNode VisitTable(SqlTable expr)
    {
      return new SqlTable(expr.Name) { Alias = expr.Alias };
    }

    public virtual SqlNode VisitJoin(SqlJoin expr)
    {
      return new SqlJoin(expr.JoinType, Visit(expr.Left), Visit(expr.Right), Visit(expr.Condition));
    }

    public virtual SqlNode VisitColumn(SqlColumn expr)
    {
      // TableName and OwnerAlias are copied as strings, so the column resolution made for the
      // source carries over to the copy.
      return new SqlColumn
      {
        Name = expr.Name,
        Alias = expr.Alias,
        TableName = expr.TableName,
        OwnerAlias = expr.OwnerAlias,
        ColumnType = expr.ColumnType,
        Expression = Visit(expr.Expression)
      };
    }

    public virtual SqlNode VisitBinary(SqlBinary expr)
    {
      return new SqlBinary(expr.Operation, Visit(expr.Left), Visit(expr.Right));
    }

    public virtual SqlNode VisitUnary(SqlUnary expr)
    {
      return new SqlUnary(expr.Operation, Visit(expr.Argument));
    }

    public virtual SqlNode VisitConstant(SqlConstant expr)
    {
      return new SqlConstant(expr.Value, expr.ValueType);
    }

    public virtual SqlNode VisitParameter(SqlParameter expr)
    {
      return new SqlParameter(expr.Name, expr.ValueType);
    }

    public virtual SqlNode VisitNull(SqlNull expr)
    {
      return new SqlNull();
    }

    public virtual SqlNode VisitLike(SqlLike expr)
    {
      return new SqlLike { Argument = Visit(expr.Argument), Pattern = Visit(expr.Pattern), Escape = Visit(expr.Escape) };
    }

    public virtual SqlNode VisitIn(SqlIn expr)
    {
      return new SqlIn(Visit(expr.Argument), VisitList(expr.Expressions), Visit(expr.Subquery));
    }

    public virtual SqlNode VisitBetween(SqlBetween expr)
    {
      return new SqlBetween(Visit(expr.Argument), Visit(expr.Begin), Visit(expr.End));
    }

    public virtual SqlNode VisitCase(SqlCase expr)
    {
      return new SqlCase
      {
        Argument = Visit(expr.Argument),
        Whens = VisitList(expr.Whens),
        Thens = VisitList(expr.Thens),
        Else = Visit(expr.Else)
      };
    }

    public virtual SqlNode VisitExists(SqlExists expr)
    {
      return new SqlExists(Visit(expr.Subquery));
    }

    public virtual SqlNode VisitLimit(SqlLimit expr)
    {
      return new SqlLimit { Count = Visit(expr.Count), Offset = Visit(expr.Offset) };
    }

    public virtual SqlNode VisitAggregateFunction(SqlAggregateFunction expr)
    {
      return new SqlAggregateFunction { AggregationType = expr.AggregationType, Argument = Visit(expr.Argument), IsDistinct = expr.IsDistinct };
    }

    public virtual SqlNode VisitCoreFunction(SqlCoreFunction expr)
    {
      return new SqlCoreFunction(expr.Name, VisitList(expr.Arguments));
    }

    public virtual SqlNode VisitTableDeclaration(SqlTableDeclaration expr)
    {
      var result = new SqlTableDeclaration(expr.Name);
      foreach (SqlColumnDeclaration column in expr.ColumnDeclarations)
        result.ColumnDeclarations.Add(Visit(column) as SqlColumnDeclaration);
      return result;
    }

    public virtual SqlNode VisitColumnDeclaration(SqlColumnDeclaration expr)
    {
      // Unique and the size fields are set after construction because the constructor does not
      // take them.
      return new SqlColumnDeclaration(expr.Name, expr.DataType, expr.NotNull, expr.PrimaryKey)
      {
        Unique = expr.Unique,
        Length = expr.Length,
        Precision = expr.Precision,
        Scale = expr.Scale
      };
    }

    public virtual SqlNode VisitDropTable(SqlDropTable expr)
    {
      return new SqlDropTable(expr.Name);
    }
  }

  /// <summary>
  /// The rewriter that overrides nothing: SqlNode.Clone uses it for a deep copy.
  /// </summary>
  internal sealed class SqlCopier : SqlRewriter
  {
  }
}
