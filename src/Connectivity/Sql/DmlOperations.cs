using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Devart.Connectivity.Sql.Expressions;

namespace Devart.Connectivity.Sql
{
  /// <summary>
  /// The base of INSERT, UPDATE and DELETE. The constructor makes the remote operation through
  /// CreateRemoteOperation. Literal values of the statement are turned into parameters first, so
  /// the remote operation sees only parameters; their values are added to the parameters of each
  /// execution. An UPDATE or DELETE whose WHERE clause does not give the primary key finds the
  /// keys with a SELECT first, then changes those records as one bulk execution.
  /// </summary>
  internal abstract class ModifyOperation<TService, TFormatter, TStatement> : ServiceOperation<TService>, ISqlOperation
    where TService : ISqlConnectorService
    where TFormatter : ParametersFormatter
    where TStatement : SqlNode
  {
    private const string ValuePrefix = "__value";
    private const string KeyPrefix = "__key";
    private const string IdParameter = "__id";

    private IOperation remoteOperation;
    private ISqlOperation keySelect;
    private readonly Parameters values = new Parameters();

    protected ModifyOperation(TService service, TStatement statement)
      : base(service)
    {
      if (statement == null)
        throw new ArgumentNullException("statement");
      // Order matters: literals become parameters before the WHERE clause may move into the key
      // SELECT, so that SELECT runs with the same values; the remote operation is made last, from
      // the rewritten statement.
      Parametrize(statement);
      PrepareKeySelect(statement);
      remoteOperation = CreateRemoteOperation(statement);
    }

    /// <summary>
    /// Without a key condition, the WHERE clause goes to a SELECT of the key, and the statement
    /// takes the key from the parameter that the bulk execution fills record by record.
    /// </summary>
    private void PrepareKeySelect(TStatement statement)
    {
      // Cast through SqlNode, as C# does not convert a type parameter straight to a class below
      // its constraint; GetTable and the WHERE lookup below do the same.
      SqlNode node = statement;
      var update = node as SqlUpdate;
      var delete = node as SqlDelete;
      if (update == null && delete == null)
        return;
      var table = update != null ? update.Table : delete.Table;
      var mdObject = Metadata.GetObject(table.Name);
      // Only the first primary field is used. Without one the statement is left as is, and
      // RemoteOperationBase then rejects the UPDATE or DELETE for having no key parameter.
      var key = mdObject.Fields.FirstOrDefault(f => f.Primary);
      SqlNode where = update != null ? update.Where : delete.Where;
      // The same rule as CollectIdParams: an equality of a plain column with a parameter, on
      // either side, anywhere in an AND chain. Literals are parameters by now, so Id = 5 counts.
      // OR, other comparisons and a missing WHERE give false, and with no WHERE the SELECT takes
      // every key of the table.
      if (key == null || HasKeyCondition(where, mdObject))
        return;
      var select = new SqlSelect { From = new SqlTable(table.Name), Where = where };
      select.AddColumn(new SqlColumn { Name = key.Name });
      keySelect = Service.CreateSqlOperation(select);
      // The key is compared as a string, as the keys of the SELECT are read with GetString.
      SqlNode keyCondition = new SqlBinary(BinaryOperation.Equals, new SqlColumn { Name = key.Name }, new SqlParameter(IdParameter, SqlDataType.String));
      if (update != null)
        update.Where = keyCondition;
      else
        delete.Where = keyCondition;
    }

    private static bool HasKeyCondition(SqlNode node, IMetadataObject mdObject)
    {
      var binary = node as SqlBinary;
      if (binary == null)
        return false;
      if (binary.Operation == BinaryOperation.And)
        return HasKeyCondition(binary.Left, mdObject) || HasKeyCondition(binary.Right, mdObject);
      if (binary.Operation != BinaryOperation.Equals)
        return false;
      var column = (binary.Left as SqlColumn) ?? (binary.Right as SqlColumn);
      var parameter = (binary.Right as SqlParameter) ?? (binary.Left as SqlParameter);
      if (column == null || parameter == null || column.IsExpression)
        return false;
      return mdObject.FieldExists(column.Name) && mdObject.GetField(column.Name).Primary;
    }

    protected abstract IOperation CreateRemoteOperation(TStatement statement);

    /// <summary>
    /// Whether the result of a RETURNING statement is one aggregated row rather than a row per
    /// record.
    /// </summary>
    protected virtual bool IsAggregateRefreshResult
    {
      get { return false; }
    }

    private void Parametrize(SqlNode statement)
    {
      var update = statement as SqlUpdateStatementBase;
      if (update != null)
        for (int i = 0; i < update.Values.Count; i++)
          update.Values[i] = OperationUtilities.Parametrize(update.Values[i], ValuePrefix + i, null, values);
      SqlNode where = statement is SqlUpdate ? ((SqlUpdate)statement).Where : statement is SqlDelete ? ((SqlDelete)statement).Where : null;
      ParametrizeWhere(where);
    }

    private void ParametrizeWhere(SqlNode node)
    {
      var binary = node as SqlBinary;
      if (binary == null)
        return;
      if (binary.Operation == BinaryOperation.And)
      {
        ParametrizeWhere(binary.Left);
        ParametrizeWhere(binary.Right);
      }
      else if (binary.Operation == BinaryOperation.Equals)
      {
        // Only an equality of a column with a literal, inside an AND chain, becomes a parameter;
        // its name takes the count of values gathered so far.
        if (binary.Left is SqlColumn && binary.Right is SqlConstant)
          binary.Right = OperationUtilities.Parametrize(binary.Right, KeyPrefix + values.Count, null, values);
        else if (binary.Right is SqlColumn && binary.Left is SqlConstant)
          binary.Left = OperationUtilities.Parametrize(binary.Left, KeyPrefix + values.Count, null, values);
      }
    }

    public override IResultSet Execute(IParameters parameters = null)
    {
      // Every execution gets the caller's parameters merged with the statement's literal values.
      var merged = OperationUtilities.Merge(parameters, values);
      if (keySelect == null)
        return remoteOperation.Execute(merged);
      var ids = new List<string>();
      // The key SELECT gets the same merged parameters, since the WHERE clause moved into it
      // refers to them.
      using (var keys = keySelect.Execute(merged, SqlOperationBehavior.Default))
        while (keys.Read())
          ids.Add(keys.GetString(0));
      // One bulk row per key; when no key is found, the first Next returns false and no row is
      // sent.
      return remoteOperation.BulkExecute(new KeyParameters(ids, merged));
    }

    public IResultSet Execute(IParameters parameters, SqlOperationBehavior behavior)
    {
      return Execute(parameters);
    }

    public override IResultSet BulkExecute(IBulkParameters parameters)
    {
      // With a key SELECT the remote statement compares the key with __id, which only
      // KeyParameters supplies, so the rows do not go to it directly.
      if (keySelect != null)
        return base.BulkExecute(parameters);
      // A null merge result falls back to the given parameters.
      return remoteOperation.BulkExecute((IBulkParameters)OperationUtilities.Merge(parameters, values) ?? parameters);
    }

    /// <summary>
    /// One row per key: the key parameter first (DELETE reads it by position), then the
    /// statement's parameters.
    /// </summary>
    private sealed class KeyParameters : IBulkParameters
    {
      private readonly List<string> ids;
      private readonly IParameters inner;
      private readonly Parameter key = new Parameter(IdParameter, DbType.String, null);
      /// <summary>
      /// Before the first row, as with a reader: Next must be called before the key holds a value.
      /// </summary>
      private int position = -1;

      internal KeyParameters(List<string> ids, IParameters inner)
      {
        this.ids = ids;
        this.inner = inner;
      }

      private int InnerCount
      {
        get { return inner != null ? inner.Count : 0; }
      }

      public int Count
      {
        get { return InnerCount + 1; }
      }

      public IParameter this[string name]
      {
        get { return string.Equals(name, IdParameter, StringComparison.OrdinalIgnoreCase) ? key : inner[name]; }
      }

      public IParameter this[int index]
      {
        // Index 0 is the key and the inner parameters shift by one, so inner index 2 is index 3
        // here.
        get { return index == 0 ? key : inner[index - 1]; }
      }

      public int GetOrdinal(string name)
      {
        if (string.Equals(name, IdParameter, StringComparison.OrdinalIgnoreCase))
          return 0;
        int ordinal = inner != null ? inner.GetOrdinal(name) : -1;
        // Names the inner set lacks stay -1.
        return ordinal < 0 ? -1 : ordinal + 1;
      }

      public bool Next()
      {
        // Once past the end, every later call returns false too.
        if (++position >= ids.Count)
          return false;
        key.Value = ids[position];
        return true;
      }

      public IEnumerator<IParameter> GetEnumerator()
      {
        yield return key;
        if (inner != null)
          foreach (var parameter in inner)
            yield return parameter;
      }

      System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
      {
        return GetEnumerator();
      }
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && remoteOperation != null)
      {
        remoteOperation.Dispose();
        remoteOperation = null;
      }
      if (disposing && keySelect != null)
      {
        keySelect.Dispose();
        keySelect = null;
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Sends the statement to the service. The object is the statement's table; Fields are the
    /// RETURNING columns; IdParams are the parameters that the WHERE clause compares the primary
    /// key with. Each execution first makes the formatter (Query) through Prepare.
    /// </summary>
    internal abstract class RemoteOperationBase : OperationBase
    {
      protected RemoteOperationBase(TService service, TStatement statement)
      {
        this.Service = service;
        this.Statement = statement;
        var table = GetTable(statement);
        // Throws when the table is unknown; CheckSupported then rejects statement kinds the object
        // does not allow.
        this.MdObject = service.Metadata.GetObject(table.Name);
        CheckSupported(statement, this.MdObject);

        var update = statement as SqlUpdateStatementBase;
        if (update != null && update.Returning != null)
        {
          var fields = new FieldInfoCollection();
          foreach (var column in update.Returning.Columns)
          {
            // * expands to every field of the object, which loads its fields.
            if (column.IsStar)
              foreach (var mdField in MdObject.Fields)
                fields.Add(new FieldInfo(mdField) { Table = MdObject.Name });
            else
              fields.Add(OperationUtilities.DescribeField(MdObject, column));
          }
          fields.Lock();
          this.Fields = fields;
        }

        SqlNode node = statement;
        SqlNode where = node is SqlUpdate ? ((SqlUpdate)node).Where : node is SqlDelete ? ((SqlDelete)node).Where : null;
        this.IdParams = new List<string>();
        CollectIdParams(where);
        // UPDATE and DELETE need at least one key parameter; after PrepareKeySelect that holds
        // whenever the object has a primary field, through __id if the WHERE clause gave none.
        if ((statement is SqlUpdate || statement is SqlDelete) && IdParams.Count == 0)
          throw new NotSupportedException("UPDATE and DELETE need a WHERE clause that compares the primary key with a value or parameter.");
      }

      public TService Service { get; private set; }

      protected TStatement Statement { get; private set; }

      public IMetadataObject MdObject { get; private set; }

      public FieldInfoCollection Fields { get; private set; }

      public bool HasReturning
      {
        get { return Fields != null && Fields.Count > 0; }
      }

      /// <summary>
      /// The RETURNING list is the primary key alone.
      /// </summary>
      public bool IsIdReturning
      {
        get
        {
          // Exactly one RETURNING column, and it is a primary field.
          if (!HasReturning || Fields.Count != 1)
            return false;
          return MdObject.FieldExists(Fields[0].Name) && MdObject.GetField(Fields[0].Name).Primary;
        }
      }

      public List<string> IdParams { get; private set; }

      public TFormatter Query { get; private set; }

      protected abstract TFormatter Prepare(TStatement statement, IParameters parameters);

      protected abstract IResultSet ExecuteRemote(IParameters parameters);

      protected virtual IResultSet BulkExecuteRemote(IBulkParameters parameters)
      {
        return base.BulkExecute(parameters);
      }

      public override IResultSet Execute(IParameters parameters = null)
      {
        // Query is made anew on each execution from that execution's parameters, before
        // ExecuteRemote reads it.
        Query = Prepare(Statement, parameters);
        return ExecuteRemote(parameters);
      }

      public override IResultSet BulkExecute(IBulkParameters parameters)
      {
        Query = Prepare(Statement, parameters);
        return BulkExecuteRemote(parameters);
      }

      private static SqlTable GetTable(TStatement statement)
      {
        if (statement is SqlUpdateStatementBase)
          return ((SqlUpdateStatementBase)(SqlNode)statement).Table;
        if (statement is SqlDelete)
          return ((SqlDelete)(SqlNode)statement).Table;
        // Any other kind of statement has no table here.
        throw new NotSupportedException();
      }

      private static void CheckSupported(SqlNode statement, IMetadataObject mdObject)
      {
        string kind = null;
        if (statement is SqlInsert && !mdObject.Createable)
          kind = "INSERT";
        else if (statement is SqlUpdate && !mdObject.Updateable)
          kind = "UPDATE";
        else if (statement is SqlDelete && !mdObject.Deletable)
          kind = "DELETE";
        if (kind != null)
          throw new InvalidOperationException(string.Format("Table '{0}' does not support {1} statement.", mdObject.Name, kind));
      }

      private void CollectIdParams(SqlNode node)
      {
        var binary = node as SqlBinary;
        if (binary == null)
          return;
        if (binary.Operation == BinaryOperation.And)
        {
          CollectIdParams(binary.Left);
          CollectIdParams(binary.Right);
          return;
        }
        if (binary.Operation != BinaryOperation.Equals)
          return;
        var column = (binary.Left as SqlColumn) ?? (binary.Right as SqlColumn);
        var parameter = (binary.Right as SqlParameter) ?? (binary.Left as SqlParameter);
        if (column == null || parameter == null || column.IsExpression)
          return;
        // A parameter on either side counts, so @p = Id is collected as well as Id = @p.
        if (MdObject.FieldExists(column.Name) && MdObject.GetField(column.Name).Primary)
          IdParams.Add(parameter.Name);
      }
    }
  }

  internal abstract class InsertOperation<TService, TFormatter> : ModifyOperation<TService, TFormatter, SqlInsert>
    where TService : ISqlConnectorService
    where TFormatter : ParametersFormatter
  {
    protected InsertOperation(TService service, SqlInsert statement)
      : base(service, statement)
    {
    }
  }

  internal abstract class UpdateOperation<TService, TFormatter> : ModifyOperation<TService, TFormatter, SqlUpdate>
    where TService : ISqlConnectorService
    where TFormatter : ParametersFormatter
  {
    protected UpdateOperation(TService service, SqlUpdate statement)
      : base(service, statement)
    {
    }
  }

  internal abstract class DeleteOperation<TService, TFormatter> : ModifyOperation<TService, TFormatter, SqlDelete>
    where TService : ISqlConnectorService
    where TFormatter : ParametersFormatter
  {
    protected DeleteOperation(TService service, SqlDelete statement)
      : base(service, statement)
    {
    }
  }

  /// <summary>
  /// A procedure call. GetProcedureParameters declares the procedure's parameters (null: no such
  /// procedure); the call must give every required one and no more than all. Literal arguments
  /// become parameters of the declared types, so the remote operation reads every argument as a
  /// parameter. SchemaOnly tells the remote operation that only the columns are asked for.
  /// </summary>
  internal abstract class ProcedureCallOperation<TService> : ServiceOperation<TService>, ISqlOperation
    where TService : ISqlConnectorService
  {
    protected static readonly List<IMetadataProcedureParameter> emptyTypes = new List<IMetadataProcedureParameter>();

    private const string ArgumentPrefix = "__arg";

    private IOperation remoteOperation;
    private readonly Parameters values = new Parameters();

    protected ProcedureCallOperation(TService service, SqlStoredProcedure statement)
      : base(service)
    {
      if (statement == null)
        throw new ArgumentNullException("statement");
      var declared = GetProcedureParameters(statement.Name);
      if (declared == null)
        throw new NotSupportedException(string.Format("Procedure '{0}' is not supported.", statement.Name));
      // Arguments match declared parameters by position, and the count check takes the optional
      // ones to come last. With three declared, one of them optional, two or three arguments are
      // accepted.
      int required = declared.Count(p => !p.Optional);
      if (statement.Arguments.Count < required || statement.Arguments.Count > declared.Count)
        throw new ArgumentException(string.Format("Procedure '{0}' takes {1} to {2} arguments; {3} given.", statement.Name, required, declared.Count, statement.Arguments.Count));
      for (int i = 0; i < statement.Arguments.Count; i++)
        statement.Arguments[i] = OperationUtilities.Parametrize(statement.Arguments[i], ArgumentPrefix + i, declared[i].DbType, values);
      remoteOperation = CreateRemoteOperation(statement);
    }

    public bool SchemaOnly { get; private set; }

    protected abstract List<IMetadataProcedureParameter> GetProcedureParameters(string name);

    protected abstract IOperation CreateRemoteOperation(SqlStoredProcedure statement);

    public override IResultSet Execute(IParameters parameters = null)
    {
      return Execute(parameters, SqlOperationBehavior.Default);
    }

    public IResultSet Execute(IParameters parameters, SqlOperationBehavior behavior)
    {
      // Kept on the object for the remote operation to read, so it holds the value of the latest
      // call.
      SchemaOnly = behavior == SqlOperationBehavior.SchemaOnly;
      OperationUtilities.PrepareParameters(parameters, Service.UtcDates);
      // The remote operation gets an empty set rather than null when there is nothing to merge.
      return remoteOperation.Execute(OperationUtilities.Merge(parameters, values) ?? new Parameters());
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && remoteOperation != null)
      {
        remoteOperation.Dispose();
        remoteOperation = null;
      }
      base.Dispose(disposing);
    }
  }
}
