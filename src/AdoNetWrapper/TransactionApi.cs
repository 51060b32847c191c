/*
 * Handle-based counterpart of ConnectionApi for transactions. Each static method resolves an
 * IntPtr GCHandle to a TransactionApi, forwards to its TransactionWrapper, and returns 0 on
 * success, -100 for a handle that does not resolve to a TransactionApi, or -1 after recording the
 * exception through UpdateLastException. ConnectionApi.BeginTransaction and BeginTransaction2 hand
 * out these handles, and ReleaseTransaction frees them.
 */
using System;
using System.Runtime.InteropServices;
using System.Data;

namespace Devart.AdoNetWrapper
{
  public class TransactionApi : LastErrorApi
  {
    #region Delegates

    /// <summary>
    /// The delegate signatures match the static methods below; the [Out, In] attributes marshal the
    /// ref values in both directions.
    /// </summary>
    public delegate int GetTransactionConnectionDelegate(IntPtr handle, [Out, In]ref IntPtr connectionHandle);
    public delegate int GetTransactionIsolationLevelDelegate(IntPtr handle, [Out, In]ref IsolationLevel value);
    public delegate int CommitTransactionDelegate(IntPtr handle);
    public delegate int RollbackTransactionDelegate(IntPtr handle);
    public delegate int ReleaseTransactionDelegate(IntPtr handle);
    #endregion //Delegates

    #region Fields
    private TransactionWrapper transactionWrapper;
    #endregion //Fields

    #region Constructors
    internal TransactionApi(TransactionWrapper transactionWrapper)
    {
      this.transactionWrapper = transactionWrapper;
    }
    #endregion //Constructors

    #region Overrides
    #region LastErrorApi members
    public override object GetObjectWrapper() { return transactionWrapper; }
    #endregion //LastErrorApi members
    #endregion //Overrides

    #region Methods
    public static TransactionApi GetTransaction(IntPtr handle)
    {
      if (handle == IntPtr.Zero) return null;

      try
      {
        return GCHandle.FromIntPtr(handle).Target as TransactionApi;
      }
      catch
      {
        return null;
      }
    }

    /// <summary>
    /// Frees only handles whose target is a TransactionApi, and after that the IntPtr must not be
    /// used again. Commit and Rollback do not free the handle, so it still has to be released.
    /// </summary>
    public static int ReleaseTransaction(IntPtr handle)
    {
      if (handle == IntPtr.Zero) return -100;
      try
      {
        GCHandle h = GCHandle.FromIntPtr(handle);
        if (!(h.Target is TransactionApi)) return -100;
        h.Free();
        return 0;
      }
      catch
      {
        return -100;
      }
    }

    public static int GetTransactionConnection(IntPtr handle, ref IntPtr connectionHandle)
    {
      TransactionApi transaction = GetTransaction(handle);
      if (transaction == null) return -100;

      try
      {
        // Each call wraps the transaction's connection in a new ConnectionWrapper and a new
        // ConnectionApi handle. That handle is separate from any the caller already holds for the
        // connection and starts with a metadata cache lifetime of zero. Once the transaction has
        // been committed or rolled back, the provider may report no connection, which gives a zero
        // handle.
        ConnectionWrapper result = transaction.transactionWrapper.GetConnection();
        if (result != null)
        {
          ConnectionApi resultInstance = new ConnectionApi(result);
          GCHandle h = GCHandle.Alloc(resultInstance);
          connectionHandle = GCHandle.ToIntPtr(h);
        }
        else
          connectionHandle = IntPtr.Zero;
        return 0;
      }
      catch (Exception e)
      {
        transaction.UpdateLastException(e);
        return -1;
      }
    }

    public static int GetTransactionIsolationLevel(IntPtr handle, ref IsolationLevel value)
    {
      TransactionApi transaction = GetTransaction(handle);
      if (transaction == null) return -100;

      try
      {
        value = transaction.transactionWrapper.GetIsolationLevel();
        return 0;
      }
      catch (Exception e)
      {
        transaction.UpdateLastException(e);
        return -1;
      }
    }

    public static int CommitTransaction(IntPtr handle)
    {
      TransactionApi transaction = GetTransaction(handle);
      if (transaction == null) return -100;

      try
      {
        transaction.transactionWrapper.Commit();
        return 0;
      }
      catch (Exception e)
      {
        transaction.UpdateLastException(e);
        return -1;
      }
    }

    public static int RollbackTransaction(IntPtr handle)
    {
      TransactionApi transaction = GetTransaction(handle);
      if (transaction == null) return -100;

      try
      {
        transaction.transactionWrapper.Rollback();
        return 0;
      }
      catch (Exception e)
      {
        transaction.UpdateLastException(e);
        return -1;
      }
    }
    #endregion //Methods
  }
}
