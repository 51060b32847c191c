using System;
using Devart.Connectivity.Sql.Expressions;

namespace Devart.Connectivity.Sql
{
  /// <summary>
  /// An operation that sends one statement to the service. The object and the result fields are
  /// found once, when it is made; each execution builds the query for its parameters and runs it.
  /// A schema-only execution returns the fields and no rows.
  /// </summary>
  internal abstract class ServiceRemoteOperation<TService, TQuery, TStatement> : ServiceOperation<TService>, ISqlOperation
    where TService : ISqlConnectorService
    where TStatement : SqlNode
  {
    protected ServiceRemoteOperation(TService service, TStatement statement)
      : base(service)
    {
      this.Statement = statement;
      this.MdObject = GetObject(statement);
      this.Fields = DescribeFields(this.MdObject, statement);
    }

    public TStatement Statement { get; private set; }

    public IMetadataObject MdObject { get; private set; }

    public FieldInfoCollection Fields { get; private set; }

    protected abstract IMetadataObject GetObject(TStatement statement);

    protected abstract FieldInfoCollection DescribeFields(IMetadataObject mdObject, TStatement statement);

    protected abstract IResultSet ExecuteRemote(IParameters parameters);

    public override IResultSet Execute(IParameters parameters = null)
    {
      return Execute(parameters, SqlOperationBehavior.Default);
    }

    public IResultSet Execute(IParameters parameters, SqlOperationBehavior behavior)
    {
      if (behavior == SqlOperationBehavior.SchemaOnly)
        return new StatisticsResultSet(0, Fields);
      return ExecuteRemote(parameters);
    }
  }
}
