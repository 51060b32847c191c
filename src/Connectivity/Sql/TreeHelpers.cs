using System;
using System.Collections.Generic;
using System.Linq;
using Devart.Connectivity.Sql.Expressions;

namespace Devart.Connectivity.Sql
{
  /// <summary>
  /// The service objects that a statement names, each once, in the order they first appear.
  /// </summary>
  internal static class ObjectCollector
  {
    public static IMetadataObject[] Perform(IServiceMetadata metadata, SqlNode statement)
    {
      using (var visitor = new Visitor(metadata))
      {
        visitor.Visit(statement);
        return visitor.Objects.ToArray();
      }
    }

    private sealed class Visitor : SqlVisitor
    {
      private readonly IServiceMetadata metadata;
      internal readonly List<IMetadataObject> Objects = new List<IMetadataObject>();

      internal Visitor(IServiceMetadata metadata)
      {
        this.metadata = metadata;
      }

      public override void VisitTable(SqlTable expr)
      {
        var mdObject = metadata.GetObject(expr.Name);
        if (!Objects.Contains(mdObject))
          Objects.Add(mdObject);
      }
    }
  }

  /// <summary>
  /// Resolves the names of a statement against the metadata: tables get the object's name;
  /// columns get the field's name, the object (TableName) and the table's alias, or the object
  /// name where the table has none (OwnerAlias); * and t.* in a select list become the fields of
  /// those tables. A name that matches no field of the tables in scope (the select's own, then
  /// the enclosing selects') and is no alias of the select list is an error.
  /// </summary>
  internal static class AliasResolver
  {
    public static SqlNode Perform(IServiceMetadata metadata, SqlNode statement)
    {
      using (var rewriter = new Rewriter(metadata))
        return rewriter.Visit(statement);
    }

    private sealed class Scope
    {
      // Keys: the alias or name that columns use; in FROM order.
      internal readonly List<KeyValuePair<string, IMetadataObject>> Tables = new List<KeyValuePair<string, IMetadataObject>>();
      internal readonly HashSet<string> ColumnAliases = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
    }

    private sealed class Rewriter : SqlRewriter
    {
      private readonly IServiceMetadata metadata;
      private readonly List<Scope> scopes = new List<Scope>();

      internal Rewriter(IServiceMetadata metadata)
      {
        this.metadata = metadata;
      }

      private Scope Current
      {
        get { return scopes.Count > 0 ? scopes[scopes.Count - 1] : null; }
      }

      public override SqlNode VisitSelect(SqlSelect expr)
      {
        var scope = new Scope();
        scopes.Add(scope);
        try
        {
          var result = new SqlSelect { IsDistinct = expr.IsDistinct, Scoped = expr.Scoped };
          result.From = Visit(expr.From);
          foreach (SqlColumn column in expr.Columns)
            if (!string.IsNullOrEmpty(column.Alias))
              scope.ColumnAliases.Add(column.Alias);
          foreach (SqlColumn column in expr.Columns)
          {
            if (column.IsStar)
              foreach (var star in ExpandStar(column))
                result.AddColumn(star);
            else
              result.AddColumn((SqlColumn)Visit(column));
          }
          result.Where = Visit(expr.Where);
          foreach (SqlNode node in expr.GroupBy)
            result.AddGroupBy(Visit(node));
          result.Having = Visit(expr.Having);
          foreach (OrderItem item in expr.OrderBy)
            result.AddOrderBy(Visit(item.Argument), item.Ascending);
          result.Limit = Visit(expr.Limit) as SqlLimit;
          return result;
        }
        finally
        {
          scopes.RemoveAt(scopes.Count - 1);
        }
      }

      public override SqlNode VisitTable(SqlTable expr)
      {
        var mdObject = metadata.GetObject(expr.Name);
        var result = new SqlTable(mdObject.Name) { Alias = expr.Alias };
        if (Current != null)
          Current.Tables.Add(new KeyValuePair<string, IMetadataObject>(string.IsNullOrEmpty(expr.Alias) ? mdObject.Name : expr.Alias, mdObject));
        return result;
      }

