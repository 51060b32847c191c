/*
 * Turns a parsed SELECT or UNION into an executable operation. When the derived class's Transform
 * accepts the statement, it runs as one remote query. Otherwise it runs locally: rows from each
 * referenced table are copied into temporary tables in the service cache, and the rewritten
 * statement runs there. Prepare chooses the path at construction. CreateLocalOperation builds a
 * pre-operation (drop, create and fill per table) and a post-operation (drops); Execute runs the
 * pre-operation before the main query, and Dispose runs the post-operation. Nested classes
 * bulk-fill the temporary tables and build result sets for aggregate, static-row and native
 * queries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;

namespace Devart.Connectivity.Sql
{
    using Devart.Connectivity.Sql.Expressions;

    /// <summary>
    /// Base for a connector's select operations. Derived classes decide what can be sent remotely
    /// (Transform, TransformPartial) and how to run it (CreateRemoteOperation,
    /// CreateNativeResultSet).
    /// </summary>
    internal abstract class SelectOperation<TService, TQuery> : ServiceOperation<TService>, ISqlOperation
        where TService : ISqlConnectorService
    {
        /// <summary>
        /// Set only on the local path. It is a batch of per-table batches (drop, create, fill) and
        /// runs at the start of every cache-path Execute.
        /// </summary>
        private IOperation preOperation = null;
        /// <summary>
        /// The operation that Execute delegates to: either a remote operation or a cache operation
        /// over the temporary tables. Prepare assigns it in every branch that does not throw.
        /// </summary>
        private ISqlOperation mainOperation = null;
        /// <summary>
        /// Batch of DROP TABLE operations for the temporary tables. Dispose executes it before
        /// disposing it, so the tables are removed when this operation is released.
        /// </summary>
        private IOperation postOperation = null;
        /// <summary>
        /// True whenever mainOperation runs in the cache, either because the statement references
        /// no objects or because a local plan was built.
        /// </summary>
        private bool useCache = false;
        /// <summary>
        /// Created on first use by the SelectExtractor property unless a derived class assigns one
        /// first.
        /// </summary>
        protected ISelectExtractor selectExtractor = null;

        /// <summary>
        /// Returns a statement the remote side can run in full, or null. On null, Prepare falls
        /// back to the local plan, or throws when the cache is bypassed. It is also applied to a
        /// single-table primary-key select in CreateLocalOperation.
        /// </summary>
        protected abstract Devart.Connectivity.Sql.Expressions.SqlSelect Transform(SqlSelect statement);
        /// <summary>
        /// Produces the per-table remote fetch for the general local plan. A null result makes
        /// CreateLocalOperation throw LocalSQLEngineException.
        /// </summary>
        protected abstract Devart.Connectivity.Sql.Expressions.SqlSelect TransformPartial(SqlSelect statement);
        protected abstract ISqlOperation CreateRemoteOperation(SqlSelect statement);

        /// <summary>
        /// Both constructors reject a null statement and do all planning in Prepare, so a
        /// constructed instance already has its main operation. Passing bypassCache forbids any
        /// plan that runs in the cache.
        /// </summary>
        public SelectOperation(TService service, Devart.Connectivity.Sql.Expressions.SqlSelect statement, bool bypassCache, IServiceMetadata metadata = null)
            : base(service, metadata)
        {
            if (statement == null)
                throw new ArgumentNullException("statement");

            this.Prepare(statement, bypassCache);
        }

        public SelectOperation(TService service, SqlUnion statement, bool bypassCache, IServiceMetadata metadata = null)
            : base(service, metadata)
        {
            if (statement == null)
                throw new ArgumentNullException("statement");

            this.Prepare(statement, bypassCache);
        }

        /// <summary>
        /// Fallback for the single-table local plan when no primary-key select could be
        /// transformed. The default null sends CreateLocalOperation to the general extractor.
        /// </summary>
        protected virtual SqlSelect TransformPartialOriginal(SqlSelect statement)
        {
            return null;
        }

        /// <summary>
        /// Every object referenced by the statement must pass this check. Prepare throws
        /// DoesNotSupportSelectError for the first object that fails.
        /// </summary>
        protected virtual bool CanQuery(IMetadataObject mdObject)
        {
            return mdObject.Queryable;
        }

        protected virtual ISelectExtractor SelectExtractor
        {
            get
            {
                if (selectExtractor == null)
                    selectExtractor = new SelectExtractor();
                return selectExtractor;
            }
        }

        /// <summary>
        /// Pre-operation and main operation are disposed first. The post-operation is then executed
        /// inside its using block, so its drops run and it is disposed even if a drop throws.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (preOperation != null)
                {
                    preOperation.Dispose();
                    preOperation = null;
                }

                mainOperation.Dispose();
                mainOperation = null;

                if (postOperation != null)
                {
                    using (postOperation)
                    {
                        postOperation.Execute();
                    }
                    postOperation = null;
                }
            }
            base.Dispose(disposing);
        }

        public override IResultSet Execute(IParameters parameters = null)
        {
            return Execute(parameters, SqlOperationBehavior.Default);
        }

        /// <summary>
        /// Parameter preparation runs on both paths. Only the cache path gets a copied parameter
        /// set, because the temporary tables hold values converted the same way as the copy.
        /// </summary>
        public IResultSet Execute(IParameters parameters = null, SqlOperationBehavior behavior = SqlOperationBehavior.Default)
        {
            OperationUtilities.PrepareParameters(parameters, Service.UtcDates);

            if (useCache)
            {
                if (preOperation != null)
                {
                    // For SchemaOnly, every fill step is disabled, so the temporary tables are
                    // still dropped and created but stay empty. A later default call re-enables
                    // the fill steps.
                    if (preOperation is BatchOperation)
                    {
                        foreach (var tableBatch in (preOperation as BatchOperation).Operations.OfType<BatchOperation>())
                            foreach (var fillOp in tableBatch.Operations.OfType<FillCacheBulkOperation>())
                                fillOp.Disable = behavior == SqlOperationBehavior.SchemaOnly;
                    }

                    preOperation.Execute(parameters);
                }

                // Each parameter is re-added with the same name and type. When the service does
                // not use UTC dates, DateTime values typed DateTime or DateTime2 are shifted with
                // ToLocalTime, matching LocalDateBulkParameters. Example: a UTC value of 12:00 in
                // a +02:00 zone becomes 14:00.
                Parameters localParameters = null;
                if (parameters != null)
                {
                    localParameters = new Parameters();
                    foreach (var param in parameters)
                    {
                        localParameters.Add(param.Name, param.DbType, null);
                        if (!Service.UtcDates && (param.Value is DateTime) && ((param.DbType == DbType.DateTime) || (param.DbType == DbType.DateTime2)))
                            localParameters[param.Name].Value = ((DateTime)param.Value).ToLocalTime();
                        else
                            localParameters[param.Name].Value = param.Value;
                    }
                }
                return WatchResultSet(mainOperation.Execute(localParameters, behavior));
            }
            else
                return mainOperation.Execute(parameters, behavior);
        }

        private Exception StatementCannotBeExecuted()
        {
            return new LocalSQLEngineException();
        }

        private void Prepare(SqlNode statement, bool bypassCache)
        {
            // An empty result means the statement touches no metadata object, so it can only be
            // evaluated by the cache engine. With bypassCache that is an error.
            var usedObjects = ObjectCollector.Perform(Metadata, statement);
            if (usedObjects == null || usedObjects.Length == 0)
            {
                if (bypassCache)
                    throw StatementCannotBeExecuted();
                else
                {
                    useCache = true;
                    mainOperation = Service.Cache.CreateOperation(statement);
                }
            }
            else
            {
                for (int i = 0; i < usedObjects.Length; i++)
                    if (!CanQuery(usedObjects[i]))
                        throw DoesNotSupportSelectError(usedObjects[i].Name);

                // Aliases are resolved and the tree normalized before dispatch on node type. Only
                // Select and Union nodes are handled; anything else throws.
                statement = AliasResolver.Perform(Metadata, statement);
                statement = SelectNormalizer.Normalize(statement);

                if (statement.Type == SqlNodeType.Select)
                {
                    // Remote execution is tried first. A null from Transform means a local plan is
                    // built, unless the cache is bypassed.
                    var transformed = Transform(statement as SqlSelect);
                    if (transformed != null)
                        mainOperation = CreateRemoteOperation(transformed);
                    else
                    {
                        if (!bypassCache)
                            mainOperation = CreateLocalOperation(statement, usedObjects);
                        else
                            throw StatementCannotBeExecuted();
                    }
                }
                else if (statement.Type == SqlNodeType.Union)
                {
                    // A UNION is never sent remotely. It always needs the local plan.
                    if (!bypassCache)
                        mainOperation = CreateLocalOperation(statement, usedObjects);
                    else
                        throw StatementCannotBeExecuted();
                }
                else
                    throw StatementCannotBeExecuted();
            }
        }

        /// <summary>
        /// Sets useCache, builds one temporary table per extracted select, stores the pre and post
        /// batches in fields, and returns a cache operation over the rewritten statement.
        /// </summary>
        private ISqlOperation CreateLocalOperation(SqlNode statement, IMetadataObject[] usedObjects)
        {
            useCache = true;
            Dictionary<string, IMetadataObject> tempTables = null;
            var preOps = new List<IOperation>();
            var postOps = new List<IOperation>();

            var remoteTables = new List<IMetadataObject>(usedObjects.Length);
            for (int i = 0; i < usedObjects.Length; i++)
            {
                remoteTables.Add(usedObjects[i]);
            }

            if (remoteTables != null)
            {
                List<SqlSelect> selects = new List<SqlSelect>();
                bool makeSelects = true;
                // Shortcut for a single-table SELECT. The column list is narrowed first. If a
                // primary-key select passes Transform, or TransformPartialOriginal returns one,
                // that select is used as is and TransformPartial is skipped.
                if (usedObjects.Length == 1 && statement.Type == SqlNodeType.Select)
                {
                    var selectColumns = ExtractColumns(statement as SqlSelect, usedObjects[0]);
                    var selectPK = ExtractByPrimaryKey(selectColumns, usedObjects[0]);
                    if (selectPK != null)
                        selectPK = Transform(selectPK);
                    if (selectPK == null)
                    {
                        selectPK = TransformPartialOriginal(selectColumns);
                    }
                    if (selectPK != null)
                    {
                        selects.Add(selectPK);
                        makeSelects = false;
                    }
                }
                // General case: the extractor returns one select per remote table. Each one is
                // made remote-ready by TransformPartial in the loop below.
                if (makeSelects)
                    selects = SelectExtractor.Extract(Metadata, statement, remoteTables);

                bool caseSensitiveNames = ((ServiceMetadataBase)Metadata).CaseSensitiveNames;
                var tempTableNames = new Dictionary<string, string>(usedObjects.Length);
                // Each temporary table is named after its source plus a 32-hex-digit GUID (format
                // "N"), e.g. Orders becomes "Orders_" followed by 32 hex digits. The map key is
                // upper-cased when names are case-insensitive, so TableNameReplacer can match any
                // spelling.
                for (int i = 0; i < selects.Count; i++)
                {
                    SqlSelect origSelect = selects[i];
                    var table = origSelect.From as SqlTable;
                    string tempName = table.Name + "_" + System.Guid.NewGuid().ToString("N");
                    tempTableNames[caseSensitiveNames ? table.Name : table.Name.ToUpper()] = tempName;

                    var mdObject = Metadata.GetObject(table.Name);
                    SqlSelect select;
                    if (makeSelects)
                    {
                        select = TransformPartial(origSelect);
                        if (select == null)
                            throw StatementCannotBeExecuted();
                    }
                    else
                        select = origSelect;
                    // Columns are aliased c0, c1, … in select order. The insert statement names
                    // its parameters by alias and LocalDateBulkParameters names them by Alias ??
                    // Name, so fetched values bind by these aliases.
                    for (int j = 0; j < select.Columns.Count; j++)
                    {
                        select.Columns[j].Alias = "c" + j.ToString();
                    }

                    // Separate drop operations are created for before and after. The drop before
                    // creation removes a table with the same name if one exists.
                    var preCreate = Service.Cache.CreateOperation(CreateTempTableDeclarationStatement(select, tempName));
                    var preDrop = Service.Cache.CreateOperation(new SqlDropTable(tempName));
                    var postDrop = Service.Cache.CreateOperation(new SqlDropTable(tempName));

                    var selectOp = CreateRemoteOperation(select);
                    var insertOp = Service.Cache.CreateOperation(CreateTempTableInsertStatement(select, mdObject, tempName));

                    var cacheFillOp = new FillCacheBulkOperation(selectOp, insertOp, Service.UtcDates);

                    // Steps run in this order: drop, create, then fill from the remote select.
                    var preOp = new BatchOperation(true, preDrop, preCreate, cacheFillOp);
                    preOps.Add(preOp);
                    postOps.Add(postDrop);
                }

                // Rewrites table references to the temporary names. tempTables maps each temporary
                // name back to the original metadata object so the cache can describe its columns.
                statement = TableNameReplacer.Perform(statement, tempTableNames, Service.UtcDates, caseSensitiveNames);

                tempTables = new Dictionary<string, IMetadataObject>();
                foreach (var table in tempTableNames)
                    tempTables[table.Value] = Metadata.GetObject(table.Key);
            }

            if (preOps.Count > 0)
                preOperation = new BatchOperation(false, preOps.ToArray());
            if (postOps.Count > 0)
                postOperation = new BatchOperation(false, postOps.ToArray());
            return Service.Cache.CreateOperation(statement, tempTables);
        }

        protected virtual SqlSelect ExtractByPrimaryKey(SqlSelect select, IMetadataObject mdObject)
        {
            return SelectExtractor.ExtractByPrimaryKey(select, mdObject);
        }

        /// <summary>
        /// If the collector finds no columns, the primary-key fields are added, or the first field
        /// when there is none. This guarantees the temporary table has at least one column. An
        /// object with no fields makes First throw.
        /// </summary>
        protected virtual SqlSelect ExtractColumns(SqlSelect select, IMetadataObject mdObject)
        {
            var newSelect = SelectExtractor.CollectColumns(Metadata, select, mdObject);
            if (!newSelect.HasColumns)
            {
                var pkList = mdObject.Fields.Where(x => x.Primary).ToList();
                if (pkList.Count == 0)
                    pkList.Add(mdObject.Fields.First());
                foreach (var pk in pkList)
                {
                    SqlColumn pkColumn = new SqlColumn();
                    pkColumn.Name = pk.Name;
                    pkColumn.ColumnType = OperationUtilities.DbTypeToSqlType(pk.DbType);
                    pkColumn.TableName = mdObject.Name;
                    newSelect.AddColumn(pkColumn);
                }
            }
            return newSelect;
        }

        /// <summary>
        /// Each column takes its SQL type from the select column and its length, precision and
        /// scale from the metadata field of the same name. No column is declared unique.
        /// </summary>
        private SqlTableDeclaration CreateTempTableDeclarationStatement(SqlSelect select, string tempTableName)
        {
            var mdObject = Metadata.GetObject((select.From as SqlTable).Name);
            var result = new SqlTableDeclaration(tempTableName);
            foreach (SqlColumn column in select.Columns)
            {
                var mdField = mdObject.GetField(column.Name);
                result.ColumnDeclarations.Add(new SqlColumnDeclaration(column.Name, column.ColumnType, false, false)
                {
                    Length = mdField.Length,
                    Precision = mdField.Precision,
                    Scale = mdField.Scale,
                    Unique = false
                });
            }
            return result;
        }

        /// <summary>
        /// Target columns use the original names. Values are parameters named by alias (c0, c1, …),
        /// typed from the metadata field's DbType, so each bulk row binds by alias.
        /// </summary>
        private SqlInsert CreateTempTableInsertStatement(SqlSelect select, IMetadataObject mdObject, string tempTableName)
        {
            var result = new SqlInsert();
            result.Table = new SqlTable(tempTableName);
            for (int i = 0; i < select.Columns.Count; i++)
            {
                var col = select.Columns[i];
                var mdField = mdObject.GetField(col.Name);
                string name = col.Alias ?? col.Name;

                result.AddColumn(new SqlColumn()
                {
                    Name = col.Name,
                    ColumnType = col.ColumnType
                });

                result.AddValue(new SqlParameter(name, OperationUtilities.DbTypeToSqlType(mdField.DbType)));
            }
            return result;
        }

        /// <summary>
        /// Thrown by Prepare for a referenced object that fails CanQuery.
        /// </summary>
        protected static Exception DoesNotSupportSelectError(string name)
        {
            return new InvalidOperationException(string.Format("Table '{0}' does not support SELECT statement.", name));
        }

        /// <summary>
        /// Defers CreateResultSet until Execute. CreateResultSet uses it as the foreign operations
        /// of an aggregate result set. Dispose drops the query, metadata and field references.
        /// </summary>
        sealed private class QueryRemoteOperation : OperationBase
        {
            private SelectOperation<TService, TQuery> operation;
            private TService service;
            private QueryBase query;
            private IMetadataObject mdObject;
            private FieldInfoCollection fields;

            internal QueryRemoteOperation(SelectOperation<TService, TQuery> operation, QueryBase query,
                IMetadataObject mdObject, FieldInfoCollection fields)
            {
                this.operation = operation;
                this.service = operation.Service;

                this.mdObject = mdObject;
                this.fields = fields;
                this.query = query;
            }

            public override IResultSet Execute(IParameters parameters = null)
            {
                return operation.CreateResultSet(service, mdObject, fields, query, parameters);
            }

            protected override void Dispose(bool disposing)
            {
                if (disposing)
                {
                    mdObject = null;
                    query = null;
                    fields = null;
                }
            }
        }

        /// <summary>
        /// Chooses the result set by query kind, recursing for the base query of an aggregate. The
        /// base query gets the requested fields plus any link key fields not already present,
        /// compared case-insensitively. Each foreign query gets the subset of those fields named in
        /// ForeignFields. Example: fields {Name}, LinkKeyFields {Id}, ForeignFields {Id} gives a
        /// base query over {Name, Id} and foreign queries over {Id}.
        /// </summary>
        public ResultSetBase CreateResultSet(TService service, IMetadataObject mdObject,
            FieldInfoCollection fields, QueryBase query, IParameters parameters)
        {
            if (query is AggregateQuery)
            {
                var aggregateQuery = query as AggregateQuery;

                FieldInfoCollection extFields = new FieldInfoCollection();
                foreach (FieldInfo field in fields)
                    extFields.Add(field);

                var levelFields = new FieldInfoCollection();
                foreach (var keyField in mdObject.Fields.Where(f => aggregateQuery.LinkKeyFields.Any(key => string.Equals(key, f.Name, StringComparison.InvariantCultureIgnoreCase))))
                {
                    if (!extFields.Any(f => string.Equals(keyField.Name, f.Name, StringComparison.InvariantCultureIgnoreCase)))
                        extFields.Add(new FieldInfo(keyField));
                }
                extFields.Lock();

                foreach (var f in extFields.Where(f => aggregateQuery.ForeignFields.Any(foreign => string.Equals(foreign, f.Name, StringComparison.InvariantCultureIgnoreCase))))
                    levelFields.Add(f);
                levelFields.Lock();

                IOperation[] foreignOperations = aggregateQuery.ForeignQueries.Select(foreignQuery => new QueryRemoteOperation(this, foreignQuery, mdObject, levelFields)).ToArray();
                var result = new AggregateResultSet(mdObject, fields,
                    CreateResultSet(service, mdObject, extFields, aggregateQuery.BaseQuery, parameters),
                    aggregateQuery.LinkKeyFields, foreignOperations, parameters, aggregateQuery.IgnoreJoinError, aggregateQuery.OuterJoinMode,
                    aggregateQuery.FindJustFirstRow, 0);
                // A limit is applied only when the aggregate query defines one.
                if (aggregateQuery.Limit.HasValue)
                    result.Limit = aggregateQuery.Limit.Value;
                return result;
            }
            else if (query is StaticRowsQuery)
                return new StaticRowsResultSet((StaticRowsQuery)query, fields, parameters, 0);
            else
                return CreateNativeResultSet(service, mdObject, fields, query, parameters);
        }

        /// <summary>
        /// Throws NotSupportedException by default. Derived classes must override it to handle any
        /// query that is neither aggregate nor static rows.
        /// </summary>
        protected virtual ResultSetBase CreateNativeResultSet(TService service, IMetadataObject mdObject,
            FieldInfoCollection fields, QueryBase query, IParameters parameters)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Pipes the rows of a remote select into a cache insert with one BulkExecute call. The
        /// select's result set is disposed when the insert completes or throws.
        /// </summary>
        sealed private class FillCacheBulkOperation : OperationBase
        {
            private IOperation selectOperation = null;
            private IOperation insertOperation = null;
            private bool utcDates;

            internal FillCacheBulkOperation(IOperation selectOperation, IOperation insertOperation, bool utcDates)
            {
                this.selectOperation = selectOperation;
                this.insertOperation = insertOperation;
                this.utcDates = utcDates;
            }

            public override IResultSet Execute(IParameters parameters = null)
            {
                // Disable is set by SelectOperation.Execute for SchemaOnly calls. A zero-row
                // statistics result is then returned without querying the remote side.
                if (Disable)
                    return new StatisticsResultSet(0);
                else
                {
                    using (var selResultSet = selectOperation.Execute(parameters))
                    {
                        // For a service without UTC dates, LocalDateBulkParameters shifts fetched
                        // dates to local time, matching the parameter copy in Execute.
                        if (utcDates)
                            return insertOperation.BulkExecute(new BulkParameters(selResultSet));
                        else
                            return insertOperation.BulkExecute(new LocalDateBulkParameters(selResultSet));
                    }
                }
            }

            public bool Disable { get; set; }

            /// <summary>
            /// Both operations are disposed together, and the null check on selectOperation guards
            /// against a second Dispose.
            /// </summary>
            protected override void Dispose(bool disposing)
            {
                if (disposing)
                {
                    if (selectOperation != null)
                    {
                        selectOperation.Dispose();
                        insertOperation.Dispose();
                        selectOperation = null;
                        insertOperation = null;
                    }
                }
            }
        }

        /// <summary>
        /// Holds one parameter per result field, named Alias ?? Name. Each call to Next reads the
        /// next row into those parameters and returns false when the rows run out.
        /// </summary>
        sealed private class LocalDateBulkParameters : Parameters, IBulkParameters
        {
            private IResultSet resultSet;

            internal LocalDateBulkParameters(IResultSet resultSet)
            {
                this.resultSet = resultSet;

                foreach (var field in resultSet.FieldsInfo)
                    Add(field.Alias ?? field.Name, field.DbType, null);
            }

            public bool Next()
            {
                // Values are assigned by the name the result set reports for each ordinal, so that
                // name must match the name used when the parameter was added.
                if (resultSet.Read())
                {
                    for (int i = 0; i < resultSet.FieldCount; i++)
                    {
                        // Database nulls become null parameter values. DateTime or DateTime2
                        // values are shifted to local time, and all other values are copied
                        // unchanged.
                        if (resultSet.IsDBNull(i))
                            this[resultSet.GetName(i)].Value = null;
                        else
                        {
                            var value = resultSet.GetValue(i);
                            if ((resultSet.FieldsInfo[i].DbType == DbType.DateTime || resultSet.FieldsInfo[i].DbType == DbType.DateTime2) && value is DateTime)
                                value = ((DateTime)value).ToLocalTime();
                            this[resultSet.GetName(i)].Value = value;
                        }
                    }
                    return true;
                }
                else
                    return false;
            }
        }

        /// <summary>
        /// Base for remote selects. It resolves the target metadata object from the FROM clause and
        /// describes the selected fields.
        /// </summary>
        protected abstract class RemoteOperationBase : ServiceRemoteOperation<TService, TQuery, Devart.Connectivity.Sql.Expressions.SqlSelect>
        {
            public RemoteOperationBase(TService service, Devart.Connectivity.Sql.Expressions.SqlSelect statement)
                : base(service, statement)
            {
            }

            /// <summary>
            /// The target is the leftmost table of the FROM tree, as found by GetSqlTable.
            /// </summary>
            protected override IMetadataObject GetObject(SqlSelect statement)
            {
                var sqlTable = GetSqlTable(statement.From);
                return Metadata.GetObject(sqlTable.Name);
            }
            
            /// <summary>
            /// Plain columns are described from their own table's metadata, looked up by TableName
            /// when it is not the target. Aggregate columns get a read-only expression field named
            /// after the aggregation type and carrying the column alias. Other expression columns
            /// are skipped, so the result can hold fewer fields than the select has columns.
            /// </summary>
            protected override FieldInfoCollection DescribeFields(IMetadataObject mdObject, SqlSelect statement)
            {
                var result = new FieldInfoCollection();
                for (int i = 0; i < statement.Columns.Count; i++)
                {
                    if (!statement.Columns[i].IsExpression)
                    {
                        FieldInfo fieldInfo;
                        if (statement.Columns[i].TableName == mdObject.Name)
                            fieldInfo = OperationUtilities.DescribeField(mdObject, statement.Columns[i]);
                        else
                            fieldInfo = OperationUtilities.DescribeField(mdObject.Metadata.GetObject(statement.Columns[i].TableName), statement.Columns[i]);
                        result.Add(fieldInfo);
                    }
                    else if (statement.Columns[i].Expression.Type == SqlNodeType.AggregateFunction)
                    {
                        var fieldInfo = new FieldInfo();
                        fieldInfo.IsExpression = true;
                        fieldInfo.IsReadOnly = true;
                        var aggFunc = (SqlAggregateFunction)statement.Columns[i].Expression;
                        fieldInfo.DbType = GetAggFuncDbType(Metadata, aggFunc);
                        fieldInfo.Alias = statement.Columns[i].Alias;
                        fieldInfo.Name = aggFunc.AggregationType.ToString();
                        result.Add(fieldInfo);
                    }
                }
                result.Lock();
                return result;
            }

            /// <summary>
            /// COUNT is always Int64, AVG Double; MIN, MAX and SUM take the type of their argument column,
            /// which must be a plain column.
            /// </summary>
            protected static DbType GetAggFuncDbType(IServiceMetadata metadata, SqlAggregateFunction func)
            {
                switch (func.AggregationType)
                {
                    case SqlAggregationType.Count:
                        return DbType.Int64;

                    case SqlAggregationType.Avg:
                        return DbType.Double;

                    case SqlAggregationType.Min:
                    case SqlAggregationType.Max:
                    case SqlAggregationType.Sum:
                        // For MIN, MAX and SUM, the argument's table and field are looked up in
                        // metadata by the column's TableName and Name.
                        var column = (SqlColumn)func.Argument;
                        var mdObject = metadata.GetObject(column.TableName);
                        var mdField = mdObject.GetField(column.Name);
                        return mdField.DbType;

                    // Any other aggregation type is rejected with InvalidOperationException.
                    default:
                        throw new InvalidOperationException(String.Format("Unsupported AggregationType '{0}'", func.AggregationType));
                }
            }

            /// <summary>
            /// Follows the left side of joins recursively, e.g. (A JOIN B) JOIN C yields A. Any
            /// other node type yields null.
            /// </summary>
            protected static SqlTable GetSqlTable(SqlNode from)
            {
                if (from.Type == SqlNodeType.Table)
                    return from as SqlTable;
                else if (from.Type == SqlNodeType.Join)
                    return GetSqlTable((from as SqlJoin).Left);
                else
                    return null;
            }
        }
    }
}
