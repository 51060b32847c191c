using System;
using System.Linq;
using Devart.Connectivity.Sql;
using Devart.Connectivity.Sql.Expressions;
using Devart.Connectivity.Sql.Internal.Parser;
using Xunit;

namespace SalesforceEngine.Tests
{
  public class SqlParserTests
  {
    // Prefix form of an expression tree: Op(args), columns by name, constants by value.
    static string Shape(SqlNode n)
    {
      switch (n)
      {
        case SqlBinary b: return b.Operation + "(" + Shape(b.Left) + "," + Shape(b.Right) + ")";
        case SqlUnary u: return u.Operation + "(" + Shape(u.Argument) + ")";
        case SqlColumn c: return (c.OwnerAlias != null ? c.OwnerAlias + "." : "") + c.Name;
        case SqlConstant k: return k.Value is string ? "'" + k.Value + "'" : Convert.ToString(k.Value, System.Globalization.CultureInfo.InvariantCulture);
        case SqlParameter p: return "@" + p.Name;
        case SqlLike l: return "Like(" + Shape(l.Argument) + "," + Shape(l.Pattern) + (l.Escape != null ? "," + Shape(l.Escape) : "") + ")";
        case SqlIn i: return "In(" + Shape(i.Argument) + "," + string.Join(",", i.Expressions.Select(Shape)) + ")";
        case SqlBetween w: return "Between(" + Shape(w.Argument) + "," + Shape(w.Begin) + "," + Shape(w.End) + ")";
        default: return n.Type.ToString();
      }
    }

    /// <summary>
    /// Every condition is parsed inside the same fixed SELECT and read back from its WHERE.
    /// </summary>
    static SqlNode Where(string condition) => SqlUtils.ParseSql("SELECT a FROM t WHERE " + condition).Where;

    [Theory]
    [InlineData("a = 1 OR b = 2 AND c = 3", "Or(Equals(a,1),And(Equals(b,2),Equals(c,3)))")]
    [InlineData("(a = 1 OR b = 2) AND NOT c = 3", "And(Or(Equals(a,1),Equals(b,2)),Not(Equals(c,3)))")]
    [InlineData("a + b * c >= -7", "GreaterThanOrEquals(Add(a,Multiply(b,c)),-7)")]
    [InlineData("a - b - (c - d) / 2 <> 0", "NotEquals(Subtract(Subtract(a,b),Divide(Subtract(c,d),2)),0)")]
    [InlineData("x NOT LIKE 'a%' ESCAPE '\\' OR y IS NOT NULL", "Or(Not(Like(x,'a%','\\')),IsNotNull(y))")]
    [InlineData("t.x NOT IN (1, 2) AND y BETWEEN @lo AND :hi AND z IS NULL OR n = NULL", "Or(And(And(Not(In(t.x,1,2)),Between(y,@lo,@hi)),IsNull(z)),Equals(n,Null))")]
    public void Precedence(string condition, string shape)
    {
      Assert.Equal(shape, Shape(Where(condition)));
    }

    /// <summary>
    /// A doubled quote gives one quote, and 1.5e1 is a Double of 15. DATE gives midnight, and the
    /// invariant culture prints dates month first.
    /// </summary>
    [Theory]
    [InlineData("'it''s'", "it's", SqlDataType.String)]
    [InlineData("12", "12", SqlDataType.Int32)]
    [InlineData("1.5e1", "15", SqlDataType.Double)]
    [InlineData("FALSE", "False", SqlDataType.Boolean)]
    [InlineData("DATE '2024-01-02'", "01/02/2024 00:00:00", SqlDataType.Date)]
    [InlineData("{ts '2024-01-02 03:04:05'}", "01/02/2024 03:04:05", SqlDataType.DateTime)]
    public void Literals(string literal, string value, SqlDataType type)
    {
      var c = (SqlConstant)((SqlBinary)Where("a = " + literal)).Right;
      Assert.Equal((value, type), (Convert.ToString(c.Value, System.Globalization.CultureInfo.InvariantCulture), c.ValueType));
    }

    [Fact]
    public void SelectClauses()
    {
      // The cases cover aliases with and without AS, a quoted identifier, a star inside COUNT, and
      // a star with an owner alias.
      var s = SqlUtils.ParseSql("SELECT t.Name AS n, COUNT(DISTINCT t.Id) c, COUNT(*), UPPER(\"Name\"), t.*, CASE WHEN a > 1 THEN 'x' END" +
        " FROM Account t GROUP BY t.Name HAVING COUNT(*) > 1");
      Assert.Equal(("t", "Name", "n"), (s.Columns[0].OwnerAlias, s.Columns[0].Name, s.Columns[0].Alias));
      var count = (SqlAggregateFunction)s.Columns[1].Expression;
      Assert.Equal((SqlAggregationType.Count, true, "c"), (count.AggregationType, count.IsDistinct, s.Columns[1].Alias));
      Assert.True(((SqlColumn)((SqlAggregateFunction)s.Columns[2].Expression).Argument).IsStar);
      Assert.Equal("UPPER", ((SqlCoreFunction)s.Columns[3].Expression).Name);
      Assert.True(s.Columns[4].IsStar && s.Columns[4].OwnerAlias == "t");
      Assert.IsType<SqlCase>(s.Columns[5].Expression);
      Assert.Equal(("Account", "t"), (((SqlTable)s.From).Name, ((SqlTable)s.From).Alias));
      Assert.Equal("GreaterThan(AggregateFunction,1)", Shape(s.Having));
    }