      private IEnumerable<SqlColumn> ExpandStar(SqlColumn star)
      {
        var tables = Current.Tables.AsEnumerable();
        if (!string.IsNullOrEmpty(star.OwnerAlias))
        {
          tables = tables.Where(t => string.Equals(t.Key, star.OwnerAlias, StringComparison.OrdinalIgnoreCase)).ToList();
          if (!tables.Any())
            throw new InvalidOperationException(string.Format("Table '{0}' is not found.", star.OwnerAlias));
        }
        foreach (var table in tables)
          foreach (var field in table.Value.Fields.Where(f => !f.Hidden))
            yield return new SqlColumn
            {
              Name = field.Name,
              TableName = table.Value.Name,
              OwnerAlias = table.Key,
              ColumnType = OperationUtilities.DbTypeToSqlType(field.DbType)
            };
      }

      public override SqlNode VisitAggregateFunction(SqlAggregateFunction expr)
      {
        var star = expr.Argument as SqlColumn;
        if (star != null && star.IsStar)
        {
          // COUNT(*) counts the rows of the first table.
          var first = Current != null && Current.Tables.Count > 0 ? Current.Tables[0] : default(KeyValuePair<string, IMetadataObject>);
          var argument = new SqlColumn { Name = "*", TableName = first.Value != null ? first.Value.Name : null, OwnerAlias = star.OwnerAlias };
          return new SqlAggregateFunction { AggregationType = expr.AggregationType, IsDistinct = expr.IsDistinct, Argument = argument };
        }
        return base.VisitAggregateFunction(expr);
      }

      public override SqlNode VisitColumn(SqlColumn expr)
      {
        if (expr.IsExpression)
          return base.VisitColumn(expr);
        if (expr.IsStar)
          return base.VisitColumn(expr);

        for (int i = scopes.Count - 1; i >= 0; i--)
        {
          foreach (var table in scopes[i].Tables)
          {
            if (!string.IsNullOrEmpty(expr.OwnerAlias) && !string.Equals(table.Key, expr.OwnerAlias, StringComparison.OrdinalIgnoreCase))
              continue;
            if (!table.Value.FieldExists(expr.Name))
              continue;
            var field = table.Value.GetField(expr.Name);
            return new SqlColumn
            {
              Name = field.Name,
              Alias = expr.Alias,
              TableName = table.Value.Name,
              OwnerAlias = table.Key,
              ColumnType = OperationUtilities.DbTypeToSqlType(field.DbType)
            };
          }
        }
        // A select-list alias used in GROUP BY, HAVING or ORDER BY stays as it is.
        if (string.IsNullOrEmpty(expr.OwnerAlias) && scopes.Any(s => s.ColumnAliases.Contains(expr.Name)))
          return base.VisitColumn(expr);
        if (scopes.Count == 0)
          return base.VisitColumn(expr);
        throw new InvalidOperationException(string.IsNullOrEmpty(expr.OwnerAlias)
          ? string.Format("Column '{0}' is not found.", expr.Name)
          : string.Format("Column '{0}.{1}' is not found.", expr.OwnerAlias, expr.Name));
      }
    }
  }

  /// <summary>
  /// Puts comparisons in the form that the service takes: a value, parameter or NULL on the left
  /// of a column or function moves to the right, and the operator is mirrored (5 &lt; Amount
  /// becomes Amount &gt; 5); a string compared with a date, number or boolean column becomes a
  /// value of that type when it reads as one ('2024-01-31' for a date column is that date).
  /// </summary>
  internal static class SelectNormalizer
  {
    public static SqlNode Normalize(SqlNode statement)
    {
      using (var rewriter = new Rewriter())
        return rewriter.Visit(statement);
    }

    private sealed class Rewriter : SqlRewriter
    {
      public override SqlNode VisitBinary(SqlBinary expr)
      {
        var result = (SqlBinary)base.VisitBinary(expr);
        bool valueLeft = result.Left is SqlConstant || result.Left is SqlParameter || result.Left is SqlNull;
        bool columnRight = result.Right is SqlColumn || result.Right is SqlCoreFunction;
        if (valueLeft && columnRight)
        {
          switch (result.Operation)
          {
            case BinaryOperation.Equals:
            case BinaryOperation.NotEquals:
              result = new SqlBinary(result.Operation, result.Right, result.Left);
              break;
            case BinaryOperation.LessThan:
              result = new SqlBinary(BinaryOperation.GreaterThan, result.Right, result.Left);
              break;
            case BinaryOperation.LessThanOrEquals:
              result = new SqlBinary(BinaryOperation.GreaterThanOrEquals, result.Right, result.Left);
              break;
            case BinaryOperation.GreaterThan:
              result = new SqlBinary(BinaryOperation.LessThan, result.Right, result.Left);
              break;
            case BinaryOperation.GreaterThanOrEquals:
              result = new SqlBinary(BinaryOperation.LessThanOrEquals, result.Right, result.Left);
              break;
          }
        }
        var column = result.Left as SqlColumn;
        if (column != null && result.Operation >= BinaryOperation.Equals && result.Operation <= BinaryOperation.LessThanOrEquals)
          result.Right = Coerce(column, result.Right);
        return result;
      }

