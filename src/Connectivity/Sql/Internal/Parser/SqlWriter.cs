using System;
using System.Globalization;
using System.Text;
using Devart.Connectivity.Sql.Expressions;

namespace Devart.Connectivity.Sql.Internal.Parser
{
  /// <summary>
  /// Writes a tree as SQL text for the local SQLite engine: names double-quoted, parameters as
  /// @name, parentheses where precedence needs them.
  /// </summary>
  internal sealed class SqlWriter : SqlVisitor
  {
    private readonly StringBuilder sb = new StringBuilder();

    public static string Write(SqlNode node)
    {
      using (var writer = new SqlWriter())
      {
        writer.Visit(node);
        return writer.sb.ToString();
      }
    }

    private void Name(string name)
    {
      // Embedded quotes are doubled: a"b is written as "a""b".
      sb.Append('"').Append(name.Replace("\"", "\"\"")).Append('"');
    }

    private void List<T>(System.Collections.Generic.IList<T> nodes) where T : SqlNode
    {
      for (int i = 0; i < nodes.Count; i++)
      {
        if (i > 0)
          sb.Append(", ");
        Visit(nodes[i]);
      }
    }

    // Binding strength of an expression node; a child that binds more loosely than its parent
    // is put in parentheses.
    private static int Precedence(SqlNode node)
    {
      // These levels mirror the parser: OR 1, AND 2, NOT 3, predicates 4, + - 5, * / % 6, negation
      // 7, anything else 8.
      switch (node.Type)
      {
        case SqlNodeType.Binary:
          switch (((SqlBinary)node).Operation)
          {
            case BinaryOperation.Or: return 1;
            case BinaryOperation.And: return 2;
            case BinaryOperation.Add:
            case BinaryOperation.Subtract: return 5;
            case BinaryOperation.Multiply:
            case BinaryOperation.Divide:
            case BinaryOperation.Modulo: return 6;
            default: return 4;
          }
        case SqlNodeType.Unary:
          switch (((SqlUnary)node).Operation)
          {
            case UnaryOperation.Not: return 3;
            case UnaryOperation.Negate: return 7;
            default: return 4;
          }
        case SqlNodeType.Like:
        case SqlNodeType.In:
        case SqlNodeType.Between:
          return 4;
        default:
          return 8;
      }
    }

    private void Operand(SqlNode node, int parentPrecedence, bool strict = false)
    {
      int p = Precedence(node);
      // strict also adds parentheses when the child has the same precedence as the parent.
      bool parens = p < parentPrecedence || strict && p == parentPrecedence;
      if (parens)
        sb.Append('(');
      Visit(node);
      if (parens)
        sb.Append(')');
    }

    public override void VisitSelect(SqlSelect expr)
    {
      if (expr.Scoped)
        sb.Append('(');
      sb.Append("SELECT ");
      if (expr.IsDistinct)
        sb.Append("DISTINCT ");
      for (int i = 0; i < expr.Columns.Count; i++)
      {
        if (i > 0)
          sb.Append(", ");
        SqlColumn column = expr.Columns[i];
        Visit(column);
        // Star columns never get an alias.
        if (!string.IsNullOrEmpty(column.Alias) && !column.IsStar)
        {
          sb.Append(" AS ");
          Name(column.Alias);
        }
      }
      if (expr.From != null)
      {
        sb.Append(" FROM ");
        Visit(expr.From);
      }
      if (expr.Where != null)
      {
        sb.Append(" WHERE ");
        Visit(expr.Where);
      }
      if (expr.HasGroupBy)
      {
        sb.Append(" GROUP BY ");
        List(expr.GroupBy);
      }
      if (expr.Having != null)
      {
        sb.Append(" HAVING ");
        Visit(expr.Having);
      }
      if (expr.HasOrderBy)
      {
        sb.Append(" ORDER BY ");
        for (int i = 0; i < expr.OrderBy.Count; i++)
        {
          if (i > 0)
            sb.Append(", ");
          Visit(expr.OrderBy[i].Argument);
          // The direction is always written, ASC included.
          sb.Append(expr.OrderBy[i].Ascending ? " ASC" : " DESC");
        }
      }
      if (expr.Limit != null)
      {
        sb.Append(' ');
        Visit(expr.Limit);
      }
      if (expr.Scoped)
        sb.Append(')');
    }

