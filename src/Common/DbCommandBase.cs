using System;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Threading.Tasks;

namespace Devart.Common
{
  /// <summary>
  /// Base of the provider commands. Execution goes: CreateSql (the text to run, with
  /// ParseSqlParameters when ParameterCheck is set), InternalPrepare (a statement object), then
  /// InternalExecute (a reader over it). Prepare keeps the statement until a property that changes
  /// it (PropertyChanging) or Unprepare drops it.
  /// </summary>
  internal abstract class DbCommandBase : DbCommand
  {
    private string commandText = "";
    private CommandType commandType = CommandType.Text;
    private int commandTimeout = 30;
    private UpdateRowSource updatedRowSource = UpdateRowSource.Both;
    private bool designTimeVisible = true;
    private bool parameterCheck;
    private string sql;
    private IDisposable preparedStatement;

    protected DbCommandBase()
    {
    }

    public override string CommandText
    {
      get { return commandText; }
      set
      {
        // Only a real change drops the prepared statement and the made text; setting the same text
        // again keeps both.
        if (commandText != value)
        {
          PropertyChanging();
          // Null is stored as an empty string, so CommandText never returns null.
          commandText = value ?? "";
        }
      }
    }

    public override CommandType CommandType
    {
      get { return commandType; }
      set
      {
        if (commandType != value)
        {
          PropertyChanging();
          commandType = value;
        }
      }
    }

    public override int CommandTimeout
    {
      get { return commandTimeout; }
      set
      {
        // Zero is allowed. Unlike the text and type, a new timeout does not drop the prepared
        // statement.
        if (value < 0)
          throw new ArgumentException("The command timeout must not be negative.");
        commandTimeout = value;
      }
    }

    public override UpdateRowSource UpdatedRowSource
    {
      get { return updatedRowSource; }
      set { updatedRowSource = value; }
    }

    [Browsable(false)]
    public override bool DesignTimeVisible
    {
      get { return designTimeVisible; }
      set { designTimeVisible = value; }
    }

    /// <summary>
    /// When set, the text is scanned for parameters before it runs (ParseSqlParameters).
    /// </summary>
    [DefaultValue(false)]
    public bool ParameterCheck
    {
      get { return parameterCheck; }
      set
      {
        if (parameterCheck != value)
        {
          PropertyChanging();
          parameterCheck = value;
        }
      }
    }

    /// <summary>
    /// Sets the flag without PropertyChanging, so the prepared statement and the made text stay as
    /// they are.
    /// </summary>
    protected void SetParameterCheck(bool value)
    {
      parameterCheck = value;
    }

    [Browsable(false)]
    public bool IsPrepared
    {
      get { return preparedStatement != null; }
    }

    /// <summary>
    /// The text that runs, made by CreateSql.
    /// </summary>
    protected internal string Sql
    {
      get
      {
        // The text is made on first read and kept until PropertyChanging clears it.
        if (sql == null)
          CreateSql();
        return sql;
      }
    }

    protected virtual ILocalFailoverManager LocalFailoverManager
    {
      get { return null; }
    }

    /// <summary>
    /// Called before a change that invalidates the prepared statement and the made text.
    /// </summary>
    protected void PropertyChanging()
    {
      // Both are dropped together, so the next run prepares from the new settings.
      if (IsPrepared)
        Unprepare();
      sql = null;
    }

    protected virtual string CreateSql()
    {
      switch (CommandType)
      {
        case CommandType.StoredProcedure:
          sql = CreateStoredProcSql(CommandText);
          break;
        case CommandType.TableDirect:
          // The name is appended as given, with no quoting: "Orders" gives "SELECT * FROM Orders".
          sql = "SELECT * FROM " + CommandText;
          break;
        default:
          sql = CommandText;
          // Only plain text is scanned; procedure and table commands never reach
          // ParseSqlParameters here.
          if (ParameterCheck)
            ParseSqlParameters(sql);
          break;
      }
      return sql;
    }

    protected virtual string CreateStoredProcSql(string name)
    {
      throw new NotSupportedException("Stored procedures are not supported.");
    }