      public override SqlNode VisitIn(SqlIn expr)
      {
        var result = (SqlIn)base.VisitIn(expr);
        var column = result.Argument as SqlColumn;
        if (column != null && result.Expressions != null)
          for (int i = 0; i < result.Expressions.Count; i++)
            result.Expressions[i] = Coerce(column, result.Expressions[i]);
        return result;
      }

      public override SqlNode VisitBetween(SqlBetween expr)
      {
        var result = (SqlBetween)base.VisitBetween(expr);
        var column = result.Argument as SqlColumn;
        if (column != null)
        {
          result.Begin = Coerce(column, result.Begin);
          result.End = Coerce(column, result.End);
        }
        return result;
      }

      private static SqlNode Coerce(SqlColumn column, SqlNode value)
      {
        var constant = value as SqlConstant;
        if (column.IsExpression || constant == null || constant.ValueType != SqlDataType.String || !(constant.Value is string))
          return value;
        string text = ((string)constant.Value).Trim();
        var invariant = System.Globalization.CultureInfo.InvariantCulture;
        DateTime date;
        double number;
        bool boolean;
        switch (column.ColumnType)
        {
          case SqlDataType.Date:
            if (DateTime.TryParse(text, invariant, System.Globalization.DateTimeStyles.None, out date))
              return new SqlConstant(date.Date, SqlDataType.Date);
            break;
          case SqlDataType.DateTime:
            if (DateTime.TryParse(text, invariant, System.Globalization.DateTimeStyles.AdjustToUniversal | System.Globalization.DateTimeStyles.AssumeUniversal, out date))
              return new SqlConstant(date, SqlDataType.DateTime);
            break;
          case SqlDataType.Byte:
          case SqlDataType.Int16:
          case SqlDataType.Int32:
          case SqlDataType.Int64:
          case SqlDataType.Single:
          case SqlDataType.Double:
          case SqlDataType.Decimal:
            if (double.TryParse(text, System.Globalization.NumberStyles.Float, invariant, out number))
              return new SqlConstant(number, SqlDataType.Double);
            break;
          case SqlDataType.Boolean:
            if (bool.TryParse(text, out boolean))
              return new SqlConstant(boolean, SqlDataType.Boolean);
            break;
        }
        return value;
      }
    }
  }

  /// <summary>
  /// Points the tables of a statement at their temp tables. The dictionary is keyed by object
  /// name (upper-cased unless names are case-sensitive). A table that had no alias keeps its old
  /// name as one, so the columns that name it still match. When the cache keeps local time, UTC
  /// DateTime constants become local time.
  /// </summary>
  internal static class TableNameReplacer
  {
    public static SqlNode Perform(SqlNode statement, Dictionary<string, string> names, bool utcDates, bool caseSensitive)
    {
      using (var rewriter = new Rewriter(names, utcDates, caseSensitive))
        return rewriter.Visit(statement);
    }

    private sealed class Rewriter : SqlRewriter
    {
      private readonly Dictionary<string, string> names;
      private readonly bool utcDates;
      private readonly bool caseSensitive;
      private int replaced;

      internal Rewriter(Dictionary<string, string> names, bool utcDates, bool caseSensitive)
      {
        this.names = names;
        this.utcDates = utcDates;
        this.caseSensitive = caseSensitive;
      }

      private string Replace(string name)
      {
        string result;
        if (name != null && names.TryGetValue(caseSensitive ? name : name.ToUpper(), out result))
          return result;
        return null;
      }

      public override SqlNode VisitTable(SqlTable expr)
      {
        string temp = Replace(expr.Name);
        if (temp == null)
          return base.VisitTable(expr);
        replaced++;
        return new SqlTable(temp) { Alias = string.IsNullOrEmpty(expr.Alias) ? expr.Name : expr.Alias };
      }

      public override SqlNode VisitColumn(SqlColumn expr)
      {
        int tables = replaced;
        var result = (SqlColumn)base.VisitColumn(expr);
        // An expression over a temp table (a subquery) keeps its own text as its caption.
        if (replaced > tables && string.IsNullOrEmpty(result.Alias))
          result.Alias = SqlUtils.ToSql(expr.Expression);
        string temp = Replace(result.TableName);
        if (temp != null)
        {
          // A star stays unqualified: COUNT(t.*) is no SQL.
          if (string.IsNullOrEmpty(result.OwnerAlias) && !result.IsExpression && !result.IsStar)
            result.OwnerAlias = result.TableName;
          result.TableName = temp;
        }
        return result;
      }

