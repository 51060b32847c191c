/*
 * Exposes Salesforce query results as a forward-only data record. It pages through the results and
 * maps each output column to a value inside the current sObject. The constructor builds one
 * converter per column from its DbType, then one getter per column. It uses positional getters for
 * aggregate results, name-based getters when the main object has a junction id list field, and
 * index-path getters otherwise. Read moves within the current page and asks QueryNext for the next
 * page when the page runs out. Each typed accessor fetches the raw value through the column's
 * getter and then converts it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

using Devart.Data.Internal.PartnerService;

using Devart.Connectivity;

namespace Devart.Data.Salesforce
{
  internal class RemoteResultSet : ResultSetBase, IDataRecord
  {
    private ISalesforceService service;
    private QueryResult queryResult;
    /// <summary>
    /// Index into the current page's records. It starts at -1 so the first Read moves to 0, and no
    /// accessor may run before a successful Read.
    /// </summary>
    private int position;
    /// <summary>
    /// Number of records in the current page; Read resets it whenever a new page is fetched.
    /// </summary>
    private int count;

    /// <summary>
    /// Parallel to FieldsInfo: converters[i] and stringGetters[i] serve column i. Several columns
    /// may share one getter instance.
    /// </summary>
    private ConverterBase[] converters;
    private BaseStringGetter[] stringGetters;

    internal RemoteResultSet(ISalesforceService service, SalesforceMetadataObject mdObject, Connectivity.FieldInfoCollection fields, string[] fieldToRelation, QueryResult queryResult)
      : this(service, mdObject, fields, fieldToRelation, queryResult, 0)
    {
    }

    internal RemoteResultSet(ISalesforceService service, SalesforceMetadataObject mdObject, Connectivity.FieldInfoCollection fields, string[] fieldToRelation, QueryResult queryResult, int recordsAffected)
      : base(fields, recordsAffected)
    {
      this.service = service;
      this.queryResult = queryResult;
      this.position = -1;
      // A page whose records array is null counts as empty.
      this.count = queryResult.records != null ? queryResult.records.Length : 0;

      InitConverters();
      // Only the first record is inspected. An aggregate result gives every column a plain
      // positional getter, so column i reads element i.
      if (count > 0 && queryResult.records[0].type == "AggregateResult")
        InitStringGettersAggregate();
      else
      {
        // Named getters are used if at least one field of the main object is a junction id list
        bool namedMode = (mdObject != null) && FieldsInfo.Any(x => !x.IsExpression && x.Table == mdObject.Name && mdObject.GetField(x.Name).IsJunctionIdList);
        if (namedMode)
          InitNamedStringGetters(mdObject, fieldToRelation);
        else
          InitStringGetters(mdObject, fieldToRelation);
      }
    }

    /// <summary>
    /// Null once Eof holds; otherwise the record at the current position of the current page.
    /// </summary>
    internal sObject Current { get { return Eof ? null : queryResult.records[position]; } }

    protected ISalesforceService Service { get { return service; } }

    /// <summary>
    /// While the server reports more records, returns the next page fetched with the locator.
    /// Otherwise returns null, which Read treats as the end.
    /// </summary>
    protected virtual QueryResult QueryNext(QueryResult currentResult)
    {
      if (!queryResult.done)
      {
        return service.QueryMore(queryResult.queryLocator);
      }
      return null;
    }

    protected override void Dispose(bool disposing)
    {
      service = null;
      queryResult = null;
      converters = null;
      base.Dispose(disposing);
    }

    public override bool HasRows
    {
      // Looks only at the current page. After Read runs past the last page, queryResult is null
      // and this reports false.
      get { return queryResult != null && queryResult.records != null && queryResult.records.Length != 0; }
    }

    public override bool Eof
    {
      // True after Dispose, or once Read has run past the final page. A null page from QueryNext
      // also nulls queryResult, which makes this true.
      get { return queryResult == null || (position >= count && queryResult.done); }
    }

    public override bool Read()
    {
      // Example: with a page of 2 records, Read moves position to 0, then 1. At 2, it fetches the
      // next page and restarts at 0. If there is no next page, it sets position and count to 0 and
      // returns false.
      position++;
      if (position >= count)
      {
        queryResult = QueryNext(queryResult);
        if (queryResult == null || queryResult.records == null)
          position = count = 0;
        else
        {
          count = queryResult.records.Length;
          position = 0;
        }
      }
      return position < count;
    }

    /// <summary>
    /// Every typed accessor has this shape: the column's getter pulls the raw value from the
    /// current record, and the column's converter turns it into the requested type.
    /// </summary>
    public override bool GetBoolean(int i)
    {
      return converters[i].GetBoolean(GetValueInternal(i));
    }

    public override byte GetByte(int i)
    {
      return converters[i].GetByte(GetValueInternal(i));
    }

    public override long GetBytes(int i, long fieldOffset, byte[] buffer, int bufferoffset, int length)
    {
      throw new System.NotImplementedException();
    }

    public override char GetChar(int i)
    {
      return converters[i].GetChar(GetValueInternal(i));
    }

    public override long GetChars(int i, long fieldoffset, Char[] buffer, int bufferoffset, int length)
    {
      throw new System.NotImplementedException();
    }

    public override DateTime GetDateTime(int i)
    {
      return converters[i].GetDateTime(GetValueInternal(i));
    }

    public override decimal GetDecimal(int i)
    {
      return converters[i].GetDecimal(GetValueInternal(i));
    }

    public override double GetDouble(int i)
    {
      return converters[i].GetDouble(GetValueInternal(i));
    }

    public override float GetFloat(int i)
    {
      return converters[i].GetFloat(GetValueInternal(i));
    }

    public override Guid GetGuid(int i)
    {
      return converters[i].GetGuid(GetValueInternal(i));
    }

    public override short GetInt16(int i)
    {
      return converters[i].GetInt16(GetValueInternal(i));
    }

    public override int GetInt32(int i)
    {
      return converters[i].GetInt32(GetValueInternal(i));
    }

    public override long GetInt64(int i)
    {
      return converters[i].GetInt64(GetValueInternal(i));
    }

    public override string GetString(int i)
    {
      return converters[i].GetString(GetValueInternal(i));
    }

    public override object GetValue(int i)
    {
      return converters[i].GetValue(GetValueInternal(i));
    }

    public override bool IsDBNull(int i)
    {
      BaseStringGetter sg = stringGetters[i];
      // Asks the getter directly, without the converter, so null detection is up to each getter
      // kind.
      return sg.IsDBNull(queryResult.records[position]);
    }

    private object GetValueInternal(int i)
    {
      BaseStringGetter sg = stringGetters[i];
      return sg.Get(queryResult.records[position]);
    }

    /// <summary>
    /// Each column's converter is chosen only by the column's DbType.
    /// </summary>
    private void InitConverters()
    {
      converters = new ConverterBase[FieldsInfo.Count];

      for (int i = 0; i < FieldsInfo.Count; i++)
      {
        Connectivity.FieldInfo field = FieldsInfo[i];
        converters[i] = ConverterFactory.GetConverter(field.DbType);
      }
    }

    private void InitStringGettersAggregate()
    {
      stringGetters = new StringGetter[FieldsInfo.Count];

      // sIndex starts at -1 and is pre-incremented, so it always equals index.
      for (int index = 0, sIndex = -1; index < FieldsInfo.Count; index++)
      {
        stringGetters[index] = new StringGetter(++sIndex);
      }
    }

    /// <summary>
    /// Columns address record elements by name instead of by index. Table lookups and the
    /// duplicate-key map ignore case.
    /// </summary>
    private void InitNamedStringGetters(SalesforceMetadataObject mdObject, string[] fieldToRelation)
    {
      stringGetters = new BaseStringGetter[FieldsInfo.Count];

      Dictionary<string, BaseStringGetter> refDictionary = new Dictionary<string, BaseStringGetter>(StringComparer.OrdinalIgnoreCase);
      Dictionary<string, SalesforceMetadataObject> mdCache = new Dictionary<string, SalesforceMetadataObject>(StringComparer.OrdinalIgnoreCase);
      mdCache.Add(mdObject.Name, mdObject); // initialize mdCache with main query SalesforceMetadataObject

      for (int fldIndex = 0; fldIndex < FieldsInfo.Count; fldIndex++)
      {
        Connectivity.FieldInfo fldInfo = FieldsInfo[fldIndex];

        string relationType = (fieldToRelation != null) ? fieldToRelation[fldIndex] : null;

        // Metadata for a related table is fetched once per table name and reused for later columns
        // of that table.
        if (!mdCache.ContainsKey(fldInfo.Table))
          mdCache.Add(fldInfo.Table, (SalesforceMetadataObject)mdObject.Metadata.GetObject(fldInfo.Table));

        SalesforceMetadataField fldMeta = mdCache[fldInfo.Table].GetField(fldInfo.Name);
        string apiName = fldMeta.ApiName; // API Name of DataRecord field (ex: IsChild for getter name query.Account.0.IsChild)

        // RefDictionary key: DataRecord field name with ParentName (if exists) appended to it
        string key;
        // Example: relation Owner with API name Name gives key Owner.Name. A later column with the
        // same key reuses the first getter.
        if (!string.IsNullOrEmpty(relationType))
          key = relationType + "." + apiName;
        else
          key = apiName;

        // a) Fill up stringGetters array: Index of SalesforceMetadataField (stringGetters[0] == FieldInfo[0], etc.)
        // b) Fill up refDictionary for multiple reference to the same fields.
        BaseStringGetter getter;
        if (refDictionary.TryGetValue(key, out getter))
        {
          stringGetters[fldIndex] = getter;
        }
        else
        {
          // The junction id list check comes before the relation check, so such a field gets that
          // getter even when it has a relation.
          if (fldMeta.IsJunctionIdList)
            getter = new JunctionIdListNamedStringGetter(key);
          // ex: query.IsChild
          else if (string.IsNullOrEmpty(relationType))
            getter = new NamedStringGetter(key);
          else
          {
            // ex: query.Owner.Name
            getter = new NamedComplexStringGetter(key);
          }

          stringGetters[fldIndex] = getter;
          refDictionary[key] = getter;
        }
      }
    }

    /// <summary>
    /// Gives each column either a positional getter or a path of indexes into nested records.
    /// Indexes are handed out in column order by one IndexResolver, and keys are upper-cased so
    /// duplicate columns match regardless of case.
    /// </summary>
    private void InitStringGetters(SalesforceMetadataObject mdObject, string[] fieldToRelation)
    {
      stringGetters = new BaseStringGetter[FieldsInfo.Count];

      IndexResolver ind = new IndexResolver(-1);
      Dictionary<string, BaseStringGetter> refDictionary = new Dictionary<string, BaseStringGetter>();

      for (int fldIndex = 0; fldIndex < FieldsInfo.Count; fldIndex++)
      {
        Connectivity.FieldInfo fldInfo = FieldsInfo[fldIndex];
        
        // Constants need no record data and take no index.
        if (fldInfo.IsConstant)
        {
          stringGetters[fldIndex] = new ConstValueGetter(fldInfo.Value);
          continue;
        }

        // a) Expression column always have unique index
        if (fldInfo.IsExpression)
        {
          // Expressions are never put into refDictionary, so identical expressions still take
          // separate indexes.
          stringGetters[fldIndex] = new StringGetter(ind.Next());
          continue;
        }

        // b) Determine FieldInfo parent metaType: Is there SalesforceMetadataObject or just string?
        string relationType = string.Empty;
        // A relation column keeps its own name as apiName. Only main-object columns are mapped to
        // their metadata API name.
        string apiName = fldInfo.Name.ToUpper();
        string key;

        if (fieldToRelation != null && fieldToRelation[fldIndex] != null)
          relationType = fieldToRelation[fldIndex].ToUpper();
        else
        {
          if (mdObject != null)
          {
            SalesforceMetadataField fldMeta = mdObject.GetField(fldInfo.Name);
            apiName = fldMeta.ApiName.ToUpper();
          }
        }

        // RefDictionary key: DataRecord field name with ParentName (if exists) appended to it
        key = relationType + "." + apiName;

        // a) Fill up stringGetters array: Index of SalesforceMetadataField (stringGetters[0] == FieldInfo[0], etc.)
        // b) Fill up refDictionary for multiple reference to the same fields.
        BaseStringGetter getter;
        if (refDictionary.TryGetValue(key, out getter))
        {
          stringGetters[fldIndex] = getter;
        }
        else
        {
          // ex: query.IsChild
          if (string.IsNullOrEmpty(relationType))
            getter = new StringGetter(ind.Next());
          else
          {
            // ex: query.Owner.IsChild
            List<int> path = new List<int>();
            // Example: SomeField takes index 0. Owner.Name then creates child OWNER at index 1 and
            // gets path [1, 2]. A later Owner.Email reuses that child and gets [1, 3].
            ind.NextWithRelations(relationType, path);
            getter = new ComplexStringGetter(path.ToArray());
          }

          stringGetters[fldIndex] = getter;
          refDictionary[key] = getter;
        }
      }
    }

    // Goal: Calculate dataRecord index while parsing query string such as "SELECT SomeField, Owner.Name FROM OBJECT"
    // Reference fields*:  query.Owner.0.Username 
    // Normal fields*:     query.someField 
    private class IndexResolver
    {
      private int parentIndex; // Actually works like IsRoot, however we need its value for children indexes (if it has children) as well.
      /// <summary>
      /// Last index handed out; Next pre-increments it.
      /// </summary>
      private int index;
      private Dictionary<string, IndexResolver> childs = new Dictionary<string, IndexResolver>(); // [Owner] -> [0]

      public IndexResolver(int pIndex = -1)
      {
        parentIndex = pIndex;
        // The root starts at -1, so its first Next gives 0. A child starts at 1, so its first Next
        // gives 2.
        index = pIndex == -1 ? -1 : 1;
      }

      public bool IsRoot { get { return parentIndex == -1; } }

      public int Next() { return ++index; }

      /// <summary>
      /// Appends to indexes the path for one field below this node. It splits relations at the
      /// first dot and recurses into the child for the first segment, creating that child with this
      /// node's next index if needed. The leaf adds its own parentIndex and then a new index, and
      /// each non-root node above it inserts its parentIndex at the front.
      /// </summary>
      public void NextWithRelations(string relations, List<int> indexes)
      {
        if (relations == null)
        {
          if (!IsRoot)
            indexes.Add(parentIndex);
          indexes.Add(Next());
        }
        else
        {
          int pointPos = relations.IndexOf('.');

          // 1) Subtract node: Slice
          string curRelation = pointPos == -1 ? relations : relations.Substring(0, pointPos);
          string subRelation = pointPos == -1 ? null : relations.Substring(pointPos + 1);
          // 2) Create child if not exists
          IndexResolver child;
          if (!childs.TryGetValue(curRelation, out child))
          {
            int childIndex = Next(); // +1 for record index
            child = new IndexResolver(childIndex);
            childs.Add(curRelation, child);
          }
          // 3) Pass subnode relations in child (spin recursion)
          child.NextWithRelations(subRelation, indexes);

          // Example: after SomeField took 0, A.B.Name creates A at 1 and B at 2 inside A, giving
          // [1, 2, 2]. The path holds A's index, B's index in A, and the field's index in B.
          if (!IsRoot)
            indexes.Insert(0, parentIndex);
        }
      }
    }
  }
}
