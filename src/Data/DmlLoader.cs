/*
 * Loads rows one at a time into a table described by connection metadata, sending each row as its
 * own parameterized INSERT, UPDATE or DELETE and keeping one result per row. SqlShimLoader holds
 * the mode, batch size, result list and cached metadata object, blocks property changes while
 * open, checks columns against metadata, and hands back results once closed. DmlLoader.Open
 * resolves metadata, columns, the ordinal-to-field map and key fields; SetValue fills the pending
 * row; NextRow and Close pass it to Execute, which builds, runs and records it. The calls must go
 * in this order: configure, Open, SetValue and NextRow per row, Close, then GetResults.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using Connectivity = Devart.Connectivity;
using Common = Devart.Common;
using Devart.Connectivity;
using Devart.Data.Salesforce;

namespace Devart.Data
{
  internal class DmlLoader: SqlShimLoader
  {
    #region Constructors
    public DmlLoader()
      : this(string.Empty)
    { }

    public DmlLoader(string tableName)
      : this(tableName, null)
    { }

    public DmlLoader(string tableName, SqlShimConnection connection)
      : this(tableName, LoaderMode.Insert, connection)
    { }

    public DmlLoader(string tableName, LoaderMode mode)
      : this(tableName, mode, null)
    { }

    /// <summary>
    /// Every shorter constructor chains here, so each instance starts with an empty pending row and
    /// the requested mode, which overrides the Insert mode set by the base constructor.
    /// </summary>
    public DmlLoader(string tableName, LoaderMode mode, SqlShimConnection connection)
      : base(tableName, connection)
    {
      BatchSize = 1;
      currentRow = new Dictionary<Connectivity.IMetadataObjectField, object>();
      emptyRow = true;
      Mode = mode;
    }
    #endregion

    #region Properties
    [Category("Behavior")]
    [RefreshProperties(RefreshProperties.Repaint)]
    [MergableProperty(false)]
    [TypeConverter("Devart.Common.Design.ParentTypeConverter, Devart.Data.Design")]
    [Common.ResDescription("DbLoader_Connection")]
    public new SqlShimConnection Connection
    {
      get => (SqlShimConnection)base.Connection;
      set
      {
        // Throws while the loader is open, so the connection and the metadata read from it cannot
        // change during a load.
        EnsureClosed(nameof(Connection));
        base.Connection = value;
      }
    }

    [Common.ResDescription("DbLoader_TableName")]
    [Category("Data")]
    [RefreshProperties(RefreshProperties.Repaint)]
    public new string TableName
    {
      get => base.TableName;
      set
      {
        EnsureClosed(nameof(TableName));
        base.TableName = value;
      }
    }

    public string[] KeyFields
    {
      get => keyFields;
      set
      {
        EnsureClosed(nameof(KeyFields));
        // Compares array references only, so assigning a different array with the same names still
        // replaces it.
        if (keyFields != value)
          keyFields = value;
      }
    }
    #endregion

    #region Methods
    public override void Open()
    {
      // A second Open while already open does nothing, so results and the pending row are kept.
      if (isOpened)
        return;

      CheckTableName();
      CheckConnection();

      service = Connection.InternalConnection.Service;
      mdObject = GetObject(TableName);

      // Fails before any column work if the connection is read-only or the table lacks the
      // operation the mode needs.
      CheckSupportedOperation(mdObject, Mode);

      // With no columns configured, columns are built from metadata; otherwise the configured
      // columns must exist in the table and have compatible types.
      if (Columns.Count == 0)
        CreateColumns();
      else
        CheckColumns();

      // Maps each column ordinal to its metadata field, so SetValue(i) can find the field without
      // a name lookup.
      mdFields = new Dictionary<int, Connectivity.IMetadataObjectField>(Columns.Count);
      for (int i = 0; i < Columns.Count; i++)
        mdFields.Add(i, mdObject.GetField(Columns[i].Name));

      // Explicit KeyFields take precedence over the metadata Primary flags; names not found among
      // the table fields are dropped, so KeyFields {"Id", "Nope"} yields only Id.
      if (keyFields != null && keyFields.Length > 0)
        mdKeyFields = mdObject.Fields.Where(x => keyFields.Contains(x.Name)).ToArray();
      else
        mdKeyFields = mdObject.Fields.Where(x => x.Primary == true).ToArray();

      if (Mode == LoaderMode.Update || Mode == LoaderMode.Delete)
      {
        // Update and Delete need at least one key field, and every key field flagged Primary or
        // RequiredDMLKey must be among the columns; key fields with neither flag may be left out.
        if (mdKeyFields.Count() == 0 || mdKeyFields.Where(id => id.Primary || id.RequiredDMLKey).Any(id => !Columns.Contains(id.Name)))
          throw new InvalidOperationException("Key fields are required to update, and delete operations.");
      }

      // Reopening starts a fresh result list, so results from an earlier load are lost; wasOpened
      // lets GetResults tell a loader that was never opened from one that was.
      results = new List<LoaderResult>();
      currentRow = new Dictionary<Connectivity.IMetadataObjectField, object>();
      emptyRow = true;
      isOpened = true;
      wasOpened = true;
    }

    /// <summary>
    /// Differs from the base version only in honouring KeyFields: when they are set, the named
    /// fields instead of the Primary ones are added for Update, Delete and Upsert.
    /// </summary>
    public override void CreateColumns()
    {
      CheckTableName();
      CheckConnection();

      SqlShimLoaderColumnCollection columns = Columns;
      columns.Clear();

      // The metadata object is cached; Open sets it first, so the lookup happens only when this is
      // called before Open.
      if (mdObject == null)
        mdObject = GetObject(TableName);

      foreach (Connectivity.IMetadataObjectField mdField in mdObject.Fields)
      {
        // Createable fields are always included; key fields are added only in modes that need them
        // to locate the row.
        if (mdField.Createable || ((keyFields?.Length > 0 ? keyFields.Contains(mdField.Name) : mdField.Primary) && (Mode == LoaderMode.Update || Mode == LoaderMode.Delete || Mode == LoaderMode.Upsert)))
        {
          SqlShimLoaderColumn column = new SqlShimLoaderColumn(mdField.Name, mdField.DbType, mdField.Length, mdField.Precision, mdField.Scale);
          columns.Add(column);
        }
      }
    }

    public override void SetValue(int i, object value)
    {
      CheckOpen();

      // The index is checked against Columns rather than mdFields, which Open sized to the same
      // count.
      if (i < 0 || i >= Columns.Count)
        throw new IndexOutOfRangeException(string.Format(Devart.Common.Res.GetString("DbLoader_ColunmWithIndexDoesNotExist"), i.ToString()));

      // The row is marked non-empty even if the value is dropped below, so a row whose values are
      // all dropped still reaches Execute and is recorded as "Not found data".
      emptyRow = false;

      // A null for a non-nullable field is dropped unless the mode is Delete or it is a Required
      // field in Insert. In Update, Name = null on a non-nullable field simply leaves Name out of
      // the SET list. In Insert, a Required null is kept so Execute can report it.
      if (!mdFields[i].Nullable && (value == null || value == DBNull.Value) && (Mode != LoaderMode.Insert || !mdFields[i].Required) && Mode != LoaderMode.Delete)
        return;

      if (Mode == LoaderMode.Insert && !mdFields[i].Createable)
        return;

      // Update keeps key and DML key fields for the WHERE clause and updateable fields for SET;
      // values for any other field are ignored.
      if (Mode == LoaderMode.Update && !mdKeyFields.Contains(mdFields[i]) && !mdFields[i].RequiredDMLKey && !mdFields[i].DMLKey && !mdFields[i].Updateable)
        return;

      // Setting the same column twice in one row keeps only the last value.
      if (currentRow.ContainsKey(mdFields[i]))
        currentRow[mdFields[i]] = value;
      else
        currentRow.Add(mdFields[i], value);
    }

    /// <summary>
    /// Each row is sent as soon as NextRow is called; nothing waits for BatchSize rows.
    /// </summary>
    public override void NextRow()
    {
      CheckOpen();

      Execute();
    }

    public override void Close(bool sendData = true)
    {
      if (!isOpened)
        return;

      // Cleared before the final Execute, so the loader counts as closed even if that call throws.
      isOpened = false;

      if (sendData)
      {
        // Flushes a row that was filled but not followed by NextRow; if NextRow already ran, the
        // row is empty and Execute does nothing.
        Execute();

        LoaderResult[] failedResults = results.Where(x => x.Success == false).ToArray();
        // Rows that failed as a whole raise one exception carrying the success count and the
        // failed results; the results stay available through GetResults.
        if (failedResults.Length > 0)
          throw new SqlShimLoaderException(results.Count - failedResults.Length, failedResults);
      }
    }

    protected virtual void Execute()
    {
      // Nothing happens unless SetValue was called since the last execution.
      if (!emptyRow)
      {
        if (currentRow.Count > 0)
        {
          StringBuilder sql = new StringBuilder();
          string validationErrorText = null;
          // RETURNING is added only for Insert with at least one key field, so generated keys can
          // come back from the server.
          bool returning = SupportReturning && mdKeyFields.Length > 0 && Mode == LoaderMode.Insert;

          IEnumerable<KeyValuePair<Connectivity.IMetadataObjectField, object>> updateColumns = null;
          IEnumerable<KeyValuePair<Connectivity.IMetadataObjectField, object>> keyColumns = null;

          switch (Mode)
          {
            case LoaderMode.Insert:
              // Insert uses every kept value. Both the SQL text and the parameter loop below
              // enumerate the same unchanged dictionary, so placeholder pN and parameter pN refer
              // to the same field.
              updateColumns = currentRow;
              // A Required field with no default value and a null value makes the row fail without
              // being sent, since the server would reject it.
              if (updateColumns.Any(c => c.Key.Required && string.IsNullOrEmpty(c.Key.DefaultValue) && (c.Value == null || c.Value == DBNull.Value)))
              {
                var col = updateColumns.First(c => c.Key.Required && string.IsNullOrEmpty(c.Key.DefaultValue) && (c.Value == null || c.Value == DBNull.Value));
                var missingColumnName = col.Key.Name;
                validationErrorText = $"Required column '{missingColumnName}' does not accept NULL values.";
              }
              // With prefix "@" and values for Name and Phone, this yields INSERT INTO
              // Account(Name, Phone) VALUES (@p0,@p1), with names quoted if needed.
              sql.Append(string.Format("INSERT INTO {0}({1}) VALUES ({2})",
                QuoteIfNeed(mdObject.Name),
                string.Join(", ", updateColumns.Select(x => QuoteIfNeed(x.Key.Name)).ToArray()),
                string.Join(",", updateColumns.Select((x, index) => FormatParameter(string.Format(ParameterPrefix + "p{0}", index), x.Key)).ToArray())));
              if (returning) 
                sql.Append(" RETURNING " + string.Join(", ", mdKeyFields.Select(f => QuoteIfNeed(f.Name)).ToArray()));

              break;
            case LoaderMode.Update:
              // Key and DML key fields are kept out of SET; they are used only to find the row.
              updateColumns = currentRow.Where(r => !mdKeyFields.Contains(r.Key) && !r.Key.RequiredDMLKey && !r.Key.DMLKey);
              // A row holding only key values has nothing to change and fails here without being
              // sent.
              if (updateColumns.Count() == 0)
              {
                validationErrorText = $"There are no columns to update for the '{mdObject.Name}' table - all the specified columns are non-updatable columns.";
                break;
              }
              sql.Append(
                string.Format("UPDATE {0} SET {1}",
                  QuoteIfNeed(mdObject.Name),
                  string.Join(", ", updateColumns.Select((x, index) => string.Format("{0} = {1}", QuoteIfNeed(x.Key.Name), FormatParameter(string.Format(ParameterPrefix + "p{0}", index), x.Key))).ToArray()))
                  );

              // WHERE placeholders continue after the SET ones: two SET columns and one key give
              // SET a = @p0, b = @p1 WHERE id = @p2, which matches the order parameters are added
              // below.
              keyColumns = currentRow.Where(r => mdKeyFields.Contains(r.Key) || r.Key.RequiredDMLKey || r.Key.DMLKey);
              if (keyColumns.Count() > 0)
                sql.Append(" WHERE " + string.Join(" AND ", keyColumns.Select((x, index) =>
                  string.Format("{0} = {1}", QuoteIfNeed(x.Key.Name), string.Format(ParameterPrefix + "p{0}", updateColumns.Count() + index))
                  ).ToArray()));
              else
                validationErrorText = $"Key cannot be NULL for {Mode} operation.";

              break;
            case LoaderMode.Delete:
              // Delete uses only key values and numbers them from p0; updateColumns stays null, so
              // only key parameters are added.
              keyColumns = currentRow.Where(r => mdKeyFields.Contains(r.Key) || r.Key.RequiredDMLKey || r.Key.DMLKey);
              if (keyColumns.Count() > 0)
                sql.Append(string.Format(
                  "DELETE FROM {0} WHERE {1}",
                  QuoteIfNeed(mdObject.Name),
                  string.Join(" AND ", keyColumns.Select((x, index) => string.Format("{0} = {1}", QuoteIfNeed(x.Key.Name), string.Format(ParameterPrefix + "p{0}", index))).ToArray())));
              else
                validationErrorText = $"Key cannot be NULL for {Mode} operation.";
              break;
            // Upsert passes CheckSupportedOperation in Open but reaches this branch, so it throws
            // when the first row is executed.
            default:
              throw new NotSupportedException(string.Format("Component doesn't support '{0}' operation.", Mode.ToString()));
          }

          // Validation failures become failed results with no round trip to the server, and Close
          // reports them together with server failures.
          if (!string.IsNullOrEmpty(validationErrorText))
          {
            LoaderResult lr = default(LoaderResult);
            lr.Success = false;
            lr.ErrorText = validationErrorText;
            results.Add(lr);
          }
          else
          {
            using (Common.DbCommandBase cmd = (Common.DbCommandBase)Connection.CreateCommand())
            {
              cmd.CommandText = sql.ToString();
              int parameterIndex = 0;

              if (updateColumns != null)
              {
                foreach (var pair in updateColumns)
                {
                  DbParameter parameter = cmd.CreateParameter();
                  // Parameter names carry no prefix, while the SQL text puts ParameterPrefix
                  // before the same pN name.
                  parameter.ParameterName = string.Format("p{0}", parameterIndex++);
                  parameter.DbType = pair.Key.DbType;
                  parameter.Value = pair.Value;
                  // Lets subclasses set provider-specific parameter properties from field
                  // metadata.
                  InitExtraCommandParameter(parameter, pair.Key);
                  cmd.Parameters.Add(parameter);
                }
              }
              if (keyColumns != null)
              {
                foreach (var pair in keyColumns)
                {
                  DbParameter parameter = cmd.CreateParameter();
                  parameter.ParameterName = string.Format("p{0}", parameterIndex++);
                  parameter.DbType = pair.Key.DbType;
                  parameter.Value = pair.Value;
                  InitExtraCommandParameter(parameter, pair.Key);
                  cmd.Parameters.Add(parameter);
                }
              }

              LoaderResult loaderResult = default(LoaderResult);
              loaderResult.Id = null;

              try
              {
                if (returning)
                {
                  // One key field comes back as a scalar; several come back as a row read in
                  // mdKeyFields order, the same order the RETURNING list uses.
                  if (mdKeyFields.Length == 1)
                  {
                    loaderResult.Id = cmd.ExecuteScalar();
                  }
                  else
                  {
                    using (var reader = cmd.ExecuteReader())
                    {
                      if (reader.Read())
                      {
                        object[] ids = new object[mdKeyFields.Length];
                        for (int i = 0; i < mdKeyFields.Length; i++)
                          ids[i] = reader.GetValue(i);
                        loaderResult.Id = ids;
                      }
                    }
                  }
                  // Success is set even when the reader returns no row; Id then stays null and is
                  // filled from the row values below.
                  loaderResult.Success = true;
                }
                else
                {
                  int affectedRows = cmd.ExecuteNonQuery();
                  // Zero affected rows is a failure for Update but a success for Delete, so
                  // deleting a missing row is not reported.
                  if (affectedRows > 0 || Mode == LoaderMode.Delete)
                    loaderResult.Success = true;
                  else
                  {
                    loaderResult.Success = false;
                    loaderResult.ErrorText = $"Not found row for {Mode}.";
                  }
                }
              }
              catch (Exception ex)
              {
                // A fatal connection error stops the whole load by propagating out of NextRow or
                // Close; any other error is recorded for this row and loading goes on.
                if (ex is SqlShimException && ((SqlShimException)ex).IsFatal)
                  throw;
                loaderResult.Success = false;
                loaderResult.ErrorText = ex.Message;
              }

              // With no returned Id, the key values the caller supplied are used; for keys (A, B)
              // with only A = 5 set, Id becomes [5, null].
              if (loaderResult.Id == null && mdKeyFields.Length > 0)
              {
                if (mdKeyFields.Length == 1)
                {
                  if (currentRow.ContainsKey(mdKeyFields[0]))
                    loaderResult.Id = currentRow[mdKeyFields[0]];
                }
                else
                {
                  object[] ids = new object[mdKeyFields.Length];
                  for (int i = 0; i < mdKeyFields.Length; i++)
                    if (currentRow.ContainsKey(mdKeyFields[i]))
                      ids[i] = currentRow[mdKeyFields[i]];
                  loaderResult.Id = ids;
                }
              }

              // Each executed row adds exactly one result, whether it failed validation, ran, or
              // had no data, so results follow row order.
              results.Add(loaderResult);
            }
          }
        }
        else
        {
          LoaderResult lr = default(LoaderResult);
          lr.Id = null;
          lr.Success = false;
          lr.ErrorText = $"Not found data for {Mode}.";
          results.Add(lr);
        }
        // The pending row is cleared after success and after non-fatal failure alike; a fatal
        // exception skips this, but Open creates a fresh row next time.
        currentRow = new Dictionary<Connectivity.IMetadataObjectField, object>();
        emptyRow = true;
      }
    }

    /// <summary>
    /// Hook for subclasses to wrap a placeholder in the INSERT value list and UPDATE SET list;
    /// WHERE placeholders do not go through it.
    /// </summary>
    protected virtual string FormatParameter(string name, Connectivity.IMetadataObjectField field) { return name; }
    protected virtual void InitExtraCommandParameter(DbParameter parameter, Connectivity.IMetadataObjectField field)
    { }

    #endregion

    internal Dictionary<int, Connectivity.IMetadataObjectField> mdFields;
    internal Connectivity.IMetadataObjectField[] mdKeyFields;
    internal IService service;
    string[] keyFields;
    internal Dictionary<Connectivity.IMetadataObjectField, object> currentRow;
    bool emptyRow;

    /// <summary>
    /// Subclasses return false where the server has no RETURNING clause; inserts then run as
    /// non-queries and Id comes from supplied key values.
    /// </summary>
    protected virtual bool SupportReturning => true;
    protected virtual string ParameterPrefix => "@";
  }

  /// <summary>
  /// Base of the loader, holding mode, batch size, results and cached metadata, plus
  /// metadata-driven column creation and validation.
  /// </summary>
  internal abstract class SqlShimLoader : Common.DbLoader
  {
    #region Fields

    private LoaderMode mode;
    private int batchSize;
    protected bool wasOpened;
    protected List<LoaderResult> results;
    internal Connectivity.IMetadataObject mdObject;
    #endregion

    #region Constructors
    public SqlShimLoader()
      : this(string.Empty)
    { }

    public SqlShimLoader(string tableName)
      : this(tableName, null)
    { }

    public SqlShimLoader(string tableName, SqlShimConnection connection)
    {
      // Assigns through the inherited properties, so their own checks apply during construction.
      this.TableName = tableName;
      this.Connection = connection;
      this.mode = LoaderMode.Insert;
    }
    #endregion

    #region Properties
    [Category("Options")]
    [Common.ResDescription("SqlShimLoader_Mode")]
    [DefaultValue(LoaderMode.Insert)]
    [RefreshProperties(RefreshProperties.Repaint)]
    public LoaderMode Mode
    {
      get => mode;
      set
      {
        EnsureClosed(nameof(Mode));
        mode = value;
      }
    }

    [Common.ResDescription("SqlShimLoader_BatchSize")]
    [DefaultValue(1)]
    [Category("Options")]
    public int BatchSize
    {
      get => batchSize;
      set
      {
        EnsureClosed(nameof(BatchSize));
        batchSize = value;
      }
    }

    [Common.ResDescription("DbLoader_Columns")]
    [MergableProperty(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    [Category("Data")]
    public new SqlShimLoaderColumnCollection Columns => (SqlShimLoaderColumnCollection)base.Columns;
    #endregion

    /// <summary>
    /// Closing with the default sendData flushes any pending row; exceptions are swallowed, so
    /// failed rows do not stop disposal.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      try
      {
        if (disposing)
        {
          Close();
        }
      }
      catch { }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Builds columns from createable fields, adding Primary fields for modes that must locate
    /// existing rows.
    /// </summary>
    public override void CreateColumns()
    {
      CheckTableName();
      CheckConnection();

      SqlShimLoaderColumnCollection columns = Columns;
      columns.Clear();

      if (mdObject == null)
        mdObject = GetObject(TableName);

      foreach (Connectivity.IMetadataObjectField mdField in mdObject.Fields)
      {
        if (mdField.Createable
          || (mdField.Primary && (Mode == LoaderMode.Update || Mode == LoaderMode.Delete || Mode == LoaderMode.Upsert)))
        {
          SqlShimLoaderColumn column = new SqlShimLoaderColumn(mdField.Name, mdField.DbType, mdField.Length, mdField.Precision, mdField.Scale);
          columns.Add(column);
        }
      }
    }

    /// <summary>
    /// Looks up the table through the connection's service; subclasses may resolve names another
    /// way.
    /// </summary>
    protected virtual Connectivity.IMetadataObject GetObject(string name)
    {
      IService service = ((SqlShimConnection)Connection).InternalConnection.Service;
      return service.Metadata.GetObject(TableName);
    }

    public LoaderResult[] GetResults()
    {
      // Results exist only after Open, and only once the load is closed are they complete.
      if (!wasOpened)
        throw new InvalidOperationException(Devart.Common.Res.GetString("SqlShimLoader_GetResultsInvalidState"));
      if (isOpened)
        throw new InvalidOperationException(Devart.Common.Res.GetString("SqlShimLoader_CallingMethod", nameof(GetResults)));

      // Returns a copy, so callers cannot change the loader's list.
      return results.ToArray();
    }

    internal void CheckSupportedOperation(Connectivity.IMetadataObject mdObject, LoaderMode mode)
    {
      // A read-only connection rejects every mode before the per-mode checks.
      if (((SqlShimConnectionOptions)((SqlShimConnection)Connection).ConnectionOptions).Readonly)
        throw new InvalidOperationException(Devart.Common.Res.GetString("Loader_ReadonlySource"));
      switch (mode)
      {
        case LoaderMode.Insert:
          if (!mdObject.Createable)
            throw new InvalidOperationException(string.Format("Table '{0}' does not support INSERT operation.", mdObject.Name));
          break;
        case LoaderMode.Update:
          if (!mdObject.Updateable)
            throw new InvalidOperationException(string.Format("Table '{0}' does not support UPDATE operation.", mdObject.Name));
          break;
        case LoaderMode.Delete:
          if (!mdObject.Deletable)
            throw new InvalidOperationException(string.Format("Table '{0}' does not support DELETE operation.", mdObject.Name));
          break;
        // Upsert requires the table to allow both insert and update.
        case LoaderMode.Upsert:
          if (!mdObject.Createable)
            throw new InvalidOperationException(string.Format("Table '{0}' does not support INSERT operation.", mdObject.Name));
          if (!mdObject.Updateable)
            throw new InvalidOperationException(string.Format("Table '{0}' does not support UPDATE operation.", mdObject.Name));
          break;
      }
    }

    protected void CheckColumns()
    {
      foreach (SqlShimLoaderColumn loaderColumn in Columns)
      {
        // Each configured column must exist in the table; the first missing one ends Open with an
        // error.
        if (!mdObject.FieldExists(loaderColumn.Name))
          throw new InvalidOperationException(string.Format("The '{0}' column does not exist in the '{1}' table.", loaderColumn.Name, TableName));

        Connectivity.IMetadataObjectField field = mdObject.GetField(loaderColumn.Name);
        if (!IsConvertibleTypes(loaderColumn.DbType, field.DbType))
          throw new InvalidOperationException(string.Format("The '{0}' column has DbType '{1}', which is different from the target column DbType '{2}'."
            , field.Name, loaderColumn.DbType, field.DbType));
      }
    }

    /// <summary>
    /// Accepts identical types, String with Guid either way, any mix of integer and numeric types,
    /// and any two date types. For example Int32 into Decimal passes, but String into Int32 fails.
    /// </summary>
    private bool IsConvertibleTypes(DbType columnType, DbType fieldType)
    {
      if (columnType == fieldType)
        return true;
      else if (columnType == DbType.String && fieldType == DbType.Guid)
        return true;
      else if (columnType == DbType.Guid && fieldType == DbType.String)
        return true;
      else if (IsInteger(columnType) && IsInteger(fieldType))
        return true;
      else if (IsNumeric(columnType) && IsNumeric(fieldType))
        return true;
      else if (IsInteger(columnType) && IsNumeric(fieldType))
        return true;
      else if (IsNumeric(columnType) && IsInteger(fieldType))
        return true;
      else if (IsDate(columnType) && IsDate(fieldType))
        return true;
      else
        return false;
    }

    private bool IsInteger(DbType dbType)
    {
      return dbType == DbType.Byte || dbType == DbType.SByte || dbType == DbType.Int16 || dbType == DbType.Int32
        || dbType == DbType.Int64 || dbType == DbType.UInt16 || dbType == DbType.UInt32 || dbType == DbType.UInt64;
    }

    private bool IsNumeric(DbType dbType)
    {
      return dbType == DbType.Single || dbType == DbType.Currency || dbType == DbType.Double || dbType == DbType.Decimal;
    }

    private bool IsDate(DbType dbType)
    {
      return dbType == DbType.Date || dbType == DbType.DateTime || dbType == DbType.DateTime2
        || dbType == DbType.DateTimeOffset;
    }

    /// <summary>
    /// Makes base.Columns a SqlShimLoaderColumnCollection, which the Columns cast relies on.
    /// </summary>
    protected override Common.DbLoaderColumnCollection InitColumns()
    {
      return new SqlShimLoaderColumnCollection();
    }

    protected override Common.DbLoaderColumn CreateColumn(string name, Type type)
    {
      // The column's DbType is mapped from the CLR type given by the caller.
      return new SqlShimLoaderColumn(name, Connectivity.TypeUtils.TypeToDbType(type));
    }

    protected override string QuoteIfNeed(string name)
    {
      // Already quoted names pass through unchanged; otherwise embedded double quotes are doubled
      // before quoting, so a"b becomes a""b.
      return SqlShimUtils.IsQuoted(name) ? name : SqlShimUtils.QuoteIfNeed(EscapeDoubleQuotes(name));
    }

    protected override string UnQuote(string name)
    {
      return SqlShimUtils.UnQuote(name);
    }

    protected void EnsureClosed(string propName)
    {
      // Shared guard for every property setter: configuration can change only while the loader is
      // closed.
      if (isOpened)
        throw new InvalidOperationException(Devart.Common.Res.GetString("SqlShimLoader_ChangingProperty", propName));
    }

    protected static string EscapeDoubleQuotes(string str)
    {
      return str.Replace("\"", "\"\"");
    }
  }

}