      public override SqlNode VisitConstant(SqlConstant expr)
      {
        var result = (SqlConstant)base.VisitConstant(expr);
        if (!utcDates && result.Value is DateTime && ((DateTime)result.Value).Kind == DateTimeKind.Utc)
          result.Value = ((DateTime)result.Value).ToLocalTime();
        return result;
      }
    }
  }

  /// <summary>
  /// Makes the single-table selects that fill the temp tables of a statement run locally.
  /// </summary>
  internal interface ISelectExtractor
  {
    /// <summary>
    /// One select per object: the fields of it that the statement uses, with the conditions of
    /// the WHERE clause that bear on that object alone.
    /// </summary>
    List<SqlSelect> Extract(IServiceMetadata metadata, SqlNode statement, List<IMetadataObject> objects);

    /// <summary>
    /// The select narrowed to the conditions on the primary key (= or IN), or null when it has
    /// none.
    /// </summary>
    SqlSelect ExtractByPrimaryKey(SqlSelect select, IMetadataObject mdObject);

    /// <summary>
    /// The fields of the object that a single-table select uses, with its whole WHERE clause
    /// where the object appears once, so that the filter binds every use of it.
    /// </summary>
    SqlSelect CollectColumns(IServiceMetadata metadata, SqlSelect select, IMetadataObject mdObject);
  }

  internal class SelectExtractor : ISelectExtractor
  {
    public List<SqlSelect> Extract(IServiceMetadata metadata, SqlNode statement, List<IMetadataObject> objects)
    {
      var result = new List<SqlSelect>();
      var select = statement as SqlSelect;
      var occurrences = CountTables(statement);
      foreach (var mdObject in objects)
      {
        var extracted = new SqlSelect { From = new SqlTable(mdObject.Name) };
        foreach (var column in CollectFields(statement, mdObject))
          extracted.AddColumn(column);
        AddKeyIfEmpty(extracted, mdObject);
        // Conditions go with the select only where the object appears once, in the inner-joined
        // FROM of a plain select, so that they can only remove rows the statement drops too.
        int count;
        if (select != null && occurrences.TryGetValue(mdObject.Name, out count) && count == 1 && IsInnerSide(select.From, mdObject.Name))
        {
          SqlNode where = null;
          foreach (var condition in Conjuncts(select.Where))
            if (BearsOnlyOn(condition, mdObject.Name))
              where = where == null ? (SqlNode)condition.Clone() : new SqlBinary(BinaryOperation.And, where, (SqlNode)condition.Clone());
          extracted.Where = where;
        }
        result.Add(extracted);
      }
      return result;
    }

    public SqlSelect ExtractByPrimaryKey(SqlSelect select, IMetadataObject mdObject)
    {
      SqlNode where = null;
      foreach (var condition in Conjuncts(select.Where))
      {
        SqlColumn column = null;
        var binary = condition as SqlBinary;
        var @in = condition as SqlIn;
        if (binary != null && binary.Operation == BinaryOperation.Equals && (binary.Right is SqlConstant || binary.Right is SqlParameter))
          column = binary.Left as SqlColumn;
        else if (@in != null && !@in.IsSubquery && @in.Expressions.All(e => e is SqlConstant || e is SqlParameter))
          column = @in.Argument as SqlColumn;
        if (column == null || column.IsExpression)
          continue;
        if (!mdObject.FieldExists(column.Name) || !mdObject.GetField(column.Name).Primary)
          continue;
        where = where == null ? (SqlNode)condition.Clone() : new SqlBinary(BinaryOperation.And, where, (SqlNode)condition.Clone());
      }
      if (where == null)
        return null;
      var result = new SqlSelect { From = new SqlTable(mdObject.Name), Where = where };
      foreach (var column in select.Columns)
        result.AddColumn((SqlColumn)column.Clone());
      return result;
    }

    public SqlSelect CollectColumns(IServiceMetadata metadata, SqlSelect select, IMetadataObject mdObject)
    {
      var result = new SqlSelect { From = new SqlTable(mdObject.Name) };
      foreach (var column in CollectFields(select, mdObject))
        result.AddColumn(column);
      if (select.Where != null && !HasSubquery(select.Where) && CountTables(select)[mdObject.Name] == 1)
        result.Where = (SqlNode)select.Where.Clone();
      return result;
    }

