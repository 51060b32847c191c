using System.Data;
using System.Data.Common;
using System.Runtime.InteropServices;

namespace Devart.AdoNetWrapper
{
  /// <summary>
  /// Hands a DbTransaction to the host; like the other wrappers it does not own or dispose the
  /// object it wraps.
  /// </summary>
  [ClassInterface(ClassInterfaceType.None)]
  internal class TransactionWrapper : ITransactionWrapper, IWrappedObjectProvider
  {
    #region Fields

    protected DbTransaction transaction;

    #endregion

    #region Constructors

    internal TransactionWrapper(DbTransaction transaction)
    {
      this.transaction = transaction;
    }

    #endregion

    #region Implementation of IWrappedObjectProvider

    /// <summary>
    /// Wrapped object is returned.
    /// </summary>
    public object GetWrappedObject() { return transaction; }

    #endregion

    #region Implementation of ITransactionWrapper

    /// <summary>
    /// Returns a wrapper for the connection of this transaction.
    /// </summary>
    public ConnectionWrapper GetConnection()
    {
      // The driver may return null after the transaction completes; in that case no wrapper is
      // made.
      DbConnection connection = transaction.Connection;
      if (connection != null)
        return new ConnectionWrapper(connection);
      else
        return null;
    }
    public IConnectionWrapper GetIConnection() { return GetConnection(); }

    /// <summary>
    /// Retrieves a value identifying the IsolationLevel of this transaction.
    /// </summary>
    public IsolationLevel GetIsolationLevel()
    {
      return transaction.IsolationLevel;
    }

    /// <summary>
    /// Commits the database transaction.
    /// </summary>
    public void Commit()
    {
      // Exceptions pass through unchanged, and TransactionApi records them as the last error.
      transaction.Commit();
    }

    /// <summary>
    /// Rolls back a transaction from a pending state.
    /// </summary>
    public void Rollback()
    {
      transaction.Rollback();
    }

    #endregion
  }
}
