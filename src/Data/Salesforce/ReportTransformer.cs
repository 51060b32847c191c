/*
 * Turns a report's filter and sort text into a SELECT tree that keeps only what a report can
 * express, or yields null when anything falls outside that. Perform wraps the text in a fixed
 * query, parses it, and passes the tree through the Rewriter, which builds new nodes instead of
 * editing the parsed ones. Each Visit override returns either a rebuilt node or null, and every
 * caller that gets null returns null in turn, so one unsupported node rejects the whole query. Two
 * flags set by VisitSelect tell VisitColumn whether it is in WHERE or ORDER BY, which decides the
 * metadata capability it checks.
 */
using System.Text;
using Devart.Connectivity;
using Devart.Connectivity.Sql;
using Devart.Connectivity.Sql.Expressions;

namespace Devart.Data.Salesforce
{
    internal static class ReportTransformer
    {
        private const string SelectPattrent = "SELECT * FROM Report";

        /// <summary>
        /// For example, filter "Amount &gt; 5" and sort "Name" give "SELECT * FROM Report WHERE
        /// Amount &gt; 5 ORDER BY Name"; empty or null parts are left out. The text is concatenated
        /// as given, so both arguments must be valid SQL fragments.
        /// </summary>
        internal static SqlSelect Perform(IMetadataObject mdObject, string filter, string sortBy)
        {
            StringBuilder sb = new StringBuilder(SelectPattrent);
            if (!string.IsNullOrEmpty(filter))
                sb.Append(" WHERE " + filter);
            if (!string.IsNullOrEmpty(sortBy))
                sb.Append(" ORDER BY " + sortBy);

            SqlSelect select = SqlUtils.ParseSql(sb.ToString());

            using (Rewriter rw = new Rewriter(mdObject))
            {
                // Returns null when the rewriter rejects the query; the rewriter is disposed once
                // the result is produced.
                return (SqlSelect)select.Accept(rw);
            }
        }

        internal sealed class Rewriter : SqlRewriter
        {
            private IMetadataObject mdObject;
            private System.Collections.Generic.HashSet<SqlColumn> allColumns;
            /// <summary>
            /// Set while the ORDER BY items or the WHERE tree are visited, so VisitColumn knows
            /// whether to require Sortable or Filterable.
            /// </summary>
            private bool inOrderByList;
            private bool inWhere;

            internal Rewriter(IMetadataObject mdObject)
            {
                this.mdObject = mdObject;
                this.allColumns = new System.Collections.Generic.HashSet<SqlColumn>();
            }

            /// <summary>
            /// Drops the column set and the metadata reference; Perform calls this through its
            /// using block after the rewrite.
            /// </summary>
            public override void Dispose()
            {
                allColumns.Clear();
                allColumns = null;
                mdObject = null;
            }
            
            public override SqlNode VisitSelect(SqlSelect expr)
            {
                // The new SELECT gets only the rewritten WHERE and ORDER BY; the select list and
                // FROM of the parsed query are not carried over.
                SqlSelect select = new SqlSelect();

                if (expr.Where != null)
                {
                    inWhere = true;
                    select.Where = Visit(expr.Where);
                    if (select.Where == null)
                        return null;
                    inWhere = false;
                }

                if (expr.HasOrderBy)
                {
                    inOrderByList = true;
                    for (int i = 0; i < expr.OrderBy.Count; i++)
                    {
                        SqlNode node = Visit(expr.OrderBy[i].Argument);
                        if (node == null)
                            return null;

                        select.AddOrderBy(node, expr.OrderBy[i].Ascending);
                    }
                    inOrderByList = false;
                }

                // GROUP BY, HAVING and LIMIT cannot be expressed, so their presence rejects the
                // query even though WHERE and ORDER BY were already rewritten.
                if (expr.HasGroupBy)
                    return null;
                if (expr.Having != null)
                    return null;
                if (expr.Limit != null)
                    return null;

                return select;
            }

            public override SqlNode VisitBinary(SqlBinary expr)
            {
                // Arithmetic, and any operator outside the six comparisons and AND/OR, is rejected
                // before the operand shapes are examined.
                if (expr.IsArithmetic)
                    return null;
                else
                {
                    SqlNodeType leftType = expr.Left.Type;
                    SqlNodeType rightType = expr.Right.Type;
                    SqlNode left = null;
                    SqlNode right = null;
                    BinaryOperation operation = expr.Operation;

                    if (!CheckBinaryOperation(expr.Operation))
                        return null;

                    // Allowed shapes: two conditions joined by AND or OR, a column compared with a
                    // constant or NULL, or a constant or NULL compared with a column.
                    switch (leftType)
                    {
                        case SqlNodeType.Binary:
                        case SqlNodeType.Unary:
                            if (expr.Operation != BinaryOperation.And && expr.Operation != BinaryOperation.Or)
                                return null;
                            if (rightType != SqlNodeType.Binary && rightType != SqlNodeType.Unary)
                                return null;
                            left = Visit(expr.Left);
                            if (left == null)
                                return null;
                            right = Visit(expr.Right);
                            if (right == null)
                                return null;
                            break;

                        case SqlNodeType.Column:
                            if (rightType != SqlNodeType.Constant && rightType != SqlNodeType.Null)
                                return null;
                            left = Visit(expr.Left);
                            if (left == null)
                                return null;
                            // The value is cloned rather than visited, because VisitConstant and
                            // VisitNull return null and would reject it.
                            right = (SqlNode)expr.Right.Clone();
                            break;

                        case SqlNodeType.Constant:
                        case SqlNodeType.Null:
                            if (rightType != SqlNodeType.Column)
                                return null;
                            // Swaps sides so the column always ends up on the left; for example 5
                            // < Amount becomes Amount > 5 via MirrorOperation.
                            left = Visit(expr.Right);
                            if (left == null)
                                return null;
                            right = (SqlNode)expr.Left.Clone();
                            operation = MirrorOperation(expr.Operation);
                            break;

                        default:
                            return null;
                    }

                    SqlBinary binary = new SqlBinary();
                    binary.Operation = operation;
                    binary.Left = left;
                    binary.Right = right;
                    return binary;
                }
            }

