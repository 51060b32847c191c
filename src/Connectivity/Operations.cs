using System;
using System.Collections.Generic;
using System.Data;
using Devart.Connectivity.Sql;

namespace Devart.Connectivity
{
  /// <summary>
  /// The base of operations. BulkExecute runs Execute once per row of the parameters and reports
  /// the sum of the affected records. While a result set that the operation watches is open,
  /// Dispose waits for it: the operation is disposed when that result set is.
  /// </summary>
  internal abstract class OperationBase : IOperation
  {
    private int openResultSets;
    private bool disposePending;
    private bool disposed;

    public abstract IResultSet Execute(IParameters parameters = null);

    public virtual IResultSet BulkExecute(IBulkParameters parameters)
    {
      int affected = 0;
      while (parameters.Next())
      {
        using (var resultSet = Execute(parameters))
        {
          if (resultSet != null)
            affected += resultSet.RecordsAffected;
        }
      }
      return new StatisticsResultSet(affected);
    }

    /// <summary>
    /// Keeps the operation alive until the result set is disposed.
    /// </summary>
    protected IResultSet WatchResultSet(IResultSet resultSet)
    {
      if (resultSet == null)
        return null;
      lock (this)
        openResultSets++;
      return new WatchedResultSet(resultSet, this);
    }

    private void ResultSetClosed()
    {
      bool dispose;
      lock (this)
      {
        openResultSets--;
        dispose = openResultSets == 0 && disposePending;
      }
      if (dispose)
        Dispose();
    }

    protected virtual void Dispose(bool disposing)
    {
    }

    public void Dispose()
    {
      lock (this)
      {
        if (disposed)
          return;
        if (openResultSets > 0)
        {
          disposePending = true;
          return;
        }
        disposed = true;
      }
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Passes everything to the result set, and tells the operation when it is disposed.
    /// </summary>
    private sealed class WatchedResultSet : IResultSet
    {
      private IResultSet inner;
      private OperationBase owner;

      internal WatchedResultSet(IResultSet inner, OperationBase owner)
      {
        this.inner = inner;
        this.owner = owner;
      }

      public FieldInfoCollection FieldsInfo { get { return inner.FieldsInfo; } }
      public int RecordsAffected { get { return inner.RecordsAffected; } }
      public bool HasRows { get { return inner.HasRows; } }
      public bool Eof { get { return inner.Eof; } }
      public bool Read() { return inner.Read(); }
      public int FieldCount { get { return inner.FieldCount; } }
      public object this[int i] { get { return inner[i]; } }
      public object this[string name] { get { return inner[name]; } }
      public bool GetBoolean(int i) { return inner.GetBoolean(i); }
      public byte GetByte(int i) { return inner.GetByte(i); }
      public long GetBytes(int i, long fieldOffset, byte[] buffer, int bufferoffset, int length) { return inner.GetBytes(i, fieldOffset, buffer, bufferoffset, length); }
      public char GetChar(int i) { return inner.GetChar(i); }
      public long GetChars(int i, long fieldoffset, char[] buffer, int bufferoffset, int length) { return inner.GetChars(i, fieldoffset, buffer, bufferoffset, length); }
      public IDataReader GetData(int i) { return inner.GetData(i); }
      public string GetDataTypeName(int i) { return inner.GetDataTypeName(i); }
      public DateTime GetDateTime(int i) { return inner.GetDateTime(i); }
      public decimal GetDecimal(int i) { return inner.GetDecimal(i); }
      public double GetDouble(int i) { return inner.GetDouble(i); }
      public Type GetFieldType(int i) { return inner.GetFieldType(i); }
      public float GetFloat(int i) { return inner.GetFloat(i); }
      public Guid GetGuid(int i) { return inner.GetGuid(i); }
      public short GetInt16(int i) { return inner.GetInt16(i); }
      public int GetInt32(int i) { return inner.GetInt32(i); }
      public long GetInt64(int i) { return inner.GetInt64(i); }
      public string GetName(int i) { return inner.GetName(i); }
      public int GetOrdinal(string name) { return inner.GetOrdinal(name); }
      public string GetString(int i) { return inner.GetString(i); }
      public object GetValue(int i) { return inner.GetValue(i); }
      public int GetValues(object[] values) { return inner.GetValues(values); }
      public bool IsDBNull(int i) { return inner.IsDBNull(i); }

      public void Dispose()
      {
        if (inner == null)
          return;
        inner.Dispose();
        inner = null;
        var o = owner;
        owner = null;
        o.ResultSetClosed();
      }
    }
  }

  /// <summary>
  /// An operation of a service, over the service's metadata unless other metadata is given.
  /// </summary>
  internal abstract class ServiceOperation<TService> : OperationBase
    where TService : ISqlConnectorService
  {
    protected ServiceOperation(TService service, IServiceMetadata metadata = null)
    {
      if (service == null)
        throw new ArgumentNullException("service");
      this.Service = service;
      this.Metadata = metadata ?? service.Metadata;
    }

    public TService Service { get; private set; }

    public IServiceMetadata Metadata { get; private set; }
  }

  /// <summary>
  /// Runs its operations in order and reports the sum of the records they affected. With
  /// stopOnError the first failure stops the batch; without it every operation still runs (as
  /// the drops of temp tables must) and the first failure is thrown at the end. The batch owns
  /// its operations and disposes them.
  /// </summary>
  internal sealed class BatchOperation : OperationBase
  {
    private readonly bool stopOnError;

    public BatchOperation(bool stopOnError, params IOperation[] operations)
    {
      this.stopOnError = stopOnError;
      this.Operations = operations ?? new IOperation[0];
    }

    public IOperation[] Operations { get; private set; }

    public override IResultSet Execute(IParameters parameters = null)
    {
      int affected = 0;
      Exception error = null;
      foreach (var operation in Operations)
      {
        try
        {
          using (var resultSet = operation.Execute(parameters))
          {
            if (resultSet != null)
              affected += resultSet.RecordsAffected;
          }
        }
        catch (Exception ex)
        {
          if (stopOnError)
            throw;
          if (error == null)
            error = ex;
        }
      }
      if (error != null)
        System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(error).Throw();
      return new StatisticsResultSet(affected);
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing)
        foreach (var operation in Operations)
          operation.Dispose();
    }
  }
}