    public override void VisitUnion(SqlUnion expr)
    {
      Visit(expr.Left);
      sb.Append(expr.IsAll ? " UNION ALL " : " UNION ");
      Visit(expr.Right);
    }

    private void Returning(SqlSelect returning)
    {
      if (returning == null)
        return;
      sb.Append(" RETURNING ");
      List(returning.Columns);
    }

    public override void VisitInsert(SqlInsert expr)
    {
      sb.Append("INSERT INTO ");
      Visit(expr.Table);
      if (expr.Columns.Count > 0)
      {
        sb.Append(" (");
        List(expr.Columns);
        sb.Append(')');
      }
      sb.Append(" VALUES (");
      List(expr.Values);
      sb.Append(')');
      Returning(expr.Returning);
    }

    public override void VisitUpdate(SqlUpdate expr)
    {
      sb.Append("UPDATE ");
      Visit(expr.Table);
      sb.Append(" SET ");
      for (int i = 0; i < expr.Columns.Count; i++)
      {
        if (i > 0)
          sb.Append(", ");
        // SET targets are written as bare quoted names; OwnerAlias is not written.
        Name(expr.Columns[i].Name);
        sb.Append(" = ");
        Visit(expr.Values[i]);
      }
      if (expr.Where != null)
      {
        sb.Append(" WHERE ");
        Visit(expr.Where);
      }
      Returning(expr.Returning);
    }

    public override void VisitDelete(SqlDelete expr)
    {
      sb.Append("DELETE FROM ");
      Visit(expr.Table);
      if (expr.Where != null)
      {
        sb.Append(" WHERE ");
        Visit(expr.Where);
      }
    }

    public override void VisitStoredProcedure(SqlStoredProcedure expr)
    {
      // The procedure name is written unquoted, and the parentheses are written even with no
      // arguments.
      sb.Append("CALL ").Append(expr.Name).Append('(');
      List(expr.Arguments);
      sb.Append(')');
    }

    public override void VisitCustomStatement(SqlCustomStatement expr)
    {
      sb.Append(expr.Text);
    }

    public override void VisitTable(SqlTable expr)
    {
      Name(expr.Name);
      if (!string.IsNullOrEmpty(expr.Alias))
      {
        sb.Append(" AS ");
        Name(expr.Alias);
      }
    }

    public override void VisitJoin(SqlJoin expr)
    {
      Visit(expr.Left);
      switch (expr.JoinType)
      {
        case SqlJoinType.Inner: sb.Append(" INNER JOIN "); break;
        case SqlJoinType.Left: sb.Append(" LEFT JOIN "); break;
        case SqlJoinType.Right: sb.Append(" RIGHT JOIN "); break;
        case SqlJoinType.Full: sb.Append(" FULL JOIN "); break;
        case SqlJoinType.Cross: sb.Append(" CROSS JOIN "); break;
        default: sb.Append(" JOIN "); break;
      }
      Visit(expr.Right);
      if (expr.Condition != null)
      {
        sb.Append(" ON ");
        Visit(expr.Condition);
      }
    }

    public override void VisitColumn(SqlColumn expr)
    {
      if (expr.IsExpression)
      {
        Visit(expr.Expression);
        return;
      }
      if (!string.IsNullOrEmpty(expr.OwnerAlias))
      {
        Name(expr.OwnerAlias);
        sb.Append('.');
      }
      if (expr.IsStar)
        sb.Append('*');
      else
        Name(expr.Name);
    }