    protected virtual void DescribeProcedure(string name)
    {
      throw new NotSupportedException("Stored procedures are not supported.");
    }

    /// <summary>
    /// Fills Parameters from the parameter names in the text.
    /// </summary>
    protected virtual void ParseSqlParameters(string sql)
    {
    }

    /// <summary>
    /// Fills Parameters from the command: the procedure's parameters, or those named in the text.
    /// </summary>
    protected void CreateParameters()
    {
      if (CommandType == CommandType.StoredProcedure)
        DescribeProcedure(CommandText);
      else
        ParseSqlParameters(CommandText);
    }

    internal void DeriveParameters()
    {
      CreateParameters();
    }

    protected abstract void ClearParameters();

    protected abstract IDisposable InternalPrepare(bool implicitPrepare, int startRecord, int maxRecords);

    protected abstract DbDataReader InternalExecute(CommandBehavior behavior, IDisposable statement, int startRecord, int maxRecords);

    protected virtual void AddCommand()
    {
    }

    protected virtual void RemoveCommand()
    {
    }

    protected virtual void AddDataReader(DbDataReader reader)
    {
    }

    protected virtual void CheckConnection()
    {
      if (DbConnection == null)
        throw new InvalidOperationException("The Connection property has not been set.");
      if (DbConnection.State != ConnectionState.Open)
        throw new InvalidOperationException(Res.GetString("ConnMustOpen"));
    }

    public override void Prepare()
    {
      CheckConnection();
      // A second Prepare keeps the existing statement and skips AddCommand, so AddCommand and
      // RemoveCommand stay paired.
      if (IsPrepared)
        return;
      preparedStatement = InternalPrepare(false, 0, 0);
      AddCommand();
    }

    protected virtual void Unprepare()
    {
      if (preparedStatement == null)
        return;
      // The field is cleared before RemoveCommand and Dispose, so the command reads as unprepared
      // even if either throws, and a repeated call does nothing.
      IDisposable statement = preparedStatement;
      preparedStatement = null;
      RemoveCommand();
      statement.Dispose();
    }

    protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
    {
      return ExecutePageReader(behavior, 0, 0);
    }

    /// <summary>
    /// Runs the command and returns the rows from startRecord, at most maxRecords of them (0: all).
    /// </summary>
    protected DbDataReader ExecutePageReader(CommandBehavior behavior, int startRecord, int maxRecords)
    {
      CheckConnection();
      // A prepared statement serves only the whole result. Any page request makes its own implicit
      // statement: start 10, max 5 never reuses the prepared one.
      bool prepared = IsPrepared && startRecord == 0 && maxRecords == 0;
      IDisposable statement = prepared ? preparedStatement : InternalPrepare(true, startRecord, maxRecords);
      DbDataReader reader = InternalExecute(behavior, statement, startRecord, maxRecords);
      AddDataReader(reader);
      return reader;
    }

    public IAsyncResult BeginExecuteReader(CommandBehavior behavior)
    {
      // The task is the IAsyncResult; EndExecuteReader casts it back to Task<DbDataReader>.
      return Task.Run(() => ExecuteDbDataReader(behavior));
    }

    protected DbDataReader EndExecuteReader(IAsyncResult result)
    {
      // GetResult rethrows the execution's own exception rather than wrapping it in an
      // AggregateException.
      return ((Task<DbDataReader>)result).GetAwaiter().GetResult();
    }

    public override int ExecuteNonQuery()
    {
      using (DbDataReader reader = ExecuteDbDataReader(CommandBehavior.Default))
      {
        // Steps past every result set before Close; RecordsAffected is read only after that.
        while (reader.NextResult())
        {
        }
        reader.Close();
        return reader.RecordsAffected;
      }
    }

    public override object ExecuteScalar()
    {
      using (DbDataReader reader = ExecuteDbDataReader(CommandBehavior.Default))
      {
        // Returns null, not DBNull, when there are no columns or no rows.
        if (reader.FieldCount > 0 && reader.Read())
          return reader.GetValue(0);
        return null;
      }
    }

    public override void Cancel()
    {
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing)
        Unprepare();
      base.Dispose(disposing);
    }
  }
}
