/*
 * Decides whether a parsed SELECT may run as a bulk query by walking its tree with a visitor that
 * starts from a yes answer and turns it to no at each disqualifying node. CanUseBulk drives the
 * walk and reads the verdict afterwards; once set to false the verdict is never turned back to
 * true, so later nodes cannot undo it.
 */
using Devart.Connectivity;
using Devart.Connectivity.Sql.Expressions;
using Devart.Data.Internal.PartnerService;

namespace Devart.Data.Salesforce
{
    internal static class BulkQueryAnalyzer
    {
        internal static bool CanUseBulk(SqlSelect statment, IMetadataObject mdObject)
        {
            using (Visitor visitor = new Visitor(mdObject))
            {
                statment.Accept(visitor);

                return visitor.GetResult();
            }
        }

        sealed class Visitor : SqlVisitor
        {
            private bool result;
            /// <summary>
            /// Counts enclosing SELECTs: the outer query raises it to 1, so any SELECT met while it
            /// is 1 or more is a subquery and rejects bulk without being entered.
            /// </summary>
            private int selectDepth;
            private IMetadataObject mdObject;
            
            internal Visitor(IMetadataObject mdObject)
            {
                result = true;
                this.mdObject = mdObject;
            }

            internal bool GetResult()
            {
                return result;
            }

            public override void VisitSelect(SqlSelect expr)
            {
                if (selectDepth >= 1)
                {
                    result = false;
                    return;
                }
                selectDepth++;
                
                base.VisitSelect(expr);

                selectDepth--;
            }

            /// <summary>
            /// Rejects expression columns, columns qualified by an owner alias, and columns whose
            /// metadata field is compound; plain columns continue to the base visit.
            /// </summary>
            public override void VisitColumn(SqlColumn expr)
            {
                if (expr.IsExpression)
                {
                    result = false;
                    return;
                }
                if (!string.IsNullOrEmpty(expr.OwnerAlias))
                {
                    result = false;
                    return;
                }
                var field = mdObject.GetField(expr.Name);
                // Compound address and location fields disqualify bulk.
                if (field.NativeType == (int)fieldType.address || field.NativeType == (int)fieldType.location)
                {
                    result = false;
                    return;
                }
                
                base.VisitColumn(expr);
            }

            public override void VisitLimit(SqlLimit expr)
            {
                // A LIMIT with an OFFSET rejects bulk; a LIMIT alone is allowed.
                if (expr.Offset != null)
                {
                    result = false;
                    return;
                }
                base.VisitLimit(expr);
            }
        }
    }

}