    public override void VisitBinary(SqlBinary expr)
    {
      int p = Precedence(expr);
      Operand(expr.Left, p);
      switch (expr.Operation)
      {
        case BinaryOperation.And: sb.Append(" AND "); break;
        case BinaryOperation.Or: sb.Append(" OR "); break;
        case BinaryOperation.Equals: sb.Append(" = "); break;
        case BinaryOperation.NotEquals: sb.Append(" <> "); break;
        case BinaryOperation.GreaterThan: sb.Append(" > "); break;
        case BinaryOperation.GreaterThanOrEquals: sb.Append(" >= "); break;
        case BinaryOperation.LessThan: sb.Append(" < "); break;
        case BinaryOperation.LessThanOrEquals: sb.Append(" <= "); break;
        case BinaryOperation.Add: sb.Append(" + "); break;
        case BinaryOperation.Subtract: sb.Append(" - "); break;
        case BinaryOperation.Multiply: sb.Append(" * "); break;
        case BinaryOperation.Divide: sb.Append(" / "); break;
        case BinaryOperation.Modulo: sb.Append(" % "); break;
      }
      // AND and OR are associative; for the others a right operand of the same strength keeps
      // its parentheses (a - (b - c)).
      Operand(expr.Right, p, expr.Operation != BinaryOperation.And && expr.Operation != BinaryOperation.Or);
    }

    public override void VisitUnary(SqlUnary expr)
    {
      int p = Precedence(expr);
      switch (expr.Operation)
      {
        case UnaryOperation.Not:
          sb.Append("NOT ");
          // NOT is level 3, so a predicate argument needs no parentheses, an AND or OR argument
          // gets them, and NOT NOT a stays flat.
          Operand(expr.Argument, p);
          break;
        case UnaryOperation.Negate:
          sb.Append('-');
          // Negation is level 7, so -(a + b) keeps its parentheses.
          Operand(expr.Argument, p);
          break;
        case UnaryOperation.IsNull:
          // strict puts a predicate argument in parentheses: (a = b) IS NULL.
          Operand(expr.Argument, p, true);
          sb.Append(" IS NULL");
          break;
        case UnaryOperation.IsNotNull:
          Operand(expr.Argument, p, true);
          sb.Append(" IS NOT NULL");
          break;
      }
    }

    public override void VisitConstant(SqlConstant expr)
    {
      object value = expr.Value;
      if (value == null)
        sb.Append("NULL");
      else if (value is string)
        sb.Append('\'').Append(((string)value).Replace("'", "''")).Append('\'');
      else if (value is bool)
        sb.Append((bool)value ? "TRUE" : "FALSE");
      else if (value is DateTime)
      {
        // The text form that Microsoft.Data.Sqlite stores for dates and times.
        var date = (DateTime)value;
        // The F specifiers drop trailing zeros: 12:30:00 is written as "12:30:00", and half a
        // second later as "12:30:00.5".
        string format = expr.ValueType == SqlDataType.Date ? "yyyy-MM-dd" : expr.ValueType == SqlDataType.Time ? "HH:mm:ss.FFFFFFF" : "yyyy-MM-dd HH:mm:ss.FFFFFFF";
        sb.Append('\'').Append(date.ToString(format, CultureInfo.InvariantCulture)).Append('\'');
      }
      else if (value is double)
        sb.Append(((double)value).ToString("R", CultureInfo.InvariantCulture));
      else if (value is IFormattable)
        sb.Append(((IFormattable)value).ToString(null, CultureInfo.InvariantCulture));
      else
        sb.Append('\'').Append(value.ToString().Replace("'", "''")).Append('\'');
    }

    public override void VisitParameter(SqlParameter expr)
    {
      sb.Append('@').Append(expr.Name);
    }

    public override void VisitNull(SqlNull expr)
    {
      sb.Append("NULL");
    }

