/*
 * Runs SQL text against SQLite through a command whose parameters are found from markers in the
 * SQL. ParseParameters scans the text for ?, :, @ and $ markers outside comments, string literals
 * and quoted names. It then rebuilds the Parameters collection in marker order, reusing any
 * matching user-supplied parameters. SeparateParameters keeps inputParams, the list bound to the
 * query, in step with that collection, and editing the collection unprepares the command through
 * UnprepareInternal. InternalPrepare wraps the SQL, with any LIMIT/OFFSET paging, in an
 * SQLiteQuery; InternalExecute binds inputParams to it, opens an SQLiteDataReader and records the
 * last insert id.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Collections;
using System.ComponentModel;
using System.Text;
using System.Runtime.InteropServices;
using System.Transactions;

using Devart.Common;

namespace Devart.Data.SQLite {
  [
  ResDescription("DbCommand_Description")]
  internal class SQLiteCommand : Devart.Common.DbCommandBase, ICloneable {

    private SQLiteConnection connection;
    private SQLiteParameterCollection parameters;
    /// <summary>
    /// Input-direction subset of parameters, rebuilt by SeparateParameters and bound to the query
    /// in InternalExecute. It is created together with parameters in the Parameters getter, so it
    /// is non-null whenever parameters is.
    /// </summary>
    private ArrayList inputParams;
    /// <summary>
    /// Last insert id, read from the session after each successful InternalExecute; it stays 0
    /// until one runs.
    /// </summary>
    private long insertID = 0;
    /// <summary>
    /// Only set in the parameterless constructor; ShouldSerializeConnection also serializes
    /// whenever a connection is set.
    /// </summary>
    private bool shouldSerializeConnection;
    /// <summary>
    /// Lets the DbConnection setter report command creation to the monitor only once, on the first
    /// non-null connection.
    /// </summary>
    private bool isNew = true;
    /// <summary>
    /// True once CommandTimeout has been set through its property, which stops the Connection
    /// setter from overwriting it with the connection's default.
    /// </summary>
    private bool commandTimeoutChanged = false;

    // ------------
    // Constructors
    // ------------

    public SQLiteCommand()
      : base() {
      this.shouldSerializeConnection = false;
      // Every constructor sets UpdatedRowSource to None, matching the DefaultValue attribute on
      // that property.
      this.UpdatedRowSource = System.Data.UpdateRowSource.None;
    }

    /// <summary>
    /// Designer serialization hook, found by name through the ShouldSerialize convention of
    /// System.ComponentModel.
    /// </summary>
    private bool ShouldSerializeConnection() {
      if (shouldSerializeConnection)
        return true;
      if (Connection != null)
        return true;
      return false;
    }

    public SQLiteCommand(string commandText)
      : base() {
      this.CommandText = commandText;
      this.UpdatedRowSource = System.Data.UpdateRowSource.None;
    }

    public SQLiteCommand(string commandText, SQLiteConnection connection)
      : base() {
      this.CommandText = commandText;
      this.Connection = connection;
      this.UpdatedRowSource = System.Data.UpdateRowSource.None;
    }

    public SQLiteCommand(string commandText, SQLiteConnection connection, SQLiteTransaction transaction)
      : base() {
      this.CommandText = commandText;
      this.Connection = connection;
      this.Transaction = transaction;
      this.UpdatedRowSource = System.Data.UpdateRowSource.None;
    }

    /// <summary>
    /// The connection is taken from the transaction, so a null transaction throws
    /// NullReferenceException here.
    /// </summary>
    public SQLiteCommand(string commandText, SQLiteTransaction transaction)
      : base() {
      this.CommandText = commandText;
      this.Connection = transaction.Connection;
      this.Transaction = transaction;
      this.UpdatedRowSource = System.Data.UpdateRowSource.None;
    }

    // ----------------
    // Internal methods
    // ---------------- 

    protected override void Unprepare() {
      // UnprepareInternal rebuilds inputParams from the collection; a full unprepare then empties
      // it.
      UnprepareInternal();
      if (inputParams != null)
        inputParams.Clear();
    }

    /// <summary>
    /// Called from the parameter collection on every change, so a prepared statement is dropped and
    /// inputParams matches the edited collection before the next run.
    /// </summary>
    internal void UnprepareInternal() {
      base.Unprepare();
      if (parameters != null)
        SeparateParameters();
    }

    internal void CreateParametersInternal() {
      CreateParameters();
    }

    /// <summary>
    /// Registration goes through the connection, so Connection must be set before this or the next
    /// two overrides run.
    /// </summary>
    protected override void AddCommand() {
      Connection.AddCommand(this);
    }

    protected override void RemoveCommand() {
      Connection.RemoveCommand(this);
    }

    protected override void AddDataReader(DbDataReader reader) {
      Connection.AddDataReader(reader);
    }

    /// <summary>
    /// Linear search by exact, case-sensitive name. Returns -1 for a null list or no match, which
    /// ParseParameters reads as 'no user-supplied parameter'.
    /// </summary>
    private int GetIndex(ArrayList list, string name) {
      if (list == null)
        return -1;
      for (int i = 0; i < list.Count; i++) {
        SQLiteParameter param = (SQLiteParameter)list[i];
        if (param.ParameterName == name)
          return i;
      }
      return -1;
    }

    /// <summary>
    /// ParameterCheck is forced on while the base class prepares, so InternalPrepare's CreateSql
    /// call sees it on; the caller's setting is then restored.
    /// </summary>
    public override void Prepare() {
      bool oldPC = ParameterCheck;
      SetParameterCheck(true);
      base.Prepare();
      SetParameterCheck(oldPC);
    }

    /// <summary>
    /// Unlike GetIndex, a missing name throws IndexOutOfRangeException instead of returning -1.
    /// </summary>
    private SQLiteParameter GetParameter(ArrayList list, string name) {
      for (int i = 0; i < list.Count; i++) {
        SQLiteParameter param = (SQLiteParameter)list[i];
        if (param.ParameterName == name)
          return param;
      }
      throw new IndexOutOfRangeException();
    }

    /// <summary>
    /// Scans the SQL once, character by character, with four flags for line comment, block comment,
    /// string literal and quoted name; a marker counts only when all four are off. The text is not
    /// rewritten: the result equals the input, and the real output is the rebuilt Parameters
    /// collection.
    /// </summary>
    internal string ParseParameters(string strSql) {
      StringBuilder sql = new StringBuilder(strSql);
      bool commLine = false, commBlock = false, strValue = false, quotedName = false;
      int i = 0, curPos;
      // A null text gives length 0, so the loop is skipped and the parameters are simply cleared.
      int sqlLength = strSql?.Length ?? 0;
      char ch;
      SQLiteParameterCollection tempParams = null;
      SQLiteParameter param;
      // aliasCount counts accepted markers and supplies numbers for generated '?' names; cnt walks
      // inputParams by position for unnamed '?' markers when ParameterCheck is off.
      int aliasCount = 0;
      String str = "";
      int cnt = 0;

      while (i < sqlLength) {
        ch = sql[i];
        switch (ch) {
          // Only a newline ends a line comment; a carriage return alone does not.
          case '\n':
            commLine = false;
            break;
          // Backquote and double quote share one toggle, so a name opened with one can be closed
          // by the other; inside a comment or a string literal they are plain characters.
          case '`':
          case '\"':
            if (!commLine && !commBlock && !strValue)
              quotedName = !quotedName;
            break;
          // Two dashes start a line comment that lasts until the next newline.
          case '-':
            if (!commLine && !commBlock && !strValue && !quotedName &&
               sql.Length > i + 1 && sql[i + 1] == '-')
                  commLine = true;
            break;
          case '/':
            if (!commLine && !commBlock && !strValue && !quotedName &&
               sql.Length > i + 1 && sql[i + 1] == '*')
                  commBlock = true;
            break;
          // A single quote toggles the literal. A doubled quote inside a literal, as in 'it''s',
          // closes and reopens it, so scanning stays inside.
          case '\'':
            if (!commLine && !commBlock && !quotedName)
              strValue = !strValue;
            break;
          case '*':
            if (!commLine && !strValue && !quotedName && commBlock &&
               sql.Length > i + 1 && sql[i + 1] == '/')
                  commBlock = false;
            break;
          case '?':
          case ':':
          case '@':
          case '$':
            // Marker outside comments, literals and quoted names: i moves past the name, which is
            // made of ASCII letters, digits and underscores.
            if (!commLine && !commBlock && !strValue && !quotedName) {
              curPos = i = i + 1;
              while (i < sqlLength) {
                char chK = sql[i];
                if (
                       (('0' <= chK) && (chK <= '9')) ||
                       (('A' <= chK) && (chK <= 'Z')) ||
                       (('a' <= chK) && (chK <= 'z')) ||
                       (chK == '_')
                  )
                  i++;
                else
                  break;
              }
              // A bare ':' or '@' with no name after it is ignored, while '?' and '$' are accepted
              // even with an empty name.
              if (((i > curPos) || (ch == '$')) || (ch == '?')) {
                aliasCount++;
                // '?' keeps its number if the text after it is numeric and otherwise becomes '?'
                // plus the marker count. '@' and '$' keep their prefix in the name, and ':' drops
                // it. For "a = :id AND b = @x AND c = ?7" the names are "id", "@x" and "?7".
                switch (ch) {
                  case '?':
                    str = sql.ToString(curPos, i - curPos);
                    if (Utils.IsNumber(str))
                      str = '?' + str;
                    else
                      str = '?' + aliasCount.ToString();
                    break;
                  case '$':
                  case '@':
                    str = sql.ToString(curPos - 1, i - curPos + 1);
                    break;
                  case ':':
                    str = sql.ToString(curPos, i - curPos);
                    break;
                  default:
                    throw new System.InvalidOperationException();
                }
                if (tempParams == null)
                  tempParams = new SQLiteParameterCollection(null);
                int inputIndex = GetIndex(inputParams, str);
                // With ParameterCheck off, a named marker already among the input parameters is
                // not collected. continue skips the i++ at the loop end, so scanning resumes at
                // the character after the name.
                if (!ParameterCheck) {
                  if ((inputIndex != -1) && (ch != '?'))
                    continue;
                }
                // A named marker seen before reuses its first entry, so ":id ... :id" yields one
                // parameter, while every '?' gets its own entry.
                int paramIndex = tempParams.IndexOf(str);
                if (paramIndex == -1 || ch == '?') {
                  // A matching user-supplied parameter is cloned, so the new entry keeps its value
                  // and type.
                  if (inputIndex != -1)
                    param = ((SQLiteParameter)inputParams[inputIndex]).Clone();
                  else {
                    // With ParameterCheck off, unnamed '?' markers take input parameters by
                    // position. The first '?' takes inputParams[0] and the next inputParams[1],
                    // each renamed to the marker name only if it had no name.
                    if (!ParameterCheck && ch == '?') {
                      param = ((SQLiteParameter)inputParams[cnt]).Clone();
                      if (param.ParameterName == "")
                        param.ParameterName = str;
                      cnt++;
                    }
                    else {
                      param = CreateParameter();
                      param.ParameterName = str;
                    }
                  }
                  // Resolves name clashes, such as a cloned parameter whose name is already taken.
                  // The parameter is renamed to '?' plus the marker count, which is increased
                  // until the name is free.
                  while (true) {
                    if (tempParams.Contains(param.ParameterName)) {
                      param.ParameterName = '?' + aliasCount.ToString();
                      aliasCount++;
                    }
                    else {
                      tempParams.Add(param);
                      break;
                    }
                  }
                }
                else
                  param = tempParams[paramIndex];
              }
            }
            break;
        }
        i++;
      }
      // The collected parameters replace the command's collection in marker order, and
      // SeparateParameters then rebuilds inputParams from it.
      ClearParameters();
      if (tempParams != null)
        while (tempParams.Count > 0) {
          param = tempParams[0];
          tempParams.RemoveAt(0);
          this.Parameters.Add(param);
        }
      SeparateParameters();
      return sql.ToString();
    }

    protected override string CreateStoredProcSql(string name) {
      throw new NotSupportedException("Stored procedures are not supported in SQLite Server.");
    }

    protected override void DescribeProcedure(string name) {
        throw new NotSupportedException("Stored procedures are not supported in SQLite Server.");
    }

    /// <summary>
    /// inputParams is refreshed first because ParseParameters matches markers against it to reuse
    /// user-supplied values.
    /// </summary>
    protected override void ParseSqlParameters(string sql) {
      SeparateParameters();
      ParseParameters(sql);
    }

    /// <summary>
    /// Zero or a negative value leaves that clause out; LIMIT comes before OFFSET, as SQL requires,
    /// so startRecord 20 and maxRecords 10 gives "LIMIT 10" then "OFFSET 20". An OFFSET with no
    /// maximum takes "LIMIT -1" (no limit) before it.
    /// </summary>
    private string CreateLimitSql(string sql, int startRecord, int maxRecords){
      if (maxRecords == 0 && startRecord == 0)
        return sql;
      StringBuilder newSql = new StringBuilder(sql);
      if (maxRecords > 0 || startRecord > 0) {
        newSql.Append("\r\n LIMIT ");
        newSql.Append(maxRecords > 0 ? maxRecords : -1);
      }
      if (startRecord > 0) {
        newSql.Append("\r\n OFFSET ");
        newSql.Append(startRecord);
      }
      return newSql.ToString();
    }

    internal string GetSql() {
      return CreateSql();
    }

    protected override string CreateSql() {
      this.connection.GetInternalConnection();
      return base.CreateSql();
    }

    /// <summary>
    /// Builds the SQLiteQuery that InternalExecute later receives back as its IDisposable
    /// statement.
    /// </summary>
    protected override IDisposable InternalPrepare(bool implicitPrepare, int startRecord, int maxRecords) {
      SQLiteInternalConnection intCon = connection.GetInternalConnection();

      SeparateParameters();
      // Only an unprepared command with ParameterCheck on rebuilds its SQL here, so the Sql used
      // below is current.
      if (ParameterCheck && !IsPrepared) {
        CreateSql();
      }
      SQLiteMonitor.OnPrepare(MonitorTracePoint.BeforeEvent, this, this.Sql);
      // Paging is added only to the text given to the query, so the prepare monitor events report
      // Sql without LIMIT/OFFSET.
      SQLiteQuery q = new SQLiteQuery(intCon.Session, CreateLimitSql(Sql, startRecord, maxRecords));
      // A timeout of 0 or less leaves the query's own timeout unchanged.
      if (CommandTimeout > 0)
        q.TimeOut = CommandTimeout;
      q.ParameterCheck = ParameterCheck;
      try {
        // Statements are compiled now only for an explicit prepare. For an implicit one this step
        // is left out, and InternalExecute then skips the reset and rebind.
        if (!implicitPrepare)
          q.PrepareStatements();
        SQLiteMonitor.OnPrepare(MonitorTracePoint.AfterEvent, this, this.Sql);
      }
      catch (Exception E) {
        // The query is disposed because it will not reach the caller. The error goes to the
        // monitor, the connection checks it for a fatal condition, SQLite errors raise the
        // connection's error event, and throw; rethrows the original exception with its stack.
        // Cancel and InternalExecute handle errors the same way.
        q.Dispose();
        SQLiteInternalConnection ci = Connection.GetInternalConnection();
        SQLiteMonitor.OnError(E, ci);
        SQLiteException SE = E as SQLiteException;
        ci.CheckFatalError(E);
        if (SE != null)
          connection.OnConnectionErrorEvent(this, SE);
        throw;
      }
      // Recorded so InternalExecute knows whether the statements were compiled here.
      q.ImplicitPrepare = implicitPrepare;
      return q;
    }

    protected override DbDataReader InternalExecute(System.Data.CommandBehavior behavior, IDisposable statement, int startRecord, int maxRecords) {
      SQLiteInternalConnection intCon = connection.GetInternalConnection();

      // A transaction that has ended but is still the connection's LastTransaction blocks
      // execution until it is disposed.
      if (intCon.Transaction == null && intCon.LastTransaction != null) {
        throw new InvalidOperationException(Res.GetString("TransactionNotDisposed"));
      }

      SQLiteQuery q = (SQLiteQuery)statement;
      SQLiteDataReader reader = null;
      try {
        // Binds the current input parameters. An explicitly prepared query is reset first so it
        // can be rerun with fresh values.
        q.Parameters = inputParams;
        if (!q.ImplicitPrepare) {
          q.Reset();
          q.BindParametersPrepared();
        }
        SQLiteMonitor.OnExecute(MonitorTracePoint.BeforeEvent, this, q.Sql, -1);
        if (CommandTimeout > 0)
          q.TimeOut = CommandTimeout;
        q.ParameterCheck = ParameterCheck;
        reader = new SQLiteDataReader(this, q, behavior);
        q.AddRef();
        reader.Open();
        // Read right after the reader opens, so InsertID reflects the statement just run.
        insertID = q.CurrentStatement.Session.InsertId;
        SQLiteMonitor.OnExecute(MonitorTracePoint.AfterEvent, this, q.Sql, -1);
        return reader;
      }
      catch (Exception E) {
        SQLiteInternalConnection ci = connection.GetInternalConnection();
        SQLiteMonitor.OnError(E, intCon);
        // A reader that was created but failed to open is disposed before the rethrow.
        if (reader != null)
          reader.Dispose();
        SQLiteException SE = E as SQLiteException;
        ci.CheckFatalError(E);
        if (SE != null)
          connection.OnConnectionErrorEvent(this, SE);
        throw;
      }
    }

    /// <summary>
    /// Rebuilds inputParams from the collection, keeping Input parameters in order; any other
    /// direction throws NotSupportedException. Without a collection there is nothing to do, since
    /// inputParams is created with it.
    /// </summary>
    internal void SeparateParameters() {
      if (parameters == null)
        return;
      inputParams.Clear();
      if (parameters.Count == 0)
        return;
      for (int i = 0; i < parameters.Count; i++) {
        SQLiteParameter p = parameters[i];
        switch (p.Direction) {
          case ParameterDirection.Input:
            inputParams.Add(p);
            break;
          case ParameterDirection.InputOutput:
            throw new NotSupportedException(String.Format("Parameter {0} direction {1} is not supported.", p.ParameterName, p.Direction.ToString()));
          case ParameterDirection.Output:
          case ParameterDirection.ReturnValue:
            throw new NotSupportedException(String.Format("Parameter {0} direction {1} is not supported.", p.ParameterName, p.Direction.ToString()));
        }
      }
    }

    // -----------------
    // Public interfaces
    // -----------------

    public override void Cancel() {
      try {
        SQLiteInternalConnection intCon = connection.GetInternalConnection();
        // Cancellation goes to the session of the internal connection, not to a single statement.
        intCon.Session.Cancel();
      }
      catch (Exception E) {
        SQLiteInternalConnection ci = Connection.GetInternalConnection();
        SQLiteMonitor.OnError(E, ci);
        SQLiteException SE = E as SQLiteException;
        ci.CheckFatalError(E);
        if (SE != null)
          connection.OnConnectionErrorEvent(this, SE);
        throw;
      }
    }

    public SQLiteDataReader ExecuteReader() {
      return (SQLiteDataReader) base.ExecuteReader(CommandBehavior.Default);
    }

    public SQLiteDataReader ExecuteReader(System.Data.CommandBehavior behavior) {
      return (SQLiteDataReader) base.ExecuteReader(behavior);
    }

    public SQLiteDataReader ExecutePageReader(System.Data.CommandBehavior behavior, int startRecord, int maxRecords) {
      return (SQLiteDataReader) base.ExecutePageReader(behavior, startRecord, maxRecords);
    }

    public SQLiteDataReader EndExecuteReader(IAsyncResult result) {
      return (SQLiteDataReader) base.EndExecuteReader(result);
    }

    public SQLiteParameter CreateParameter() {
      return new SQLiteParameter();
    }

    protected override DbParameter CreateDbParameter() {
      return CreateParameter();
    }

    /// <summary>
    /// Copies the command settings and clones each parameter, so editing the copy's parameters
    /// leaves this command's untouched.
    /// </summary>
    public SQLiteCommand Clone() {
      SQLiteCommand cmd = new SQLiteCommand();
      // Setting Connection applies the connection's default timeout, but the CommandTimeout line
      // after it replaces that with this command's value.
      cmd.Connection = Connection;
      cmd.CommandType = CommandType;
      cmd.CommandText = CommandText;
      cmd.CommandTimeout = CommandTimeout;
      cmd.DesignTimeVisible = DesignTimeVisible;
      cmd.Transaction = Transaction;
      cmd.UpdatedRowSource = UpdatedRowSource;
      foreach (SQLiteParameter param in Parameters) {
        cmd.Parameters.Add(param.Clone());
      }
      cmd.ParameterCheck = ParameterCheck;
      cmd.UpdatedRowSource = UpdatedRowSource;

      return cmd;
    }

    object ICloneable.Clone() {
      return Clone();
    }

    protected override void ClearParameters() {
      if (parameters != null) {
        this.parameters.Clear();
        this.inputParams.Clear();
      }
    }

    [Browsable(false)]
    public Int64 InsertID {
      get {
        return insertID;
      }
    }

    protected override DbConnection DbConnection {
      get {
        return connection;
      }
      // Casts to SQLiteConnection, throwing InvalidCastException for another connection type. It
      // bypasses the Connection property, so no default timeout is applied, and the monitor is
      // told of the command only once.
      set {
        connection = (SQLiteConnection)value;
        if (connection != null && isNew) {
          DbMonitorHelper.OnCreateCommand(connection.ConnectionFactory.MonitorInstance, this);
          isNew = false;
        }
      }
    }

    protected override DbParameterCollection DbParameterCollection {
      get {
        return Parameters;
      }
    }

    /// <summary>
    /// The transaction is always read from the connection; a value assigned here is not stored.
    /// </summary>
    protected override DbTransaction DbTransaction {
      get {
        if (connection == null)
          return null;
        return connection.Transaction;
      }
      set {
      }
    }

    public override int CommandTimeout {
      get {
        return base.CommandTimeout;
      }
      // Marking the timeout as set keeps a later Connection change from replacing it.
      set {
        base.CommandTimeout = value;
        commandTimeoutChanged = true;
      }
    }

    [DefaultValue("")]
    [ResDescription("DbCommand_CommandText")]
    [RefreshProperties(RefreshProperties.Repaint)]
    [Category("Data")]
    public override string CommandText {
      get {
        return base.CommandText;
      }
      set {
        base.CommandText = value;
      }
    }

    [ResDescription("DbCommand_CommandType")]
    [RefreshProperties(RefreshProperties.Repaint)]
    [DefaultValue(CommandType.Text)]
    [Category("Data")]
    public override CommandType CommandType {
      get {
        return base.CommandType;
      }
      set {
        // StoredProcedure is refused as soon as it is assigned, not at execution.
        if (value == CommandType.StoredProcedure)
          throw new NotSupportedException("Stored procedures are not supported in SQLite Server.");
        base.CommandType = value;
      }
    }

    [DefaultValue(null)]
    [ResDescription("DbCommand_Connection")]
    [Category("Behavior")]
    [MergableProperty(false)]
    public SQLiteConnection Connection {
      get {
        return connection;
      }
      set {
        // Assigning the same connection again does nothing, not even applying the timeout default.
        if (!object.ReferenceEquals(connection, value)) {
          PropertyChanging();
          connection = value;
          if (!commandTimeoutChanged && connection != null) {
            SQLiteConnectionOptions options = connection.ConnectionOptions as SQLiteConnectionOptions;
            if (options != null) {
              // The CommandTimeout setter marks the timeout as set, so the flag is cleared again;
              // a default taken from one connection must not block the default of a later one.
              CommandTimeout = options.DefaultCommandTimeout;
              commandTimeoutChanged = false;
            }
          }
        }
      }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    [Category("Data")]
    [MergableProperty(false)]
    [ResDescription("DbCommand_Parameters")]
    public SQLiteParameterCollection Parameters {
      get {
        // Created lazily, together with inputParams, so the two are null or non-null together.
        if (parameters == null) {
          parameters = new SQLiteParameterCollection(this);
          inputParams = new ArrayList();
        }
        return parameters;
      }
    }

    private bool ShouldSerializeParameters() {
      if (parameters != null)
        return parameters.Count > 0;
      return false;
    }

    /// <summary>
    /// Designer reset hook; clears both the collection and its input subset.
    /// </summary>
    private void ResetParameters() {
      if (parameters != null) {
        parameters.Clear();
        inputParams.Clear();
      }
    }

    [
    ResDescription("DbCommand_UpdatedRowSource"),
    Category("Update"),
    DefaultValue(System.Data.UpdateRowSource.None)
    ]
    public override UpdateRowSource UpdatedRowSource {
      get {
        return base.UpdatedRowSource;
      }
      set {
        base.UpdatedRowSource = value;
      }
    }

    protected override Devart.Common.ILocalFailoverManager LocalFailoverManager {
      get { return connection.LocalFailoverManager; }
    }
  }
}
