using System;
using Devart.Connectivity.Sql.Expressions;

namespace Devart.Connectivity.Sql
{
  public static class SqlUtils
  {
    /// <summary>
    /// Parses one statement.
    /// </summary>
    public static SqlNode Parse(string sql)
    {
      throw new NotImplementedException();
    }

    /// <summary>
    /// Parses a SELECT statement.
    /// </summary>
    public static SqlSelect ParseSql(string sql)
    {
      throw new NotImplementedException();
    }

    /// <summary>
    /// Writes a tree back as SQL text for the local engine; parameters are written as @name.
    /// </summary>
    public static string ToSql(SqlNode node)
    {
      throw new NotImplementedException();
    }
  }
}