    public override void VisitLike(SqlLike expr)
    {
      // LIKE, IN and BETWEEN operands were parsed as additive, so anything that binds more loosely
      // than + is put in parentheses.
      Operand(expr.Argument, 5);
      sb.Append(" LIKE ");
      Operand(expr.Pattern, 5);
      if (expr.Escape != null)
      {
        sb.Append(" ESCAPE ");
        Operand(expr.Escape, 5);
      }
    }

    public override void VisitIn(SqlIn expr)
    {
      Operand(expr.Argument, 5);
      sb.Append(" IN (");
      if (expr.IsSubquery)
        Visit(expr.Subquery);
      else
        List(expr.Expressions);
      sb.Append(')');
    }

    public override void VisitBetween(SqlBetween expr)
    {
      Operand(expr.Argument, 5);
      sb.Append(" BETWEEN ");
      Operand(expr.Begin, 5);
      sb.Append(" AND ");
      Operand(expr.End, 5);
    }

    public override void VisitCase(SqlCase expr)
    {
      sb.Append("CASE");
      if (expr.Argument != null)
      {
        sb.Append(' ');
        Visit(expr.Argument);
      }
      for (int i = 0; i < expr.Whens.Count; i++)
      {
        sb.Append(" WHEN ");
        Visit(expr.Whens[i]);
        sb.Append(" THEN ");
        Visit(expr.Thens[i]);
      }
      if (expr.Else != null)
      {
        sb.Append(" ELSE ");
        Visit(expr.Else);
      }
      sb.Append(" END");
    }

    public override void VisitExists(SqlExists expr)
    {
      sb.Append("EXISTS (");
      Visit(expr.Subquery);
      sb.Append(')');
    }

    public override void VisitLimit(SqlLimit expr)
    {
      sb.Append("LIMIT ");
      Visit(expr.Count);
      if (expr.Offset != null)
      {
        sb.Append(" OFFSET ");
        Visit(expr.Offset);
      }
    }

    public override void VisitAggregateFunction(SqlAggregateFunction expr)
    {
      // The keyword is the enum member name in upper case.
      sb.Append(expr.AggregationType.ToString().ToUpperInvariant()).Append('(');
      if (expr.IsDistinct)
        sb.Append("DISTINCT ");
      Visit(expr.Argument);
      sb.Append(')');
    }

    public override void VisitCoreFunction(SqlCoreFunction expr)
    {
      sb.Append(expr.Name).Append('(');
      List(expr.Arguments);
      sb.Append(')');
    }

    public override void VisitTableDeclaration(SqlTableDeclaration expr)
    {
      sb.Append("CREATE TABLE ");
      Name(expr.Name);
      sb.Append(" (");
      List(expr.ColumnDeclarations);
      sb.Append(')');
    }

    public override void VisitColumnDeclaration(SqlColumnDeclaration expr)
    {
      Name(expr.Name);
      // SQLite column types: Boolean is stored as INTEGER, and dates, times and any unlisted type
      // fall to TEXT.
      sb.Append(' ').Append(SqliteType(expr.DataType));
      if (expr.NotNull)
        sb.Append(" NOT NULL");
      if (expr.PrimaryKey)
        sb.Append(" PRIMARY KEY");
      if (expr.Unique)
        sb.Append(" UNIQUE");
    }

    public override void VisitDropTable(SqlDropTable expr)
    {
      // IF EXISTS keeps dropping a missing table from being an error.
      sb.Append("DROP TABLE IF EXISTS ");
      Name(expr.Name);
    }

    private static string SqliteType(SqlDataType type)
    {
      switch (type)
      {
        case SqlDataType.Boolean:
        case SqlDataType.Byte:
        case SqlDataType.Int16:
        case SqlDataType.Int32:
        case SqlDataType.Int64:
          return "INTEGER";
        case SqlDataType.Single:
        case SqlDataType.Double:
          return "REAL";
        case SqlDataType.Decimal:
          return "NUMERIC";
        case SqlDataType.Binary:
          return "BLOB";
        default:
          return "TEXT";
      }
    }
  }
}