    private static void AddKeyIfEmpty(SqlSelect select, IMetadataObject mdObject)
    {
      if (select.HasColumns)
        return;
      var keys = mdObject.Fields.Where(f => f.Primary).ToList();
      if (keys.Count == 0)
        keys.Add(mdObject.Fields.First());
      foreach (var key in keys)
        select.AddColumn(new SqlColumn { Name = key.Name, TableName = mdObject.Name, ColumnType = OperationUtilities.DbTypeToSqlType(key.DbType) });
    }

    /// <summary>
    /// The fields of the object that the statement's columns name, each once.
    /// </summary>
    private static List<SqlColumn> CollectFields(SqlNode statement, IMetadataObject mdObject)
    {
      var result = new List<SqlColumn>();
      var seen = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
      using (var visitor = new ColumnVisitor())
      {
        visitor.Visit(statement);
        foreach (var column in visitor.Columns)
        {
          if (column.IsStar || !string.Equals(column.TableName, mdObject.Name, StringComparison.OrdinalIgnoreCase))
            continue;
          if (!mdObject.FieldExists(column.Name))
            continue;
          var field = mdObject.GetField(column.Name);
          if (!seen.Add(field.Name))
            continue;
          result.Add(new SqlColumn { Name = field.Name, TableName = mdObject.Name, ColumnType = OperationUtilities.DbTypeToSqlType(field.DbType) });
        }
      }
      return result;
    }

    private static IEnumerable<SqlNode> Conjuncts(SqlNode node)
    {
      if (node == null)
        yield break;
      var binary = node as SqlBinary;
      if (binary != null && binary.Operation == BinaryOperation.And)
      {
        foreach (var left in Conjuncts(binary.Left))
          yield return left;
        foreach (var right in Conjuncts(binary.Right))
          yield return right;
      }
      else
        yield return node;
    }

    private static bool BearsOnlyOn(SqlNode condition, string tableName)
    {
      if (HasSubquery(condition))
        return false;
      using (var visitor = new ColumnVisitor())
      {
        visitor.Visit(condition);
        return visitor.Columns.Count > 0 && visitor.Columns.All(c => string.Equals(c.TableName, tableName, StringComparison.OrdinalIgnoreCase));
      }
    }

    private static bool HasSubquery(SqlNode node)
    {
      using (var visitor = new ColumnVisitor())
      {
        visitor.Visit(node);
        return visitor.HasExists || visitor.Selects > (node is SqlSelect ? 1 : 0);
      }
    }

    private static Dictionary<string, int> CountTables(SqlNode statement)
    {
      using (var visitor = new ColumnVisitor())
      {
        visitor.Visit(statement);
        return visitor.Tables;
      }
    }

    /// <summary>
    /// False where the table is on the side of an outer join that may come out NULL.
    /// </summary>
    private static bool IsInnerSide(SqlNode from, string tableName)
    {
      var table = from as SqlTable;
      if (table != null)
        return string.Equals(table.Name, tableName, StringComparison.OrdinalIgnoreCase);
      var join = from as SqlJoin;
      if (join == null)
        return false;
      bool leftOk = join.JoinType != SqlJoinType.Right && join.JoinType != SqlJoinType.Full;
      bool rightOk = join.JoinType != SqlJoinType.Left && join.JoinType != SqlJoinType.Full;
      return (leftOk && IsInnerSide(join.Left, tableName)) || (rightOk && IsInnerSide(join.Right, tableName));
    }

    private sealed class ColumnVisitor : SqlVisitor
    {
      internal readonly List<SqlColumn> Columns = new List<SqlColumn>();
      internal readonly Dictionary<string, int> Tables = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
      internal bool HasExists;
      internal int Selects;

      public override void VisitColumn(SqlColumn expr)
      {
        if (!expr.IsExpression)
          Columns.Add(expr);
        base.VisitColumn(expr);
      }

      public override void VisitTable(SqlTable expr)
      {
        int count;
        Tables.TryGetValue(expr.Name, out count);
        Tables[expr.Name] = count + 1;
        base.VisitTable(expr);
      }

      public override void VisitSelect(SqlSelect expr)
      {
        Selects++;
        base.VisitSelect(expr);
      }

      public override void VisitExists(SqlExists expr)
      {
        HasExists = true;
        base.VisitExists(expr);
      }
    }
  }
}
