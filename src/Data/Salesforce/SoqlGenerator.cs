/*
 * Translates a parsed SELECT expression tree into SOQL text, replacing table and column names with
 * their API names from the Salesforce metadata. Perform runs a Visitor over the tree, which
 * appends to one SoqlQuery as it goes, and then records each select column's owner alias in
 * FieldToRelation. While visiting WHERE conditions, the visitor keeps in mdField the metadata
 * field of the column that a constant, parameter or IN list is compared with. AppendValue and
 * AppendPlaceholder use it to format that value for the field.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Data;
using System.Linq;
using Devart.Connectivity;
using Devart.Connectivity.Sql.Expressions;

namespace Devart.Data.Salesforce
	{
	internal static class SoqlGenerator
		{
		internal static QueryBase Perform(IMetadataObject mdObject, SqlSelect expr, IParameters parameters)
		{
			using (Visitor visitor = new Visitor(mdObject, parameters))
			{
				visitor.Visit(expr);

				SoqlQuery result = visitor.GetQuery();
				// FieldToRelation has one entry per column of expr.Columns, null where a column
				// has no owner alias. This includes columns left out of the select list as
				// duplicates.
				result.FieldToRelation = expr.Columns.Select(x => x.OwnerAlias).ToArray();

				return result;
			}
		}

		private sealed class Visitor : SqlVisitor
		{
			private SoqlQuery query;
			private IParameters parameters;
			private SalesforceMetadataObject mdObject;
			/// <summary>
			/// Set only while a WHERE value compared with a column is being visited, and reset to
			/// null afterwards.
			/// </summary>
			private SalesforceMetadataField mdField;

			private bool inWhere;

			internal Visitor(IMetadataObject mdObject, IParameters parameters)
			{
				this.query = new SoqlQuery();
				this.parameters = parameters;
				this.mdObject = (SalesforceMetadataObject)mdObject;
			}

			internal SoqlQuery GetQuery()
			{
				return query;
			}

			public override void VisitTable(SqlTable expr)
			{
				// Only the query's own object, matched case-insensitively, is renamed to its API
				// name; any other table name is emitted as written.
				if (mdObject.Name.Equals(expr.Name, StringComparison.OrdinalIgnoreCase))
					query.Append(mdObject.ApiName);
				else
					query.Append(expr.Name);
			}

			public override void VisitColumn(SqlColumn expr)
			{
				if (expr.IsExpression)
					Visit(expr.Expression);
				else
				{
					if (expr.OwnerAlias != null)
					{
						query.Append(expr.OwnerAlias);
						query.Append(".");
					}
					query.Append(GetFieldApiName(expr));
				}
			}

			public override void VisitSelect(SqlSelect expr)
			{
				bool scoped = expr.Scoped;
				if (scoped)
					query.Append("(");

				query.Append("SELECT ");

				if (expr.IsDistinct)
					query.Append("DISTINCT ");

				bool needComma = false;
        HashSet<string> fieldsToSelect = new HashSet<string>();
        for (int i = 0; i < expr.Columns.Count; i++)
				{
					SqlColumn item = expr.Columns[i];
          // Filter out duplicated columns to compose a valid SOQL query (SOQL does not allow duplication)
          string mdFieldKey = (item.IsExpression ? item.Alias ?? "#" + i : GetFieldApiName(item));
          if (!string.IsNullOrEmpty(item.OwnerAlias))
            mdFieldKey = item.OwnerAlias + "." + mdFieldKey;
          if (fieldsToSelect.Add(mdFieldKey))
          {
            if (needComma)
              query.Append(", ");
            Visit(item);
            needComma = true;
          }
        }

				query.Append(" FROM ");
				Visit(expr.From);

				if (expr.Where != null)
				{
					query.Append(" WHERE ");
					// The inWhere flag lets comparisons and IN lists give constants the metadata
					// field of their column so values are formatted for that field. A nested select
					// gives the flag back as it found it.
					bool outerInWhere = inWhere;
					inWhere = true;
					Visit(expr.Where);

          inWhere = outerInWhere;
				}

				if (expr.HasGroupBy)
				{
					query.Append(" GROUP BY ");
					for (int i = 0; i < expr.GroupBy.Count; i++)
					{
						if (i > 0)
							query.Append(", ");

						Visit(expr.GroupBy[i]);
					}
				}
				if (expr.Having != null)
				{
					query.Append(" HAVING ");
					Visit(expr.Having);
				}
				if (expr.HasOrderBy)
				{
					query.Append(" ORDER BY ");
					for (int i = 0; i < expr.OrderBy.Count; i++)
					{
						if (i > 0)
							query.Append(", ");
						Visit(expr.OrderBy[i].Argument);

            if (expr.OrderBy[i].Ascending)
              query.Append(" ASC");
            else
              query.Append(" DESC NULLS LAST");
					}
				}
				if (expr.Limit != null)
				{
					query.Append(" ");
					Visit(expr.Limit);
				}

				if (scoped)
				{
					query.Append(")");
				}
			}

			public override void VisitLike(SqlLike expr)
			{
				// The LIKE argument must be a column; any other node fails this cast with
				// InvalidCastException.
				SqlColumn col = (SqlColumn)expr.Argument;

				// A LIKE on a multi-select picklist field is emitted as includes with the pattern's % signs
				// trimmed and backslashes and quotes escaped. Example: '%a'b%' becomes includes(
				// 'a\'b').
				bool needsIncludesInsteadOfLike = false;
				// The column's table is resolved as in GetField: no table, or the query's own
				// object, means mdObject; otherwise the object is looked up by table name.
				if (string.IsNullOrEmpty(col.TableName) || mdObject.Name.Equals(col.TableName, StringComparison.OrdinalIgnoreCase))
					needsIncludesInsteadOfLike = (mdObject.GetField(col.Name).NativeType == (int)Devart.Data.Internal.PartnerService.fieldType.multipicklist);
				else
					needsIncludesInsteadOfLike = (mdObject.Metadata.GetObject(col.TableName).GetField(col.Name).NativeType == (int)Devart.Data.Internal.PartnerService.fieldType.multipicklist);

				if (needsIncludesInsteadOfLike)
				{
					Visit(expr.Argument);
					query.Append(" includes( ");
					// For a multi-select picklist the pattern must be a string constant. Only
					// leading and trailing % signs are trimmed, so inner ones stay.
					string pattern = (string)((SqlConstant)expr.Pattern).Value;
					pattern = pattern.Trim(new char[] { '%' });
					pattern = pattern.Replace("\\", "\\\\").Replace("'", "\\'");
					query.Append("'" + pattern + "'");
					query.Append(")");
				}
				else
				{
					Visit(expr.Argument);
					query.Append(" LIKE ");
					Visit(expr.Pattern);
				}
			}

			public override void VisitIn(SqlIn expr)
			{
				Visit(expr.Argument);
				query.Append(" IN (");

				if (expr.IsSubquery)
					Visit(expr.Subquery);
				else
				{
					// The argument is cast to a column only inside WHERE; the list values then get
					// that column's metadata field for formatting.
					if (inWhere)
						mdField = GetField((SqlColumn)expr.Argument);

					for (int i = 0; i < expr.Expressions.Count; i++)
					{
						Visit(expr.Expressions[i]);

						if (i < expr.Expressions.Count - 1)
							query.Append(", ");
					}

          if (inWhere)
						mdField = null;
				}

				query.Append(")");
			}

			public override void VisitLimit(SqlLimit expr)
			{
				query.Append("LIMIT ");
				Visit(expr.Count);
				if (expr.Offset != null)
				{
					query.Append(" OFFSET ");
					Visit(expr.Offset);
				}
			}

			public override void VisitConstant(SqlConstant expr)
			{
				if (expr.ValueType == SqlDataType.String)
					query.AppendValue(expr.Value, DbType.String, mdField);
				else if (expr.ValueType == SqlDataType.DateTime || expr.ValueType == SqlDataType.Time)
					query.AppendValue(expr.Value, DbType.DateTime, mdField);
				else if (expr.ValueType == SqlDataType.Date)
					query.AppendValue(expr.Value, DbType.Date, mdField);
				else if (expr.ValueType == SqlDataType.Double)
				{
					// Normalizes a double for SOQL: a comma decimal separator becomes a dot, and
					// the format keeps at least one decimal digit. Example: 3 becomes 3.0 and 1,5
					// becomes 1.5.
					string dblStr = expr.Value.ToString().Replace(',', '.');
					dblStr = double.Parse(dblStr, NumberStyles.Float, CultureInfo.InvariantCulture).ToString("0.0################", CultureInfo.InvariantCulture);

					query.Append(dblStr);
				}
				else
					query.Append(expr.Value.ToString());
			}

			public override void VisitNull(SqlNull expr)
			{
				query.Append("NULL");
			}

			public override void VisitUnary(SqlUnary expr)
			{
				bool parens = OperandRequiresParens(expr.Argument.Type);

				UnaryOperation op = expr.Operation;

				if (op == UnaryOperation.IsNull || op == UnaryOperation.IsNotNull)
				{
					if (parens)
						query.Append("(");
					Visit(expr.Argument);
					if (parens)
						query.Append(")");
					// Null tests are written in the SOQL form, as comparisons with NULL.
					query.Append(op == UnaryOperation.IsNull ? " = NULL" : " != NULL");
					return;
				}

				query.Append(UnaryOperationToString(expr.Operation));
				query.Append(" ");

				if (parens)
					query.Append("(");
				Visit(expr.Argument);
				if (parens)
					query.Append(")");
			}

			public override void VisitBinary(SqlBinary expr)
			{
				// When a string column is compared with a date or date-time constant, the constant
				// is retyped to String. This changes the expression tree itself, and VisitConstant
				// then formats the value as text rather than as a date.
				if (expr.Left.Type == SqlNodeType.Column &&
					expr.Right.Type == SqlNodeType.Constant &&
					((SqlColumn)expr.Left).ColumnType == SqlDataType.String &&
					(((SqlConstant)expr.Right).ValueType == SqlDataType.DateTime || ((SqlConstant)expr.Right).ValueType == SqlDataType.Date))
				{
					((SqlConstant)expr.Right).ValueType = SqlDataType.String;
				}

				// Only simple operands go unparenthesized, so nested conditions keep their
				// grouping: in (A OR B) AND C, the left OR is wrapped.
				bool parens = OperandRequiresParens(expr.Left.Type);

				if (parens)
					query.Append("(");
				Visit(expr.Left);
				if (parens)
					query.Append(")");

				query.Append(" ");
				query.Append(BinaryOperationToString(expr.Operation));
				query.Append(" ");

				parens = OperandRequiresParens(expr.Right.Type);

				if (parens)
					query.Append("(");

				// mdField is set only around the right operand, so only a constant or parameter
				// compared directly with a column in WHERE is formatted for that column's field.
				if (inWhere && expr.Left.Type == SqlNodeType.Column && (expr.Right.Type == SqlNodeType.Constant || expr.Right.Type == SqlNodeType.Parameter))
					mdField = GetField((SqlColumn)expr.Left);
				Visit(expr.Right);
				if (inWhere && expr.Left.Type == SqlNodeType.Column && (expr.Right.Type == SqlNodeType.Constant || expr.Right.Type == SqlNodeType.Parameter))
					mdField = null;

				if (parens)
					query.Append(")");
			}

			public override void VisitAggregateFunction(SqlAggregateFunction expr)
			{
				// COUNT with DISTINCT is written as COUNT_DISTINCT(argument).
				query.Append(AggregationTypeToString(expr.AggregationType, expr.IsDistinct));
				query.Append("(");
				Visit(expr.Argument);
				query.Append(")");
			}

			public override void VisitParameter(SqlParameter expr)
			{
        // The placeholder refers to the parameter by ordinal and carries mdField, so the value can
        // be filled in and formatted when the query is formatted with the parameters.
        query.AppendPlaceholder(parameters.GetOrdinal(expr.Name), mdField, null);
			}

			public override void VisitCoreFunction(SqlCoreFunction expr)
			{
				query.Append(expr.Name);
				query.Append("(");

				for (int i = 0; i < expr.Arguments.Count; i++)
				{
					if (i > 0)
						query.Append(", ");
					Visit(expr.Arguments[i]);
				}

				query.Append(")");
			}

			private static bool OperandRequiresParens(SqlNodeType t)
			{
				// Column, constant, aggregate, parameter, NULL and function nodes stand alone; any
				// other node type is wrapped in parentheses.
				switch (t)
				{
					case SqlNodeType.Column:
					case SqlNodeType.Constant:
					case SqlNodeType.AggregateFunction:
          case SqlNodeType.Parameter:
					case SqlNodeType.Null:
					case SqlNodeType.CoreFunction:
						return false;
				}
				return true;
			}

			private static string AggregationTypeToString(SqlAggregationType t, bool isDistinct = false)
			{
				switch (t)
				{
					case SqlAggregationType.Avg:
						return "AVG";
					case SqlAggregationType.Count:
						return isDistinct ? "COUNT_DISTINCT" : "COUNT";
					case SqlAggregationType.Max:
						return "MAX";
					case SqlAggregationType.Min:
						return "MIN";
					case SqlAggregationType.Sum:
						return "SUM";
				}
				throw new NotSupportedException(string.Format("Unsupported aggregation type '{0}'.", t));
			}

			private static string UnaryOperationToString(UnaryOperation op)
			{
				// NOT is the only unary keyword here; IsNull and IsNotNull are handled in
				// VisitUnary before this is called.
				switch (op)
				{
					case UnaryOperation.Not:
						return "NOT";
				}
				throw new NotSupportedException(string.Format("Unsupported unary operation '{0}'.", op));
			}

			private static string BinaryOperationToString(BinaryOperation op)
			{
				switch (op)
				{
					case BinaryOperation.And:
						return "AND";
					case BinaryOperation.Equals:
						return "=";
					case BinaryOperation.GreaterThan:
						return ">";
					case BinaryOperation.GreaterThanOrEquals:
						return ">=";
					case BinaryOperation.LessThan:
						return "<";
					case BinaryOperation.LessThanOrEquals:
						return "<=";
					case BinaryOperation.NotEquals:
						return "!=";
					case BinaryOperation.Or:
						return "OR";
				}
				throw new NotSupportedException(string.Format("Unsupported binary operation '{0}'.", op));
			}

			private SalesforceMetadataField GetField(SqlColumn col)
			{
				SalesforceMetadataObject obj;
				// A column with no table name, or naming the query's own object
				// case-insensitively, resolves against mdObject; any other table is looked up in
				// the shared metadata.
				if (string.IsNullOrEmpty(col.TableName) || mdObject.Name.Equals(col.TableName, StringComparison.OrdinalIgnoreCase))
					obj = mdObject;
				else
					obj = (SalesforceMetadataObject)mdObject.Metadata.GetObject(col.TableName);

				return obj.GetField(col.Name);
			}

			private string GetFieldApiName(SqlColumn col)
			{
				return GetField(col).ApiName;
			}
		}
	}
}
