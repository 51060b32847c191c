using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Devart.Connectivity;
using Devart.Connectivity.Sql;
using Devart.Connectivity.Sql.Expressions;
using Devart.Data.Internal.PartnerService;

namespace Devart.Data.Salesforce
{
  /// <summary>
  /// A SELECT (or UNION) over Salesforce. What SelectTransformer accepts goes to the service as
  /// one SOQL query (query, or queryAll with deleted rows); the rest runs in the local engine over
  /// rows that partial SOQL queries fetch. With optimizeQuery a plain query over an object with Id
  /// reads in chunks ordered by Id (ChunkedRemoteResultSet).
  /// </summary>
  internal sealed class SalesforceSelectOperation : SelectOperation<ISalesforceService, SoqlQuery>
  {
    private readonly bool queryAll;
    private readonly bool optimizeQuery;
    private readonly bool bulkQuery;

    internal SalesforceSelectOperation(ISalesforceService service, SqlSelect statement, bool bypassCache, bool queryAll, bool optimizeQuery, bool bulkQuery)
      : base(service, statement, bypassCache)
    {
      this.queryAll = queryAll;
      this.optimizeQuery = optimizeQuery;
      this.bulkQuery = bulkQuery;
    }

    internal SalesforceSelectOperation(ISalesforceService service, SqlUnion statement, bool bypassCache, bool queryAll, bool optimizeQuery, bool bulkQuery)
      : base(service, statement, bypassCache)
    {
      this.queryAll = queryAll;
      this.optimizeQuery = optimizeQuery;
      this.bulkQuery = bulkQuery;
    }

    protected override SqlSelect Transform(SqlSelect statement)
    {
      return SelectTransformer.Transform(Metadata, statement, false);
    }

    protected override SqlSelect TransformPartial(SqlSelect statement)
    {
      return SelectTransformer.Transform(Metadata, statement, true);
    }

    protected override SqlSelect TransformPartialOriginal(SqlSelect statement)
    {
      return SelectTransformer.Transform(Metadata, statement, true);
    }

    protected override ISqlOperation CreateRemoteOperation(SqlSelect statement)
    {
      return new RemoteOperation(this, statement);
    }

    protected override ResultSetBase CreateNativeResultSet(ISalesforceService service, IMetadataObject mdObject,
      FieldInfoCollection fields, QueryBase query, IParameters parameters)
    {
      var soql = (SoqlQuery)query;
      string text = soql.Format(parameters);
      QueryResult result = queryAll ? service.QueryAll(text) : service.Query(text);
      return new RemoteResultSet(service, (SalesforceMetadataObject)mdObject, fields, soql.FieldToRelation, result);
    }

    private sealed class RemoteOperation : RemoteOperationBase
    {
      private readonly SalesforceSelectOperation owner;

      internal RemoteOperation(SalesforceSelectOperation owner, SqlSelect statement)
        : base(owner.Service, statement)
      {
        this.owner = owner;
      }

      protected override IResultSet ExecuteRemote(IParameters parameters)
      {
        parameters = parameters ?? new Parameters();
        if (owner.optimizeQuery && CanChunk(Statement, MdObject))
          return ExecuteChunked(parameters);
        var query = SoqlGenerator.Perform(MdObject, Statement, parameters);
        // With bulkQuery a simple query runs as a Bulk API v1 query job (CSV results, read by
        // position); the Bulk API has no queryAll job here, so that stays a plain query.
        if (owner.bulkQuery && !owner.queryAll && BulkQueryAnalyzer.CanUseBulk(Statement, MdObject))
          return new BulkQueryResultSet_Csv(Service, Fields, ((SalesforceMetadataObject)MdObject).ApiName, ((SoqlQuery)query).Format(parameters));
        return owner.CreateResultSet(Service, MdObject, Fields, query, parameters);
      }

      /// <summary>
      /// Chunks need the Id order and a LIMIT of their own, so only plain queries over an object
      /// with Id are read in chunks.
      /// </summary>
      private static bool CanChunk(SqlSelect statement, IMetadataObject mdObject)
      {
        var id = mdObject.FieldExists("Id") ? mdObject.GetField("Id") : null;
        return id != null && id.Primary && id.Filterable && id.Sortable && statement.From is SqlTable &&
          !statement.HasGroupBy && !statement.HasOrderBy && statement.Having == null && statement.Limit == null &&
          !statement.Columns.Any(c => c.IsExpression);
      }

      private IResultSet ExecuteChunked(IParameters parameters)
      {
        var chunkParameters = new Parameters();
        foreach (var parameter in parameters)
          chunkParameters.Add(parameter.Name, parameter.DbType, parameter.Value);
        chunkParameters.Add(ChunkedRemoteResultSet.LastIdParam, DbType.String, null);
        chunkParameters.Add(ChunkedRemoteResultSet.LimitParam, DbType.Int32, ChunkedRemoteResultSet.MaxChunkSize);

        var first = (SoqlQuery)SoqlGenerator.Perform(MdObject, ChunkSelect(false), chunkParameters);
        var next = (SoqlQuery)SoqlGenerator.Perform(MdObject, ChunkSelect(true), chunkParameters);
        var result = ChunkedRemoteResultSet.ServiceQuery(Service, first, owner.queryAll, chunkParameters);
        return new ChunkedRemoteResultSet(Service, (SalesforceMetadataObject)MdObject, Fields, first.FieldToRelation,
          chunkParameters, result, next, owner.queryAll);
      }

      /// <summary>
      /// The statement ordered by Id with LIMIT :limit, and for the next chunks Id &gt; :lastId.
      /// </summary>
      private SqlSelect ChunkSelect(bool afterLastId)
      {
        var select = (SqlSelect)Statement.Clone();
        var id = MdObject.GetField("Id");
        Func<SqlColumn> idColumn = () => new SqlColumn { Name = id.Name, TableName = MdObject.Name, ColumnType = SqlDataType.String };
        if (afterLastId)
        {
          SqlNode condition = new SqlBinary(BinaryOperation.GreaterThan, idColumn(), new SqlParameter(ChunkedRemoteResultSet.LastIdParam, SqlDataType.String));
          select.Where = select.Where == null ? condition : new SqlBinary(BinaryOperation.And, select.Where, condition);
        }
        select.AddOrderBy(idColumn(), true);
        select.Limit = new SqlLimit { Count = new SqlParameter(ChunkedRemoteResultSet.LimitParam, SqlDataType.Int32) };
        return select;
      }
    }
  }
}
