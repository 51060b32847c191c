using System;
using Devart.Connectivity.Sql.Expressions;
using Devart.Connectivity.Sql.Internal.Parser;

namespace Devart.Connectivity.Sql
{
  public static class SqlUtils
  {
    /// <summary>
    /// Parses one statement.
    /// </summary>
    public static SqlNode Parse(string sql)
    {
      return new SqlParser(sql).ParseStatement();
    }

    /// <summary>
    /// Parses a SELECT statement.
    /// </summary>
    public static SqlSelect ParseSql(string sql)
    {
      var select = Parse(sql) as SqlSelect;
      if (select == null)
        throw new InvalidOperationException("A single SELECT statement is expected.");
      return select;
    }

    /// <summary>
    /// Writes a tree back as SQL text for the local engine; parameters are written as @name.
    /// </summary>
    public static string ToSql(SqlNode node)
    {
      return SqlWriter.Write(node);
    }
  }
}