    [Theory]
    [InlineData("JOIN", SqlJoinType.Empty)]
    [InlineData("INNER JOIN", SqlJoinType.Inner)]
    [InlineData("LEFT OUTER JOIN", SqlJoinType.Left)]
    [InlineData("RIGHT JOIN", SqlJoinType.Right)]
    [InlineData("FULL JOIN", SqlJoinType.Full)]
    public void Joins(string join, SqlJoinType type)
    {
      // Joins group to the left, so the trailing CROSS JOIN is the outer node and the first join
      // sits in its Left. A plain JOIN parses as Empty, not Inner, so code reading join types must
      // treat both alike.
      var from = (SqlJoin)SqlUtils.ParseSql($"SELECT c.Name FROM Contact c {join} Account a ON c.AccountId = a.Id CROSS JOIN \"User\" u").From;
      Assert.Equal(SqlJoinType.Cross, from.JoinType);
      Assert.Null(from.Condition);
      var inner = (SqlJoin)from.Left;
      Assert.Equal(type, inner.JoinType);
      Assert.Equal(("c", "a", "Equals(c.AccountId,a.Id)"), (((SqlTable)inner.Left).Alias, ((SqlTable)inner.Right).Alias, Shape(inner.Condition)));
    }

    [Fact]
    public void DmlAndCall()
    {
      // Quoted names lose their quotes. The RETURNING column takes the insert target as its
      // TableName.
      var i = (SqlInsert)SqlUtils.Parse("INSERT INTO \"Account\"(\"Name\", Rating) VALUES (@p0, 'Hot') RETURNING Id");
      Assert.Equal(("Account", "Name", "p0"), (i.Table.Name, i.Columns[0].Name, ((SqlParameter)i.Values[0]).Name));
      Assert.Equal("Hot", ((SqlConstant)i.Values[1]).Value);
      Assert.Equal(("Id", "Account"), (i.Returning.Columns.Single().Name, i.Returning.Columns[0].TableName));

      // A trailing semicolon is accepted, and :r binds the parameter r.
      var up = (SqlUpdate)SqlUtils.Parse("UPDATE \"Account\" SET \"Name\"=@p0, Rating = :r WHERE \"Id\"=@p1;");
      Assert.Equal("Name=@p0,Rating=@r|Equals(Id,@p1)", string.Join(",", up.Columns.Select((c, k) => c.Name + "=" + Shape(up.Values[k]))) + "|" + Shape(up.Where));

      var d = (SqlDelete)SqlUtils.Parse("DELETE FROM \"Account\" WHERE \"Id\"=@p0");
      Assert.Equal("Account|Equals(Id,@p0)", d.Table.Name + "|" + Shape(d.Where));

      var call = (SqlStoredProcedure)SqlUtils.Parse("CALL getdeleted('Account', @start, NULL)");
      Assert.Equal("getdeleted:'Account',@start,Null", call.Name + ":" + string.Join(",", call.Arguments.Select(Shape)));
    }

    /// <summary>
    /// Line and column are 1-based. Past the last character, the token is reported as "&lt;end of
    /// statement&gt;". An unterminated string is reported from its opening quote.
    /// </summary>
    [Theory]
    [InlineData("SELECT a FROM t WHERE", 1, 22, "<end of statement>")]
    [InlineData("SELECT a,\n  FROM t", 2, 3, "FROM")]
    [InlineData("SELECT a FROM t x y", 1, 19, "y")]
    [InlineData("UPDATE t SET a = 1 WHERE b = 'x", 1, 30, "'x")]
    [InlineData("SELECT a FROM t WHERE a = #", 1, 27, "#")]
    public void SyntaxErrorSaysWhere(string sql, int line, int column, string token)
    {
      var e = Assert.Throws<SqlParserException>(() => SqlUtils.Parse(sql));
      Assert.Equal((line, column, token), (e.Line, e.Column, e.TokenText));
      Assert.Contains(token, e.Message);
    }

    [Theory]
    [InlineData("SELECT DISTINCT \"t\".\"a\" AS \"x\", COUNT(*) AS \"n\" FROM \"T\" AS \"t\" LEFT JOIN \"U\" ON \"t\".\"id\" = \"U\".\"tid\" WHERE (\"a\" = 1 OR \"b\" LIKE 'x''%') AND NOT \"c\" IN (@p0, 2.5) GROUP BY \"t\".\"a\" ORDER BY \"x\" DESC LIMIT 5 OFFSET 1")]
    [InlineData("SELECT \"a\" - (\"b\" - \"c\") * 2 FROM \"T\" WHERE \"a\" IS NOT NULL UNION ALL SELECT \"a\" FROM \"U\" WHERE EXISTS (SELECT 1 FROM \"V\") OR \"a\" IN (SELECT \"b\" FROM \"W\")")]
    [InlineData("INSERT INTO \"T\" (\"a\", \"b\") VALUES (@p0, @p1) RETURNING \"Id\"")]
    [InlineData("UPDATE \"T\" SET \"a\" = @p0 WHERE \"Id\" = @p1")]
    [InlineData("DELETE FROM \"T\" WHERE \"Id\" = @p0")]
    public void WriterRoundTrip(string sql)
    {
      // The writer quotes every name, writes parameters with @ and keeps keywords upper case. Each
      // input is already in that form, or the round trip would differ.
      Assert.Equal(sql, SqlUtils.ToSql(SqlUtils.Parse(sql)));
    }
  }
}
