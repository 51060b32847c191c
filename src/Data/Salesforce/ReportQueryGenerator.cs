/*
 * Translates a parsed SELECT into the JSON request body for a Salesforce report run. Perform
 * builds a visitor and calls Visit, which fills a fresh body, then serializes it with GetBody;
 * GetBody depends on Visit having run first. The WHERE tree is walked recursively: each leaf
 * comparison appends one filter object to reportFilters and its 1-based position to a boolean
 * expression string, while AND, OR and NOT add the connecting text. ORDER BY columns become sortBy
 * entries, and an optional date range becomes a custom standard date filter.
 */
using System;
using System.Globalization;
using Devart.Connectivity;
using Devart.Connectivity.Sql.Expressions;
using Newtonsoft.Json.Linq;

namespace Devart.Data.Salesforce
{
    internal static class ReportQueryGenerator
    {
        internal static string Perform(SqlSelect select, IMetadataObject mdObject, DateTime? startDate, DateTime? endDate)
        {
            Visitor visitor = new Visitor(mdObject, startDate, endDate);
            visitor.Visit(select);
            return visitor.GetBody();
        }

        sealed class Visitor
        {
            private SalesforceReportMetadataObject mdObject;

            JObject body;
            JArray reportFilters;
            /// <summary>
            /// Built up by string concatenation during VisitFilter; it starts null, which
            /// concatenation treats as empty.
            /// </summary>
            string reportBooleanFilter;
            JArray orderItems;

            /// <summary>
            /// Number of leaf conditions emitted so far; pre-incremented so the first filter is
            /// referenced as 1, matching its position in reportFilters.
            /// </summary>
            int conditionIndex = 0;
            DateTime? startDate;
            DateTime? endDate;
            /// <summary>
            /// Formatted with the invariant culture so the date text does not change with the
            /// current culture.
            /// </summary>
            const string ShortDatePatternISO8601 = "yyyy-MM-dd"; 
            
            internal Visitor(IMetadataObject mdObject, DateTime? startDate, DateTime? endDate)
            {
                // The metadata must be a report metadata object; any other type makes this cast
                // throw.
                this.mdObject = (SalesforceReportMetadataObject)mdObject;
                this.startDate = startDate;
                this.endDate = endDate;
            }

            internal string GetBody()
            {
                return body.ToString();
            }

            internal void Visit(SqlSelect select)
            {
                if (select == null || select.Type != SqlNodeType.Select)
                    throw new ArgumentException("ReportQueryGenerator: Visit(SqlSelect expr)");

                body = new JObject();
                JObject reportMetadata = new JObject();

                body.Add("reportMetadata", reportMetadata);
                // Detail rows and the record count are always requested.
                reportMetadata.Add("hasDetailRows", true);
                reportMetadata.Add("hasRecordCount", true);

                // The date filter is added only when the report names a standard date column and
                // at least one bound is given; a missing bound is written with a null value.
                bool addStandardDateFilter = !string.IsNullOrEmpty(mdObject.StandardDateFilterColumn) &&
                                             (startDate.HasValue || endDate.HasValue);
                if (addStandardDateFilter)
                {
                    string filterColumn = mdObject.StandardDateFilterColumn;
                    JObject standardDateFilter = new JObject();

                    reportMetadata.Add("standardDateFilter", standardDateFilter);
                    standardDateFilter.Add("column", filterColumn);
                    standardDateFilter.Add("durationValue", "CUSTOM");
                    standardDateFilter.Add("startDate", startDate?.Date.ToString(ShortDatePatternISO8601, CultureInfo.InvariantCulture));
                    standardDateFilter.Add("endDate", endDate?.Date.ToString(ShortDatePatternISO8601, CultureInfo.InvariantCulture));
                }
                
                if (select.Where != null)
                {
                    // A null placeholder reserves the key's place ahead of reportFilters, since
                    // JObject keeps insertion order; the real text is known only after the walk
                    // and is filled in below.
                    reportMetadata.Add("reportBooleanFilter", null);
                    reportFilters = new JArray();
                    reportMetadata.Add("reportFilters", reportFilters);

                    VisitFilter(select.Where);

                    reportMetadata["reportBooleanFilter"] = new JValue(reportBooleanFilter);
                }
                if (select.OrderBy != null && select.OrderBy.Count > 0)
                {
                    orderItems = new JArray();
                    reportMetadata.Add("sortBy", orderItems);
                    VisitOrderBy(select.OrderBy);
                }
            }

