using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Text;
using Devart.Common;
using Devart.Connectivity;
using Devart.Connectivity.Sql;
using Devart.Connectivity.Sql.Expressions;

namespace Devart.Data
{
  /// <summary>
  /// Base of the SqlShim commands: the text is parsed (GetStatement), the provider turns the tree
  /// into an operation of the session's service (CreateOperation), and the operation's result set
  /// is read through the provider's reader (CreateReader). Parameters reach the operation by name,
  /// with a leading @ or : left out.
  /// </summary>
  internal abstract class SqlShimCommand : DbCommandBase, ICloneable
  {
    private SqlShimConnection connection;

    protected SqlShimCommand()
    {
    }

    /// <summary>
    /// How many times the service may retry a call that failed on the way.
    /// </summary>
    public int FailoverRetries { get; set; }

    protected override DbConnection DbConnection
    {
      get { return connection; }
      set
      {
        if (!object.ReferenceEquals(connection, value))
        {
          PropertyChanging();
          connection = (SqlShimConnection)value;
        }
      }
    }

    /// <summary>
    /// The provider has no transactions; only null is taken.
    /// </summary>
    protected override DbTransaction DbTransaction
    {
      get { return null; }
      set
      {
        if (value != null)
          throw new NotSupportedException("Transactions are not supported by this provider.");
      }
    }

    /// <summary>
    /// The parsed statement of the command text.
    /// </summary>
    protected virtual object GetStatement()
    {
      return SqlUtils.Parse(Sql);
    }

    internal abstract SqlShimDataReader CreateReader(IResultSet resultSet, CommandBehavior behavior);

    internal abstract ISqlOperation CreateOperation(IService service, SqlNode statement, bool bypassCache);

    protected virtual DbException WrapException(Exception ex)
    {
      DbException dbException = ex as DbException;
      return dbException ?? new SqlShimException(ex.Message, ex);
    }

    public SqlShimCommand Clone()
    {
      return InternalClone();
    }

    object ICloneable.Clone()
    {
      return Clone();
    }

    /// <summary>
    /// A command of the same type with the same text, type, connection and settings; the
    /// provider copies its parameters and options.
    /// </summary>
    protected virtual SqlShimCommand InternalClone()
    {
      SqlShimCommand command = (SqlShimCommand)Activator.CreateInstance(GetType(), true);
      command.CommandText = CommandText;
      command.CommandType = CommandType;
      command.DbConnection = DbConnection;
      command.CommandTimeout = CommandTimeout;
      command.UpdatedRowSource = UpdatedRowSource;
      command.DesignTimeVisible = DesignTimeVisible;
      command.FailoverRetries = FailoverRetries;
      command.SetParameterCheck(ParameterCheck);
      return command;
    }

    #region Execution

    /// <summary>
    /// The operation of a parsed statement, kept by Prepare or by the reader that runs it.
    /// </summary>
    private sealed class Statement : IDisposable
    {
      public ISqlOperation Operation;

      public void Dispose()
      {
        if (Operation != null)
          Operation.Dispose();
        Operation = null;
      }
    }

    protected override IDisposable InternalPrepare(bool implicitPrepare, int startRecord, int maxRecords)
    {
      try
      {
        SqlNode node = GetStatement() as SqlNode;
        if (node == null)
          throw new InvalidOperationException("The command text is not a statement.");
        IService service = connection.InternalConnection.Service;
        return new Statement { Operation = CreateOperation(service, node, false) };
      }
      catch (Exception ex)
      {
        throw WrapException(ex);
      }
    }

    protected override DbDataReader InternalExecute(CommandBehavior behavior, IDisposable statement, int startRecord, int maxRecords)
    {
      try
      {
        IService service = connection.InternalConnection.Service;
        Devart.Data.Salesforce.ISalesforceService salesforceService = service as Devart.Data.Salesforce.ISalesforceService;
        if (salesforceService != null && CommandTimeout > 0)
          salesforceService.SendTimeout = CommandTimeout;
        SqlOperationBehavior operationBehavior = (behavior & CommandBehavior.SchemaOnly) != 0 ? SqlOperationBehavior.SchemaOnly : SqlOperationBehavior.Default;
        IResultSet resultSet = ((Statement)statement).Operation.Execute(new CommandParameters(DbParameterCollection), operationBehavior);
        SqlShimDataReader reader = CreateReader(resultSet, behavior);
        // An implicitly prepared statement lives as long as its reader.
        if (!IsPrepared)
          reader.Statement = statement;
        return reader;
      }
      catch (Exception ex)
      {
        if (!IsPrepared)
          statement.Dispose();
        throw WrapException(ex);
      }
    }

