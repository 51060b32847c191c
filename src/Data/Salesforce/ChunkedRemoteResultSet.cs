/*
 * Reads a large query in chunks. Each chunk is the chunk query run with a row limit and the Id of
 * the last row already read, and a new chunk is requested once the current one is used up. Read
 * tracks the row count and the last Id, QueryNext decides when to start the next chunk, and
 * ServiceQuery halves the limit when a query times out.
 */
using Devart.Connectivity;
using Devart.Data.Internal.PartnerService;

namespace Devart.Data.Salesforce
{
  internal sealed class ChunkedRemoteResultSet: RemoteResultSet
  {
    internal const int MaxChunkSize = 100000;
    internal const int MinChunkSize = 5000;
    internal const string LastIdParam = ":lastId";
    internal const string LimitParam = ":limit";

    private IParameters parameters;
    private bool queryAll;
    private SoqlQuery chunkSoql;
    private string lastId;
    private int readCount;

    internal ChunkedRemoteResultSet(ISalesforceService service, SalesforceMetadataObject mdObject,
      Devart.Connectivity.FieldInfoCollection fields, string[] fieldToRelation, IParameters parameters, QueryResult queryResult,
      SoqlQuery chunkSoql, bool queryAll)
      : base(service, mdObject, fields, fieldToRelation, queryResult)
    {
      this.parameters = parameters;
      this.queryAll = queryAll;
      this.chunkSoql = chunkSoql;
    }

    public override bool Read()
    {
      bool result = base.Read();
      if (result)
      {
        readCount++;
        lastId = Current.Id;
      }
      return result;
    }

    protected override QueryResult QueryNext(QueryResult currentResult)
    {
      bool noRecords = false;
      QueryResult queryResult = null;
      try
      {
        queryResult = base.QueryNext(currentResult);
      }
      catch (SalesforceException ex)
      {
        // An invalid query locator is treated as the end of the current chunk rather than as an
        // error.
        if (!(noRecords = (ex.InnerException is InvalidQueryLocatorException)))
          throw;
      }

      // A chunk that returned exactly limit rows may have more, so the next chunk starts after
      // lastId; fewer rows means the data is exhausted. Example: with limit 5000, reading 5000
      // rows starts a new chunk.
      if (noRecords || ((queryResult == null || queryResult.records == null || queryResult.records.Length == 0) && readCount == (int)parameters[LimitParam].Value))
      {
        readCount = 0;
        parameters[LastIdParam].Value = lastId;
        queryResult = ServiceQuery(Service, chunkSoql, queryAll, parameters);
      }
      return queryResult;
    }

    internal static QueryResult ServiceQuery(ISalesforceService service, SoqlQuery query, bool queryAll, IParameters parameters)
    {
      int limit = (int)parameters[LimitParam].Value;
      while (true)
      {
        string soql = query.Format(parameters);
        try
        {
          if (queryAll)
            return service.QueryAll(soql);
          return service.Query(soql);
        }
        catch (SalesforceException ex)
        {
          // Example: 100000 halves to 50000, 25000, 12500 and 6250; at 6250 half is 3125, which is
          // not above 5000, so the timeout is rethrown. The reduced limit is written back, so
          // QueryNext compares against it.
          if (ex.InnerException is QueryTimeoutException && limit / 2 > MinChunkSize)
          {
            limit /= 2;
            parameters[LimitParam].Value = limit;
            continue;
          }
          throw;
        }
      }
    }
  }
}