            public override SqlNode VisitUnary(SqlUnary expr)
            {
                SqlNode arg = null;

                // A column may only appear under IS NULL or IS NOT NULL, and a nested condition
                // only under NOT; any other pairing is rejected.
                switch (expr.Argument.Type)
                {
                    case SqlNodeType.Column:
                        if (expr.Operation != UnaryOperation.IsNull && expr.Operation != UnaryOperation.IsNotNull)
                            return null;
                        arg = Visit(expr.Argument);
                        if (arg == null)
                            return null;
                        break;

                    case SqlNodeType.Binary:
                    case SqlNodeType.Unary:
                        if (expr.Operation != UnaryOperation.Not)
                            return null;
                        arg = Visit(expr.Argument);
                        if (arg == null)
                            return null;
                        break;

                    default:
                        return null;
                }

                SqlUnary unary = new SqlUnary();
                unary.Operation = expr.Operation;
                unary.Argument = arg;
                return unary;
            }

            public override SqlNode VisitColumn(SqlColumn expr)
            {
                // Star and expression columns are rejected outright.
                if (expr.IsStar || expr.IsExpression)
                    return null;

               
                SqlColumn column = new SqlColumn();
                
                // In WHERE the field must be filterable and in ORDER BY sortable; with neither
                // flag set no capability check is made.
                if (inWhere && !mdObject.GetField(expr.Name).Filterable)
                    return null;
                if (inOrderByList && !mdObject.GetField(expr.Name).Sortable)
                    return null;
                
                // Copies the identifying properties into a new column so the parsed tree's node is
                // not shared with the result.
                column.Name = expr.Name;
                column.Alias = expr.Alias;
                column.TableName = expr.TableName;
                column.OwnerAlias = expr.OwnerAlias;
                column.ColumnType = expr.ColumnType;

                return column;
            }

            /// <summary>
            /// These overrides reject functions, constants, parameters, aggregates, CASE, NULL,
            /// joins, tables, unions, EXISTS, LIMIT, LIKE, BETWEEN and IN by returning null;
            /// constants and NULL still pass when VisitBinary clones them as the value of a
            /// comparison.
            /// </summary>
            public override SqlNode VisitCoreFunction(SqlCoreFunction expr)
            {
                return null;
            }

            public override SqlNode VisitConstant(SqlConstant expr)
            {
                return null;
            }

            public override SqlNode VisitParameter(SqlParameter expr)
            {
                return null;
            }

            public override SqlNode VisitAggregateFunction(SqlAggregateFunction expr)
            {
                return null;
            }

            public override SqlNode VisitCase(SqlCase expr)
            {
                return null;
            }

            public override SqlNode VisitNull(SqlNull expr)
            {
                return null;
            }

            public override SqlNode VisitJoin(SqlJoin expr)
            {
                return null;
            }

            public override SqlNode VisitTable(SqlTable expr)
            {
                return null;
            }

            public override SqlNode VisitUnion(SqlUnion expr)
            {
                return null;
            }

            public override SqlNode VisitExists(SqlExists expr)
            {
                return null;
            }

            public override SqlNode VisitLimit(SqlLimit expr)
            {
                return null;
            }

            public override SqlNode VisitLike(SqlLike expr)
            {
                return null;
            }

            public override SqlNode VisitBetween(SqlBetween expr)
            {
                return null;
            }

            public override SqlNode VisitIn(SqlIn expr)
            {
                return null;
            }

            /// <summary>
            /// Lists the operators a report filter accepts: the six comparisons, plus AND and OR
            /// for combining conditions.
            /// </summary>
            private bool CheckBinaryOperation(BinaryOperation oper)
            {
                switch (oper)
                {
                    case BinaryOperation.Equals:
                    case BinaryOperation.GreaterThan:
                    case BinaryOperation.GreaterThanOrEquals:
                    case BinaryOperation.LessThan:
                    case BinaryOperation.LessThanOrEquals:
                    case BinaryOperation.NotEquals:
                    case BinaryOperation.And:
                    case BinaryOperation.Or:
                        return true;
                    default:
                        return false;
                }
            }

            /// <summary>
            /// Gives the operator that keeps the comparison true when its operands are swapped;
            /// Equals, NotEquals and all others are returned unchanged.
            /// </summary>
            internal static BinaryOperation MirrorOperation(BinaryOperation oper)
            {
                switch (oper)
                {
                    case BinaryOperation.GreaterThan:
                        return BinaryOperation.LessThan;
                    case BinaryOperation.GreaterThanOrEquals:
                        return BinaryOperation.LessThanOrEquals;
                    case BinaryOperation.LessThan:
                        return BinaryOperation.GreaterThan;
                    case BinaryOperation.LessThanOrEquals:
                        return BinaryOperation.GreaterThanOrEquals;
                    default:
                        return oper;
                }
            }
        }
    }
}
