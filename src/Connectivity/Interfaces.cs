using System;
using System.Collections.Generic;
using System.Data;

namespace Devart.Connectivity
{
  /// <summary>
  /// A session with a remote service: its metadata, its local cache, and the login that opens it.
  /// </summary>
  public interface IService
  {
    Sql.IServiceCache Cache { get; }

    IServiceMetadata Metadata { get; }

    void Login();

    void Logout();
  }

  /// <summary>
  /// The rows that an operation returns, read forward. RecordsAffected tells how many records a
  /// DML operation changed.
  /// </summary>
  public interface IResultSet : IDataRecord, IDisposable
  {
    FieldInfoCollection FieldsInfo { get; }

    int RecordsAffected { get; }

    bool HasRows { get; }

    bool Eof { get; }

    bool Read();
  }

  public interface IParameter
  {
    string Name { get; }

    DbType DbType { get; set; }

    object Value { get; set; }
  }

  /// <summary>
  /// Named parameter values; names are matched without regard to case.
  /// </summary>
  public interface IParameters : IEnumerable<IParameter>
  {
    int Count { get; }

    IParameter this[string name] { get; }

    IParameter this[int index] { get; }

    /// <summary>
    /// The position of the named parameter, or -1.
    /// </summary>
    int GetOrdinal(string name);
  }

  /// <summary>
  /// Parameters that take one row of values after another: each Next() loads the next row.
  /// </summary>
  public interface IBulkParameters : IParameters
  {
    bool Next();
  }

  public interface IOperation : IDisposable
  {
    IResultSet Execute(IParameters parameters = null);

    /// <summary>
    /// Runs the operation once per row of the parameters.
    /// </summary>
    IResultSet BulkExecute(IBulkParameters parameters);
  }
}
