/*
 * Rewrites a parsed SELECT tree into the restricted shape that SOQL-style queries accept, and
 * returns null when any part can't be expressed. Each Rewriter visit method builds a fresh copy of
 * the node it accepts, or returns null, and callers pass that null upward so one unsupported piece
 * rejects the whole query. Shared flags and counters (inWhere, inGroupByList, inOrderByList,
 * inSelectList, inJoinCondition, orDepth, notDepth) tell the leaf visitors which clause they are
 * in. Joins are only collected while the FROM clause is visited; ProcessJoinChain then turns each
 * one into a parent-relation path plus extra WHERE conditions, and ProcessColumns rewrites the
 * owner alias of every collected column into that path. Transform drives one rewriter and, in
 * partial mode, retries once with the WHERE clause removed.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Devart.Connectivity;
using Devart.Connectivity.Sql.Expressions;
using Devart.Data.Internal.PartnerService;

namespace Devart.Data.Salesforce
{
	internal static class SelectTransformer
	{
		/// <summary>
		/// Every visit override returns either a new node or null. VisitColumn records each plain
		/// column copy in allColumns, so the join pass can later requalify columns that already sit
		/// inside the result tree.
		/// </summary>
		private sealed class Rewriter : SqlRewriter
		{
			/// <summary>
			/// Scratch state for the join being processed. VisitBinary fills the From and Joined
			/// fields and KeyEquality when it finds the key equality. Only JoinedColumn and
			/// FromColumn are cleared for each join.
			/// </summary>
			private class JoinState
			{
				public string JoinedTable { get; set; }
				public string JoinedTableAlias { get; set; }
				public string JoinedColumn { get; set; }
				public string FromTable { get; set; }
				public string FromTableAlias { get; set; }
				public string FromColumn { get; set; }
				/// <summary>
				/// Holds the original input node, not a rewritten copy, because ProcessJoinChain
				/// and VisitBinary compare it by reference against nodes of the source tree.
				/// </summary>
				public SqlNode KeyEquality { get; set; }
			}
			
			/// <summary>
			/// Builds a dot-separated relation path for each joined alias. Example:
			/// Add("a","c","Account") stores a → "Account". Then Add("u","a","Owner") finds that
			/// a's Alias equals u's FromAlias, so it calls u.Merge(a) and gives u →
			/// "Account.Owner". Adding the two in the opposite order gives the same result through
			/// the other branch of Add.
			/// </summary>
			private class RelationNameResolver
			{
				private class JoinedNode
				{
					public string Alias;
					public string FromAlias;
					public string Relation;
					public List<JoinedNode> Childs = new List<JoinedNode>();

					public JoinedNode(string alias, string fromAlias, string relation)
					{
						Alias = alias ;
						FromAlias = fromAlias;
						Relation = relation;
					}

					/// <summary>
					/// Prefixes the parent's relation onto this node only when root is true. Every
					/// descendant reached through Childs gets the same prefix once, through the
					/// recursive calls with root set to false.
					/// </summary>
					public void Merge(JoinedNode parentNode, bool root = true)
					{
						if (root)
							Relation = parentNode.Relation + "." + Relation;
						foreach (var child in Childs)
						{
							child.Relation = parentNode.Relation + "." + child.Relation;
							child.Merge(parentNode, false);
						}
					}
				}

				/// <summary>
				/// Keyed by joined alias. Dictionary.Add throws ArgumentException if the same alias
				/// is added twice.
				/// </summary>
				private Dictionary<string, JoinedNode> list = new Dictionary<string, JoinedNode>();

				public Dictionary<string, string> GetRelationNameTable()
				{
					return list.ToDictionary(o => o.Key, o => o.Value.Relation);
				}
				
				/// <summary>
				/// Links the new node with every stored node in both directions: as the parent of
				/// nodes that hang off its alias, and as the child of the node it hangs off. The
				/// new node is stored only after the links are made.
				/// </summary>
				public void Add(string joinedTableAlias, string fromTableAlias, string relationName)
				{
					JoinedNode node;
					node = new JoinedNode(joinedTableAlias, fromTableAlias, relationName);
					foreach (JoinedNode existNode in list.Values)
					{
						if (existNode.FromAlias == node.Alias)
						{
							node.Childs.Add(existNode);
							existNode.Merge(node, true);
						}
						else if (existNode.Alias == node.FromAlias)
						{
							existNode.Childs.Add(node);
							node.Merge(existNode, true);
						}
					}
					list.Add(node.Alias, node);
				}
			}

			private IServiceMetadata metadata;
			/// <summary>
			/// Raised when VisitSelect is entered and lowered only when it succeeds. After any
			/// rejected select it stays raised, so every later select is refused until Reset.
			/// </summary>
			private int nestingLevel;
			private bool inSelectList;
			private bool inGroupByList;
			private bool inOrderByList;
			private bool inJoinCondition;
			private bool inWhere;
			/// <summary>
			/// Count the NOT and OR nodes currently open. An early return skips the matching
			/// decrement, which is one reason Reset must run before the rewriter is reused.
			/// </summary>
			private int notDepth;
			private int orDepth;
			private bool hasAgreggate;
			/// <summary>
			/// Name of the column counted by the last accepted aggregate, or null if that aggregate
			/// was not COUNT. VisitColumn rejects any plain column with this name.
			/// </summary>
			private string aggrCountArgName;
			/// <summary>
			/// Leftmost table of the FROM clause; it becomes the target of COUNT over a constant.
			/// </summary>
			private string fromTableName;
			/// <summary>
			/// Joins in the order they were visited. VisitJoin adds itself before it recurses into
			/// Left, so in A JOIN B JOIN C the outer join, the one to C, comes first.
			/// </summary>
			private List<SqlJoin> joinChain;
			/// <summary>
			/// Column copies whose OwnerAlias is rewritten by ProcessColumns. It also holds the key
			/// columns that ProcessJoinChain adds for its IS NOT NULL checks.
			/// </summary>
			private HashSet<SqlColumn> allColumns;
			private JoinState joinState;

			internal Rewriter(IServiceMetadata metadata)
			{
				this.metadata = metadata;
				allColumns = new HashSet<SqlColumn>();
				joinState = new JoinState();
			}

			/// <summary>
			/// Restores per-query state so the same instance can visit another select. Transform
			/// calls it before its retry, because a rejected visit leaves nestingLevel, the depth
			/// counters and the clause flags as they were.
			/// </summary>
			internal void Reset()
			{
				nestingLevel = 0;
				inSelectList = false;
				inGroupByList = false;
				inOrderByList = false;
				inJoinCondition = false;
				inWhere = false;
				notDepth = 0;
				orDepth = 0;
				allColumns.Clear();
				joinChain = null;
				aggrCountArgName = null;
				joinState = new JoinState();
			}

			/// <summary>
			/// Drops every reference. Afterwards allColumns is null, so any further visit of a
			/// plain column would throw.
			/// </summary>
			public override void Dispose()
			{
				metadata = null;
				if (joinChain != null)
				{
					joinChain.Clear();
					joinChain = null;
				}
				allColumns.Clear();
				allColumns = null;
				joinState = null;
			}

			/// <summary>
			/// Returns false, so the query is rejected, when any join is not inner or empty, when a
			/// join condition yields no column-to-column equality or a predicate besides it that
			/// can't be kept, or when no parent relation matches. Otherwise it combines the
			/// leftover join predicates with AND and returns the alias-to-path table.
			/// </summary>
			private bool ProcessJoinChain(out SqlNode conditionBatch, out Dictionary<string, string> relationNameTable)
			{
				conditionBatch = null;
				relationNameTable = new Dictionary<string, string>();

				RelationNameResolver resolver = new RelationNameResolver();
				
				// All join types are checked before any join is processed, so a LEFT join rejects
				// the query before joinState or allColumns are touched. VisitJoin has already
				// rejected cross, full and right joins.
				for (int i = 0, count = joinChain.Count; i < count; i++)
				{
					SqlJoinType joinType = joinChain[i].JoinType;
					if (joinType != SqlJoinType.Inner && joinType != SqlJoinType.Empty)
						return false;
				}
				for (int i = 0, count = joinChain.Count; i < count; i++)
				{
					SqlJoin join = joinChain[i];

					joinState.JoinedTable = ((SqlTable)join.Right).Name;
					// The alias falls back to the table name, the same fallback VisitBinary uses
					// for FromTableAlias, so resolver keys match on both sides.
					joinState.JoinedTableAlias = !string.IsNullOrEmpty(((SqlTable)join.Right).Alias) ? ((SqlTable)join.Right).Alias : joinState.JoinedTable;
					// Cleared so that VisitBinary's hasFromColumn test sees no key yet and takes
					// the first matching column equality as this join's key.
					joinState.JoinedColumn = null;
					joinState.FromColumn = null;
					
					inJoinCondition = true;
					SqlNode condition = Visit(join.Condition);
					inJoinCondition = false;
					// Example: ON c.AccountId = a.Id alone visits to null, but join.Condition is
					// KeyEquality, so the join is accepted with no leftover predicate. The join is
					// rejected if no key equality was found, or if the condition became null for
					// any other reason.
					if (string.IsNullOrEmpty(joinState.JoinedColumn) || string.IsNullOrEmpty(joinState.FromColumn) || (condition == null && join.Condition != joinState.KeyEquality))
						return false;
					IMetadataRelation relation = TryGetParentRelation(joinState.FromTable, joinState.FromColumn, joinState.JoinedTable, joinState.JoinedColumn);
					if (relation == null)
						return false;
					resolver.Add(joinState.JoinedTableAlias, joinState.FromTableAlias, relation.Name);
					// Every join that gets here is inner or empty, so the joined key column is
					// always required to be non-null, for example a.Id IS NOT NULL. The column
					// also goes into allColumns, so ProcessColumns requalifies it.
					if (join.JoinType == SqlJoinType.Inner || join.JoinType == SqlJoinType.Empty)
					{
						SqlColumn column = new SqlColumn();
						column.Name = joinState.JoinedColumn;
						column.TableName = joinState.JoinedTable;
						column.OwnerAlias = joinState.JoinedTableAlias;
						allColumns.Add(column);
						SqlUnary notNullCondition = new SqlUnary();
						notNullCondition.Operation = UnaryOperation.IsNotNull;
						notNullCondition.Argument = column;
						
						condition = AccumulateCondition(condition, notNullCondition, BinaryOperation.And);
					}
					conditionBatch = AccumulateCondition(conditionBatch, condition, BinaryOperation.And);
				}

				
				relationNameTable = resolver.GetRelationNameTable();
				
				return true;
			}

			/// <summary>
			/// Walks the child object's parent relations. A match needs the relation's Field to be
			/// the same object as the child field, and its RelatedField to equal the target field's
			/// name, ignoring case. Relations that point back to the same object are skipped.
			/// </summary>
			private IMetadataRelation TryGetParentRelation(string objectName, string fieldName, string relatedObjectName, string relatedFieldName)
			{
				IMetadataObject from = metadata.GetObject(objectName);
				IMetadataObjectField fromField = from.GetField(fieldName);
				IMetadataObject to = metadata.GetObject(relatedObjectName);
				IMetadataObjectField toField = to.GetField(relatedFieldName);
				foreach (IMetadataRelation relation in from.ParentRelations)
				{
					if (relation.RelatedObject == from.Name) //self refernced relations
						continue;
					if (relation.Polymorphic && to.Name != "Name")
						continue;
					if (!string.Equals(relation.RelatedField, toField.Name, StringComparison.CurrentCultureIgnoreCase))
						continue;
					if (relation.Field != fromField)
						continue;
					return relation;
				}
				return null;
			}

			/// <summary>
			/// Example with the table {a: "Account"}: a.Name with OwnerAlias "a" becomes "Account".
			/// c.LastName with OwnerAlias "c" is not in the table, so the upper-cased table name is
			/// tried next. If that also misses, relation stays null and the column is left
			/// unqualified, as base-table columns should be. Without joins, every owner alias is
			/// cleared.
			/// </summary>
			private void ProcessColumns(Dictionary<string, string> relationNameTable)
			{
				if (relationNameTable != null && relationNameTable.Count > 0)
				{
					foreach (SqlColumn column in allColumns)
					{
						string relation;
						if (string.IsNullOrEmpty(column.OwnerAlias) || !relationNameTable.TryGetValue(column.OwnerAlias, out relation))
							relationNameTable.TryGetValue(column.TableName.ToUpper(), out relation);
						column.OwnerAlias = relation;
					}
				}
				else
				{
					foreach (SqlColumn column in allColumns)
						column.OwnerAlias = null;
				}
			}

			/// <summary>
			/// Null-tolerant combiner. (null, x) gives x, (x, null) gives x, and otherwise it
			/// returns a new x op y node. ProcessJoinChain and VisitSelect use it to build
			/// conditions one piece at a time.
			/// </summary>
			private static SqlNode AccumulateCondition(SqlNode left, SqlNode right, BinaryOperation op)
			{
				if (left == null)
					return right;
				if (right == null)
					return left;
				SqlBinary result = new SqlBinary();
				result.Operation = op;
				result.Left = left;
				result.Right = right;
				return result;
			}


			#region SqlRewriter implementation

			/// <summary>
			/// Clauses are visited in this order: LIMIT, WHERE, HAVING, select list, ORDER BY,
			/// GROUP BY, FROM, then joins. The join pass has to come last, because ProcessColumns
			/// requalifies every column collected from all the earlier clauses. DISTINCT selects
			/// and any select nested inside another are rejected.
			/// </summary>
			public override SqlNode VisitSelect(SqlSelect expr)
			{
				if (expr.IsDistinct)
					return null;
				if (nestingLevel > 0)
					return null;

				nestingLevel++;
				// COUNT of a constant counts the rows of the first FROM table, as COUNT(*) does.
				SqlNode from = expr.From;
				while (from is SqlJoin)
					from = ((SqlJoin)from).Left;
				fromTableName = from is SqlTable ? ((SqlTable)from).Name : null;
				SqlSelect result = new SqlSelect();
				if (expr.Limit != null)
				{
					result.Limit = Visit(expr.Limit) as SqlLimit;
					if (result.Limit == null)
						return null;
				}
				if (expr.Where != null)
				{
					// Makes VisitColumn accept only filterable fields. Join conditions are visited
					// later without this flag, so they skip that check.
					inWhere = true;
					result.Where = Visit(expr.Where);
					inWhere = false;
					if (result.Where == null)
						return null;
				}
				if (expr.Having != null)
				{
					// HAVING is visited with no clause flag set, so its columns go through none of
					// the filterable, groupable or sortable checks.
					result.Having = Visit(expr.Having);
					if (result.Having == null)
						return null;
				}

				inSelectList = true;
				// The select must contain at least one real column. Every aggregate that
				// VisitAggregateFunction accepts ends up with a column argument, even COUNT(*) and
				// COUNT(1), so any aggregate also sets this flag.
				bool hasNotConstantColumns = false;
				for (int i = 0, count = expr.Columns.Count; i < count; i++)
				{
					SqlColumn column = expr.Columns[i];
					column = Visit(column) as SqlColumn;
					if (column == null)
						return null;
					hasNotConstantColumns |= !column.IsExpression;
					if (column.IsExpression && column.Expression.Type == SqlNodeType.AggregateFunction)
					{
						SqlAggregateFunction func = (SqlAggregateFunction)column.Expression;
						if (func.Argument.Type == SqlNodeType.Column)
							hasNotConstantColumns = true;
					}
					result.AddColumn(column);
				}
				inSelectList = false;
				if (!hasNotConstantColumns)
					return null;

				// ORDER BY is kept with aggregates too, so GROUP BY ... ORDER BY ... LIMIT picks the
				// right groups.
				if (expr.HasOrderBy)
				{
					inOrderByList = true;
					for (int i = 0, count = expr.OrderBy.Count; i < count; i++)
					{
						SqlNode argument = Visit(expr.OrderBy[i].Argument);
						if (argument == null)
							return null;
						result.AddOrderBy(argument, expr.OrderBy[i].Ascending);
					}
					inOrderByList = false;
				}

				if (expr.HasGroupBy)
				{
					inGroupByList = true;
					for (int i = 0, count = expr.GroupBy.Count; i < count; i++)
					{
						SqlNode column = Visit(expr.GroupBy[i]);
						if (column == null)
							return null;
						result.AddGroupBy(column);
					}
					inGroupByList = false;
				}

				// For a join tree this returns the leftmost table and fills joinChain on the way,
				// so the result's FROM is always a single table.
				result.From = Visit(expr.From) as SqlTable;
				if (result.From == null)
					return null;

				Dictionary<string, string> relationNameTable = null;
				if (joinChain != null)
				{
					SqlNode joinCondition;
					if (!ProcessJoinChain(out joinCondition, out relationNameTable))
						return null;

					// The join-derived predicates and IS NOT NULL checks are ANDed onto the WHERE
					// clause of the result.
					result.Where = AccumulateCondition(result.Where, joinCondition, BinaryOperation.And);
				}
				ProcessColumns(relationNameTable);
				
				nestingLevel--;

				return result;
			}

			/// <summary>
			/// Cross, full and right joins are rejected here, and left joins later in
			/// ProcessJoinChain. The join is added to the chain before its sides are visited.
			/// </summary>
			public override SqlNode VisitJoin(SqlJoin expr)
			{
				if (expr.JoinType == SqlJoinType.Cross || expr.JoinType == SqlJoinType.Full || expr.JoinType == SqlJoinType.Right)
					return null;

				if (joinChain == null)
					joinChain = new List<SqlJoin>();
				joinChain.Add(expr);

				SqlTable right = Visit(expr.Right) as SqlTable;
				if (right == null)
					return null;
				// Returning the left side means that only a table, never a join node, reaches the
				// result's FROM clause.
				return Visit(expr.Left);
			}

			public override SqlNode VisitTable(SqlTable expr)
			{
				SqlTable result = new SqlTable();
				result.Name = expr.Name;
				result.Alias = expr.Alias;
				return result;
			}

			/// <summary>
			/// UNION is never accepted.
			/// </summary>
			public override SqlNode VisitUnion(SqlUnion expr)
			{
				return null;
			}

			public override SqlNode VisitBinary(SqlBinary expr)
			{
				if (expr.IsArithmetic)
					return null;

				SqlNodeType leftType = expr.Left.Type;
				SqlNodeType rightType = expr.Right.Type;
				SqlNode left = null;
				SqlNode right = null;
				BinaryOperation operation = expr.Operation;
				// Read before the operands are visited. Once a join has its key, any later
				// column-to-column equality in the same condition is no longer consumed and
				// rejects the condition.
				bool hasFromColumn = !string.IsNullOrEmpty(joinState.FromColumn);
				if (expr.Operation == BinaryOperation.Or)
					orDepth++;
				
				//Note: Salesforce restrictions
				//  1. There may not be a parenthesized expression on either side of a comparison.
				//  2. Parenthesized expressions may not contain comparison operators.
				switch (leftType)
				{
					case SqlNodeType.Binary:
					case SqlNodeType.Unary:
					case SqlNodeType.Like:
					case SqlNodeType.In:
					case SqlNodeType.Between:
						// AND and OR may only combine two predicates, never a predicate with a
						// bare value.
						if (!(rightType == SqlNodeType.Binary || rightType == SqlNodeType.Unary || rightType == SqlNodeType.Like || rightType == SqlNodeType.In || rightType == SqlNodeType.Between))
							return null;
						left = Visit(expr.Left);
						right = Visit(expr.Right);
						if (left == null || right == null)
						{
							// Inside a join condition, the column equality that was consumed as
							// the join key returns null. The other side survives only under a
							// plain AND, meaning no OR or NOT is open and the null side is that
							// key; any other null rejects the condition.
							if (inJoinCondition && orDepth == 0 && notDepth == 0 && (left == null ? expr.Left == joinState.KeyEquality && right != null : expr.Right == joinState.KeyEquality))
								return left ?? right;
							return null;
						}
						break;
					case SqlNodeType.Column:
						{
							if (rightType == SqlNodeType.Column)
							{
								// Example: with joined table Account, ON c.AccountId = a.Id
								// matches the right side's table name, so From becomes
								// Contact.AccountId and Joined becomes Id. The sides are
								// recognised by table name, not by alias.
								if (!hasFromColumn && inJoinCondition && expr.Operation == BinaryOperation.Equals)
								{
									SqlColumn leftColumn = Visit(expr.Left) as SqlColumn;
									if (leftColumn == null)
										return null;
									SqlColumn rightColumn = Visit(expr.Right) as SqlColumn;
									if (rightColumn == null)
										return null;
									if (rightColumn.TableName.Equals(joinState.JoinedTable, StringComparison.CurrentCultureIgnoreCase))
									{
										joinState.FromColumn = leftColumn.Name;
										joinState.FromTable = leftColumn.TableName;
										joinState.FromTableAlias = !string.IsNullOrEmpty(leftColumn.OwnerAlias) ? leftColumn.OwnerAlias : leftColumn.TableName;
										joinState.JoinedColumn = rightColumn.Name;
									}
									else if (leftColumn.TableName.Equals(joinState.JoinedTable, StringComparison.CurrentCultureIgnoreCase))
									{
										joinState.FromColumn = rightColumn.Name;
										joinState.FromTable = rightColumn.TableName;
										joinState.FromTableAlias = !string.IsNullOrEmpty(rightColumn.OwnerAlias) ? rightColumn.OwnerAlias : rightColumn.TableName;
										joinState.JoinedColumn = leftColumn.Name;
									}
									if (!string.IsNullOrEmpty(joinState.FromColumn))
										joinState.KeyEquality = expr;
								}
								// A column-to-column comparison always yields null. Callers accept
								// that null only when the node is KeyEquality and no OR or NOT is
								// open.
								return null;
							}
							// A column may only be compared with a constant, NULL or a parameter.
							switch (rightType)
							{
								case SqlNodeType.Constant:
								case SqlNodeType.Null:
								case SqlNodeType.Parameter:
									break;
								default:
									return null;
							}
							left = Visit(expr.Left);
							if (left == null)
								return null;
							right = Visit(expr.Right);
							break;
						}
					case SqlNodeType.Constant:
					case SqlNodeType.Parameter:
					case SqlNodeType.Null:
						if (rightType != SqlNodeType.Column && rightType != SqlNodeType.CoreFunction)
							return null;
						// A constant placed on the left is swapped to the right, so the column
						// always comes first, and the operator is mirrored: 5 < x becomes x > 5.
						left = Visit(expr.Right);
						if (left == null)
							return null;
						right = Visit(expr.Left);
						operation = ReportTransformer.Rewriter.MirrorOperation(operation);
						break;
					// A function result may only be compared with a constant, NULL or a parameter,
					// and the function itself must pass VisitCoreFunction.
					case SqlNodeType.CoreFunction:
						switch (rightType)
						{
							case SqlNodeType.Constant:
							case SqlNodeType.Null:
							case SqlNodeType.Parameter:
								break;
							default:
								return null;
						}
						left = Visit(expr.Left);
						if (left == null)
							return null;
						right = Visit(expr.Right);
						break;
					default:
						return null;
				}

				// The OR count is lowered only on the paths that reach this point.
				if (expr.Operation == BinaryOperation.Or)
					orDepth--;

				// Multi-select picklist fields only allow = and <>; ordering comparisons on them
				// are rejected.
				if (left.Type == SqlNodeType.Column && expr.Operation != BinaryOperation.Equals && expr.Operation != BinaryOperation.NotEquals)
				{
					if (IsMultiPickListColumn((SqlColumn)left))
						return null;
				}
				// Ordering comparisons against NULL, and ordering comparisons on boolean fields,
				// are rejected. The test looks at the original left operand.
				if (expr.Left.Type == SqlNodeType.Column &&
					(expr.Right.Type == SqlNodeType.Null || metadata.GetObject(((SqlColumn)expr.Left).TableName).GetField(((SqlColumn)expr.Left).Name).DbType == DbType.Boolean) &&
					(expr.Operation == BinaryOperation.LessThan || expr.Operation == BinaryOperation.LessThanOrEquals ||
					 expr.Operation == BinaryOperation.GreaterThan || expr.Operation == BinaryOperation.GreaterThanOrEquals))
				{
					return null;
				}
				
				SqlNode result = new SqlBinary { Operation = operation, Left = left, Right = right };
				// Add NOT NULL condition for the left operand if its field is nullable
				if (expr.Left.Type == SqlNodeType.Column && expr.Right.Type != SqlNodeType.Null &&
				    expr.Right.Type != SqlNodeType.Parameter &&
					(expr.Operation == BinaryOperation.LessThan || expr.Operation == BinaryOperation.LessThanOrEquals ||
					 expr.Operation == BinaryOperation.GreaterThan || expr.Operation == BinaryOperation.GreaterThanOrEquals ||
					 expr.Operation == BinaryOperation.NotEquals))
				{
					SqlColumn column = (SqlColumn)expr.Left;
					IMetadataObjectField field = metadata.GetObject(column.TableName).GetField(column.Name);
					// Example: x > 5 on a nullable field x becomes (x IS NOT NULL) AND (x > 5).
					// Comparisons with NULL or with a parameter are left unchanged.
					if (field.Nullable)
					{
						SqlUnary notNullCondition = new SqlUnary();
						notNullCondition.Operation = UnaryOperation.IsNotNull;
						notNullCondition.Argument = left;
						SqlBinary andExpr = new SqlBinary();
						andExpr.Operation = BinaryOperation.And;
						andExpr.Left = notNullCondition;
						andExpr.Right = result;
						result = andExpr;
					}
				}
				return result;
			}

			public override SqlNode VisitCase(SqlCase expr)
			{
				return null;
			}

			/// <summary>
			/// Only known function names with exactly one column argument are accepted, such as
			/// F(col). The argument must also pass VisitColumn's clause checks.
			/// </summary>
			public override SqlNode VisitCoreFunction(SqlCoreFunction expr)
			{
				if (!SoqlFunctionsFactory.IsFunction(expr.Name))
					return null;
				if (expr.Arguments == null || expr.Arguments.Count != 1 || expr.Arguments[0].Type != SqlNodeType.Column)
					return null;

				SqlNode argument = Visit(expr.Arguments[0]);
				if (argument == null)
					return null;
				return new SqlCoreFunction(expr.Name, new List<SqlNode> {argument});
			}

			public override SqlNode VisitUnary(SqlUnary expr)
			{
				SqlNode argument = null;
				UnaryOperation op = expr.Operation;

				// NOT is counted so that a join key equality under a NOT is not silently dropped
				// by VisitBinary.
				if (expr.Operation == UnaryOperation.Not)
					notDepth++;

				// A constant is rejected. A column is allowed only with IS NULL or IS NOT NULL.
				// BETWEEN and other node kinds under a unary operator are also rejected.
				switch (expr.Argument.Type)
				{
					case SqlNodeType.Constant:
					{
						return null;
					}
					case SqlNodeType.Column:
					{
						if (op != UnaryOperation.IsNull && op != UnaryOperation.IsNotNull)
							return null;
						argument = Visit(expr.Argument);
						break;
					}
					case SqlNodeType.Binary:
					case SqlNodeType.Unary:
					case SqlNodeType.Like:
					case SqlNodeType.In:
					{
						argument = Visit(expr.Argument);
						break;
					}
					default:
					{
						return null;
					}
				}
				if (expr.Operation == UnaryOperation.Not)
					notDepth--;
				if (argument == null)
					return null;
				SqlUnary result = new SqlUnary();
				result.Argument = argument;
				result.Operation = expr.Operation;
				return result;
			}

			/// <summary>
			/// Star columns return null here; VisitAggregateFunction handles COUNT(*) itself.
			/// Expression columns are accepted only when the expression is an aggregate. The clause
			/// checks need metadata lookups, so unqualified columns are rejected in WHERE, GROUP BY
			/// and ORDER BY.
			/// </summary>
			public override SqlNode VisitColumn(SqlColumn expr)
			{
				if (expr.IsStar)
					return null;
				if (expr.IsExpression)
				{
					if(expr.Expression.Type != SqlNodeType.AggregateFunction)
						return null;
				}

				SqlColumn result = new SqlColumn();
				if (expr.Expression != null)
				{
					result.Expression = Visit(expr.Expression);
					if (result.Expression == null)
						return null;
				}
				else
				{
					if (inWhere && (string.IsNullOrEmpty(expr.TableName) || !metadata.GetObject(expr.TableName).GetField(expr.Name).Filterable))
						return null;
					if ((inGroupByList && (string.IsNullOrEmpty(expr.TableName) || !metadata.GetObject(expr.TableName).GetField(expr.Name).Groupable)) || (aggrCountArgName != null && aggrCountArgName.Equals(expr.Name, StringComparison.CurrentCultureIgnoreCase)))
						return null;
					if (inWhere && orDepth > 0 && !string.IsNullOrEmpty(expr.TableName) && metadata.GetObject(expr.TableName).Custom && 
						(expr.TableName.EndsWith("__kav", StringComparison.CurrentCultureIgnoreCase) || 
						 expr.TableName.EndsWith("__ka", StringComparison.CurrentCultureIgnoreCase))) //Note: Unsupported logic expression in select all rows.
						return null;
					if (inOrderByList && (string.IsNullOrEmpty(expr.TableName) || !metadata.GetObject(expr.TableName).GetField(expr.Name).Sortable))
						return null;
				}

				result.Name = expr.Name;
				result.Alias = expr.Alias;
				result.TableName = expr.TableName;
				result.OwnerAlias = expr.OwnerAlias;
				result.ColumnType = expr.ColumnType;
				// Only plain columns are registered, because ProcessColumns requalifies them by
				// rewriting OwnerAlias.
				if (!result.IsExpression)
					allColumns.Add(result);
				return result;
			}

			public override SqlNode VisitConstant(SqlConstant expr)
			{
				// Constants cannot be grouping or sorting keys.
				if (inGroupByList || inOrderByList)
					return null; //Note: rfeArgumentNotGroupable
				SqlConstant result = new SqlConstant();
				result.Value = expr.Value;
				result.ValueType = expr.ValueType;
				return result;
			}

			public override SqlNode VisitExists(SqlExists expr)
			{
				return null;
			}

			/// <summary>
			/// The argument is visited first, and a star visits to null. COUNT(*) on a table
			/// becomes COUNT(Id), or COUNT(DurableId) for tables listed in TableWithEmptyId.
			/// COUNT(1) becomes the same kind of column, placed on fromTableName. DISTINCT is
			/// allowed only with COUNT.
			/// </summary>
			public override SqlNode VisitAggregateFunction(SqlAggregateFunction expr)
			{
				SqlNode argument = Visit(expr.Argument);
				if (expr.IsDistinct && (expr.AggregationType != SqlAggregationType.Count))
					return null;

				if (argument == null || argument is SqlConstant)
				{
					if (expr.AggregationType == SqlAggregationType.Count)
					{
						if (expr.Argument.Type == SqlNodeType.Column)
						{
							SqlColumn starArg = (SqlColumn)expr.Argument;
						
							if (starArg != null && starArg.IsStar && !starArg.IsExpression)
							{
								argument = (SqlNode)starArg.Clone();
								if (SalesforceMetadata.TableWithEmptyId.Contains(((SqlColumn)argument).TableName))
									((SqlColumn)argument).Name = "DurableId";
								else
									((SqlColumn)argument).Name = "Id";
							}
							else
								return null;
						}
						else if (argument is SqlConstant)
						{
							argument = new SqlColumn { TableName = fromTableName };

							if (SalesforceMetadata.TableWithEmptyId.Contains(((SqlColumn)argument).TableName))
								((SqlColumn)argument).Name = "DurableId";
							else
								((SqlColumn)argument).Name = "Id";
						}
						else
							return null;
					}
					else    
						return null;
				}
				else
				{
					SqlColumn column = argument as SqlColumn;
					// Other aggregates need a column that exists in the metadata, and its native
					// type must pass AggregateFunctionsSupportFiledType.
					if (column == null || string.IsNullOrEmpty(column.TableName) || string.IsNullOrEmpty(column.Name) ||
					    !metadata.ObjectExists(column.TableName) || !metadata.GetObject(column.TableName).FieldExists(column.Name))
						return null;

					IMetadataObjectField mdField = metadata.GetObject(column.TableName).GetField(column.Name);
					
					if (column == null || !AggregateFunctionsSupportFiledType(expr.AggregationType, mdField))
						return null;
				}

				// Each aggregate overwrites this value, and any non-COUNT aggregate sets it to
				// null. Example: after SELECT COUNT(Id), a later GROUP BY Id or ORDER BY Id is
				// rejected.
				aggrCountArgName = expr.AggregationType == SqlAggregationType.Count ? ((SqlColumn)argument).Name : null;
				hasAgreggate = true;
				SqlAggregateFunction result = new SqlAggregateFunction();
				result.Argument = argument;
				result.AggregationType = expr.AggregationType;
				result.IsDistinct = expr.IsDistinct;
				return result;
			}

			/// <summary>
			/// OFFSET is rejected. The row count is visited like any other value, so a constant is
			/// accepted here because no group or order flag is set.
			/// </summary>
			public override SqlNode VisitLimit(SqlLimit expr)
			{
				if (expr.Offset != null)
					return null;
				SqlNode count = Visit(expr.Count);
				if (count == null)
					return null;
				SqlLimit result = new SqlLimit();
				result.Count = count;
				return result;
			}

			public override SqlNode VisitNull(SqlNull expr)
			{
				// A bare NULL cannot be a select-list item.
				if (inSelectList)
					return null;
				return (SqlNull)expr.Clone();
			}

			public override SqlNode VisitLike(SqlLike expr)
			{
				// The only escape accepted is a constant backslash. The escape is not copied to
				// the result.
				if (expr.Escape != null)
				{
					bool escapeAccepted = expr.Escape.Type == SqlNodeType.Constant;
					if (escapeAccepted)
					{
						string escape = ((SqlConstant)expr.Escape).Value as string;
						escapeAccepted = !string.IsNullOrEmpty(escape) && "\\".Equals(escape);
					}
					if (!escapeAccepted)
						return null;
				}
				if (expr.Argument.Type != SqlNodeType.Column)
					return null;
				if (expr.Pattern.Type != SqlNodeType.Constant && expr.Pattern.Type != SqlNodeType.Parameter)
					return null;
				SqlColumn argument = Visit(expr.Argument) as SqlColumn;
				if (argument == null || argument.IsExpression)
					return null;
				// LIKE on the Id column is rejected.
				if ("Id".Equals(argument.Name, StringComparison.InvariantCultureIgnoreCase))
					return null;
				SqlNode pattern = Visit(expr.Pattern);
				if (pattern == null)
					return null;
				SqlLike result = new SqlLike();
				result.Argument = argument;
				result.Pattern = pattern;
				return result;
			}

			/// <summary>
			/// Example: x BETWEEN 1 AND 5 becomes (x &gt;= 1) AND (x &lt;= 5), and both comparisons
			/// share the same rewritten x node.
			/// </summary>
			public override SqlNode VisitBetween(SqlBetween expr)
			{
				SqlNode arg = Visit(expr.Argument);
				if (arg == null || (arg.Type == SqlNodeType.Column && IsMultiPickListColumn((SqlColumn)arg)))
					return null;
				SqlNode begin = Visit(expr.Begin);
				if (begin == null)
					return null;
				SqlNode end = Visit(expr.End);
				if (end == null)
					return null;
				SqlBinary result = new SqlBinary(BinaryOperation.And);
				result.Left = new SqlBinary(BinaryOperation.GreaterThanOrEquals, arg, begin);
				result.Right = new SqlBinary(BinaryOperation.LessThanOrEquals, arg, end);
				return result;
			}

			/// <summary>
			/// Only literal value lists on a column are accepted. Subqueries and empty lists are
			/// rejected, and any value that visits to null rejects the whole IN.
			/// </summary>
			public override SqlNode VisitIn(SqlIn expr)
			{
				if (expr.IsSubquery || expr.Expressions == null || expr.Expressions.Count == 0)
					return null; //Note: rfeInValueSetNotSupported
				if (expr.Argument == null)
					return null;
				SqlColumn arg = Visit(expr.Argument) as SqlColumn;
				if (arg == null)
					return null;
				List<SqlNode> valueList = new List<SqlNode>(expr.Expressions.Count);
				foreach (SqlNode vExpr in expr.Expressions)
				{
					SqlNode value = Visit(vExpr);
					if (value == null)
						return null;
					valueList.Add(value);
				}
				return new SqlIn(arg, valueList, null);
			}
			#endregion
			
			/// <summary>
			/// Looks up the field's native type in the metadata. It needs TableName and Name to
			/// identify an existing field.
			/// </summary>
			private bool IsMultiPickListColumn(SqlColumn column)
			{
				IMetadataObjectField mdField = metadata.GetObject(column.TableName).GetField(column.Name);
				return mdField.NativeType == (int) fieldType.multipicklist;
			}
			/// <summary>
			/// AVG and SUM accept only double, int, currency and percent. MAX, MIN and COUNT accept
			/// any type except the excluded ones. Any other aggregation type throws
			/// NotSupportedException.
			/// </summary>
			private bool AggregateFunctionsSupportFiledType(SqlAggregationType type, IMetadataObjectField mdField)
			{
				fieldType fieldType = (fieldType) mdField.NativeType;
				switch (type)
				{
					case SqlAggregationType.Avg:
					case SqlAggregationType.Sum:
						return fieldType == Internal.PartnerService.fieldType.@double ||
						       fieldType == Internal.PartnerService.fieldType.@int ||
						       fieldType == Internal.PartnerService.fieldType.currency ||
						       fieldType == Internal.PartnerService.fieldType.percent;
					case SqlAggregationType.Max:
					case SqlAggregationType.Min:
					case SqlAggregationType.Count:
						return !(     fieldType == Internal.PartnerService.fieldType.base64 ||
						              fieldType == Internal.PartnerService.fieldType.boolean ||
						              fieldType == Internal.PartnerService.fieldType.time ||
						              fieldType == Internal.PartnerService.fieldType.address ||
						              fieldType == Internal.PartnerService.fieldType.anyType ||
						              fieldType == Internal.PartnerService.fieldType.encryptedstring ||
						              fieldType == Internal.PartnerService.fieldType.location || 
						              fieldType == Internal.PartnerService.fieldType.multipicklist);
					default:
						throw new NotSupportedException(string.Format("SqlAggregationType '{0}' is not supported.", type));
				}
			}
		}
		
		/// <summary>
		/// When partial is false, one pass runs and null means the query is unsupported. When
		/// partial is true, only a single-table FROM is tried. The select is cloned so the caller's
		/// WHERE stays intact. If the first pass fails, WHERE is removed, the rewriter is Reset and
		/// one more pass runs. Joined selects in partial mode return null.
		/// </summary>
		internal static SqlSelect Transform(IServiceMetadata metadata, SqlSelect select, bool partial)
		{
			if (!partial)
			{
				using (Rewriter rewriter = new Rewriter(metadata))
				{
					return (SqlSelect)select.Accept(rewriter);
				}
			}
			if (select.From.Type == SqlNodeType.Table)
			{
				SqlSelect complexSelect = (SqlSelect)select.Clone();
				using (Rewriter rewriter = new Rewriter(metadata))
				{
					for (;;)
					{
						SqlSelect result = (SqlSelect)complexSelect.Accept(rewriter);
						if (result != null)
							return result;
						if (complexSelect.Where != null)
						{
							complexSelect.Where = null;
							rewriter.Reset();
						}
						else
							break;
					}
				}
			}
			return null;
		}
	}
}
