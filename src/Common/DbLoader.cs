using System;
using System.ComponentModel;
using System.Data.Common;

namespace Devart.Common
{
  /// <summary>
  /// Base of the loaders: a table name, a connection and columns; rows are given value by value
  /// (SetValue) and ended with NextRow, between Open and Close.
  /// </summary>
  internal abstract class DbLoader : Component
  {
    private DbConnection connection;
    private string tableName;
    private DbLoaderColumnCollection columns;
    protected int loaderBufferSize;
    protected bool isOpened;

    public DbConnection Connection
    {
      get { return connection; }
      set { connection = value; }
    }

    public string TableName
    {
      get { return tableName; }
      set { tableName = value; }
    }

    public DbLoaderColumnCollection Columns
    {
      get
      {
        // The provider makes the collection on first read and it is kept. Changing TableName or
        // Connection afterwards does not rebuild it.
        if (columns == null)
          columns = InitColumns();
        return columns;
      }
    }

    public int BufferSize
    {
      get { return loaderBufferSize; }
      set { loaderBufferSize = value; }
    }

    public abstract void Open();

    public void Close()
    {
      // Same as Close(true); sendData defaults to true in both forms.
      Close(true);
    }

    public abstract void Close(bool sendData = true);

    public abstract void NextRow();

    public abstract void SetValue(int i, object value);

    public abstract void CreateColumns();

    protected abstract DbLoaderColumnCollection InitColumns();

    protected abstract DbLoaderColumn CreateColumn(string name, Type type);

    protected virtual string QuoteIfNeed(string name)
    {
      return name;
    }

    protected virtual string UnQuote(string name)
    {
      return name;
    }

    protected void CheckTableName()
    {
      // Null and empty names both fail.
      if (string.IsNullOrEmpty(TableName))
        throw new InvalidOperationException("TableName is not set.");
    }

    protected void CheckConnection()
    {
      if (Connection == null)
        throw new InvalidOperationException("Connection is not set.");
      // The connection must already be open; the loader does not open it.
      if (Connection.State != System.Data.ConnectionState.Open)
        throw new InvalidOperationException(Res.GetString("ConnMustOpen"));
    }

    protected void CheckOpen()
    {
      if (!isOpened)
        throw new InvalidOperationException("The loader is not open.");
    }
  }
}