    /// <summary>
    /// Adds a parameter for every @name or :name of the text that Parameters lacks; names inside
    /// quotes and comments are skipped.
    /// </summary>
    protected override void ParseSqlParameters(string sql)
    {
      foreach (string name in FindParameterNames(sql ?? ""))
      {
        if (new CommandParameters(DbParameterCollection).GetOrdinal(name) >= 0)
          continue;
        DbParameter parameter = CreateDbParameter();
        parameter.ParameterName = name;
        DbParameterCollection.Add(parameter);
      }
    }

    private static List<string> FindParameterNames(string sql)
    {
      List<string> names = new List<string>();
      int i = 0;
      while (i < sql.Length)
      {
        char c = sql[i];
        if (c == '\'' || c == '"' || c == '[' || c == '`')
        {
          char close = c == '[' ? ']' : c;
          i = sql.IndexOf(close, i + 1);
          if (i < 0)
            break;
          i++;
        }
        else if (c == '-' && i + 1 < sql.Length && sql[i + 1] == '-')
        {
          i = sql.IndexOf('\n', i);
          if (i < 0)
            break;
        }
        else if (c == '/' && i + 1 < sql.Length && sql[i + 1] == '*')
        {
          i = sql.IndexOf("*/", i + 2, StringComparison.Ordinal);
          if (i < 0)
            break;
          i += 2;
        }
        else if ((c == '@' || c == ':') && i + 1 < sql.Length && (char.IsLetter(sql[i + 1]) || sql[i + 1] == '_'))
        {
          int start = ++i;
          while (i < sql.Length && (char.IsLetterOrDigit(sql[i]) || sql[i] == '_'))
            i++;
          string name = sql.Substring(start, i - start);
          if (!names.Exists(n => Utils.Compare(n, name, true)))
            names.Add(name);
        }
        else
          i++;
      }
      return names;
    }

    #endregion

    #region Parameters for the operation

    private static string TrimName(string name)
    {
      return (name ?? "").TrimStart('@', ':');
    }

    /// <summary>
    /// The command's parameters as the operation reads them.
    /// </summary>
    private sealed class CommandParameters : IParameters
    {
      private readonly List<IParameter> items = new List<IParameter>();

      public CommandParameters(DbParameterCollection parameters)
      {
        if (parameters != null)
          foreach (DbParameter parameter in parameters)
            items.Add(new CommandParameter(parameter));
      }

      public int Count
      {
        get { return items.Count; }
      }

      public IParameter this[string name]
      {
        get
        {
          int index = GetOrdinal(name);
          return index < 0 ? null : items[index];
        }
      }

      public IParameter this[int index]
      {
        get { return items[index]; }
      }

      public int GetOrdinal(string name)
      {
        string trimmed = TrimName(name);
        for (int i = 0; i < items.Count; i++)
          if (Utils.Compare(items[i].Name, trimmed, true))
            return i;
        return -1;
      }

      public IEnumerator<IParameter> GetEnumerator()
      {
        return items.GetEnumerator();
      }

      IEnumerator IEnumerable.GetEnumerator()
      {
        return items.GetEnumerator();
      }
    }

    private sealed class CommandParameter : IParameter
    {
      private readonly DbParameter parameter;

      public CommandParameter(DbParameter parameter)
      {
        this.parameter = parameter;
      }

      public string Name
      {
        get { return TrimName(parameter.ParameterName); }
      }

      public DbType DbType
      {
        get { return parameter.DbType; }
        set { parameter.DbType = value; }
      }

      public object Value
      {
        get { return parameter.Value; }
        set { parameter.Value = value; }
      }
    }

    #endregion
  }
}