            /// <summary>
            /// Example: WHERE a = 1 AND (b &gt; 2 OR c IS NULL) yields three filter objects and the
            /// boolean filter "(1 AND (2 OR 3))", because each AND or OR wraps its operands in
            /// parentheses.
            /// </summary>
            private void VisitFilter(SqlNode expr)
            {
                if (expr.Type == SqlNodeType.Binary)
                {
                    SqlBinary binary = (SqlBinary)expr;
                    switch (binary.Operation)
                    {
                        case BinaryOperation.And:
                            reportBooleanFilter += "(";
                            VisitFilter(binary.Left);
                            reportBooleanFilter += " AND ";
                            VisitFilter(binary.Right);
                            reportBooleanFilter += ")";
                            break;
                        case BinaryOperation.Or:
                            reportBooleanFilter += "(";
                            VisitFilter(binary.Left);
                            reportBooleanFilter += " OR ";
                            VisitFilter(binary.Right);
                            reportBooleanFilter += ")";
                            break;

                        default:
                            VisitBinaryCondition((SqlBinary)expr);
                            break;
                    }
                }
                else
                {
                    // Any non-binary node is treated as unary; NOT prefixes its operand's text, so
                    // NOT a = 1 yields " NOT 1".
                    SqlUnary unary = (SqlUnary)expr;
                    switch (unary.Operation)
                    {
                        case UnaryOperation.Not:
                            reportBooleanFilter += " NOT ";
                            VisitFilter(unary.Argument);
                            break;

                        case UnaryOperation.IsNull:
                        case UnaryOperation.IsNotNull:
                            VisitUnaryCondition(unary);
                            break;
                    }
                }
            }

            private void VisitOrderBy(System.Collections.Generic.List<OrderItem> expr)
            {
                foreach (var item in expr)
                {
                    // Each sort item is expected to be a plain column; it is resolved through the
                    // metadata so the report API name, not the SQL name, is sent.
                    SqlColumn column = (SqlColumn)item.Argument;
                    SalesforceReportMetadataField field = (SalesforceReportMetadataField)mdObject.GetField(column.Name);

                    JObject json = new JObject();
                    json.Add("sortColumn", field.ApiName);
                    json.Add("sortOrder", item.Ascending ? "Asc" : "Desc");

                    orderItems.Add(json);
                }
            }

            private void VisitBinaryCondition(SqlBinary expr)
            {
                // Assumes the column is on the left and the value on the right; another shape
                // fails this cast or the value check in FormatValue.
                SqlColumn column = ((SqlColumn) expr.Left);
                SqlNode exp = expr.Right;

                string oper = ComparisonOperatorToReportOperator(expr.Operation);
                SalesforceReportMetadataField field = (SalesforceReportMetadataField)mdObject.GetField(column.Name);

                JObject json = new JObject();
                json.Add("column", field.ApiName);
                json.Add("operator", oper);
                json.Add("value", FormatValue(exp));

                reportFilters.Add(json);

                // Appends this condition's index to the boolean filter; the second leaf visited
                // appends "2".
                reportBooleanFilter += (++conditionIndex).ToString();
            }

            private void VisitUnaryCondition(SqlUnary expr)
            {
                SqlColumn column = ((SqlColumn)expr.Argument);
                SalesforceReportMetadataField field = (SalesforceReportMetadataField)mdObject.GetField(column.Name);
                
                JObject json = new JObject();
                json.Add("column", field.ApiName);
                json.Add("operator", UnaryOperatorToReportOperator(expr.Operation));
                json.Add("value", null);

                reportFilters.Add(json);

                reportBooleanFilter += (++conditionIndex).ToString();
            }

            /// <summary>
            /// Constants become JSON values as they are and SQL NULL becomes a null value;
            /// parameters and any other node type throw.
            /// </summary>
            private JToken FormatValue(SqlNode exp)
            {
                if (exp.Type == SqlNodeType.Constant)
                    return new JValue(((SqlConstant)exp).Value);
                else if (exp.Type == SqlNodeType.Null)
                    return null;
                else
                    throw new InvalidOperationException(string.Format("Unsupported filter value type '{0}'.", exp.Type));
            }

            /// <summary>
            /// Maps SQL comparisons to report filter operator names; any operation without a
            /// mapping throws.
            /// </summary>
            private string ComparisonOperatorToReportOperator(BinaryOperation oper)
            {
                switch (oper)
                {
                    case BinaryOperation.Equals:
                        return "equals";
                    case BinaryOperation.NotEquals:
                        return "notEqual";
                    case BinaryOperation.GreaterThan:
                        return "greaterThan";
                    case BinaryOperation.GreaterThanOrEquals:
                        return "greaterOrEqual";
                    case BinaryOperation.LessThan:
                        return "lessThan";
                    case BinaryOperation.LessThanOrEquals:
                        return "lessOrEqual";
                    default:
                        throw new InvalidOperationException(string.Format("Unsupported Comparison operator '{0}'", oper));
                }
            }

            /// <summary>
            /// IS NULL and IS NOT NULL are sent as equals and notEqual against the null value
            /// written in VisitUnaryCondition.
            /// </summary>
            private string UnaryOperatorToReportOperator(UnaryOperation oper)
            {
                switch (oper)
                {
                    case UnaryOperation.IsNull:
                        return "equals";
                    case UnaryOperation.IsNotNull:
                        return "notEqual";
                    default:
                        throw new InvalidOperationException(string.Format("Unsupported unary operator '{0}'", oper));
                }
            }
        }
    }
}
