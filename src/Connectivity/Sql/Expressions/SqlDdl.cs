using System.Collections.Generic;

namespace Devart.Connectivity.Sql.Expressions
{
  /// <summary>
  /// CREATE TABLE Name (ColumnDeclarations), for the local cache's temporary tables.
  /// </summary>
  public class SqlTableDeclaration : SqlNode
  {
    /// <summary>
    /// Name is kept as given; nothing here quotes or checks it.
    /// </summary>
    public SqlTableDeclaration(string name)
    {
      Name = name;
    }

    public override SqlNodeType Type { get { return SqlNodeType.TableDeclaration; } }

    public string Name { get; set; }

    /// <summary>
    /// Starts empty, so a visitor or rewriter can walk a declaration that has no columns yet.
    /// </summary>
    public List<SqlColumnDeclaration> ColumnDeclarations { get; set; } = new List<SqlColumnDeclaration>();

    public override void Accept(SqlVisitor visitor) { visitor.VisitTableDeclaration(this); }

    public override SqlNode Accept(SqlRewriter rewriter) { return rewriter.VisitTableDeclaration(this); }
  }

  public class SqlColumnDeclaration : SqlNode
  {
    /// <summary>
    /// Unique, Length, Precision and Scale are not taken here; they stay false or 0 until set.
    /// </summary>
    public SqlColumnDeclaration(string name, SqlDataType dataType, bool notNull, bool primaryKey)
    {
      Name = name;
      DataType = dataType;
      NotNull = notNull;
      PrimaryKey = primaryKey;
    }

    public override SqlNodeType Type { get { return SqlNodeType.ColumnDeclaration; } }

    public string Name { get; set; }

    public SqlDataType DataType { get; set; }

    public bool NotNull { get; set; }

    public bool PrimaryKey { get; set; }

    /// <summary>
    /// Set apart from the constructor, so it stays false unless assigned.
    /// </summary>
    public bool Unique { get; set; }

    public int Length { get; set; }

    public int Precision { get; set; }

    public int Scale { get; set; }

    public override void Accept(SqlVisitor visitor) { visitor.VisitColumnDeclaration(this); }

    public override SqlNode Accept(SqlRewriter rewriter) { return rewriter.VisitColumnDeclaration(this); }
  }

  /// <summary>
  /// Drops the table if it exists.
  /// </summary>
  public class SqlDropTable : SqlNode
  {
    public SqlDropTable(string name)
    {
      Name = name;
    }

    public override SqlNodeType Type { get { return SqlNodeType.DropTable; } }

    public string Name { get; set; }

    public override void Accept(SqlVisitor visitor) { visitor.VisitDropTable(this); }

    public override SqlNode Accept(SqlRewriter rewriter) { return rewriter.VisitDropTable(this); }
  }
}
