using System;

namespace Devart.Connectivity.Sql.Expressions
{
  public enum SqlNodeType
  {
    Select,
    Union,
    Insert,
    Update,
    Delete,
    StoredProcedure,
    CustomStatement,
    Table,
    Join,
    Column,
    Binary,
    Unary,
    Constant,
    Parameter,
    Null,
    Like,
    In,
    Between,
    Case,
    Exists,
    Limit,
    AggregateFunction,
    CoreFunction,
    TableDeclaration,
    ColumnDeclaration,
    DropTable
  }

  public enum SqlDataType
  {
    /// <summary>
    /// Unknown is the default value, so a node whose type was never set reads as Unknown.
    /// </summary>
    Unknown,
    String,
    Boolean,
    Byte,
    Int16,
    Int32,
    Int64,
    Decimal,
    Single,
    Double,
    Date,
    Time,
    DateTime,
    Binary,
    Guid
  }

  public enum SqlJoinType
  {
    // A plain JOIN with no kind keyword; it joins like an inner join.
    Empty,
    Inner,
    Left,
    Right,
    Full,
    Cross
  }

  public enum BinaryOperation
  {
    And,
    Or,
    Equals,
    NotEquals,
    GreaterThan,
    GreaterThanOrEquals,
    LessThan,
    LessThanOrEquals,
    Add,
    Subtract,
    Multiply,
    Divide,
    Modulo
  }

  public enum UnaryOperation
  {
    Not,
    IsNull,
    IsNotNull,
    Negate
  }

  public enum SqlAggregationType
  {
    Count,
    Sum,
    Avg,
    Min,
    Max
  }

  /// <summary>
  /// A node of a parsed SQL statement. Clone makes a deep copy.
  /// </summary>
  public abstract class SqlNode : ICloneable
  {
    public abstract SqlNodeType Type { get; }

    public abstract void Accept(SqlVisitor visitor);

    public abstract SqlNode Accept(SqlRewriter rewriter);

    /// <summary>
    /// Runs a fresh SqlCopier over this node and disposes it afterwards; nodes are new, but
    /// constant values and strings are shared with this tree.
    /// </summary>
    public virtual object Clone()
    {
      using (var copier = new SqlCopier())
      {
        return Accept(copier);
      }
    }
  }
}
