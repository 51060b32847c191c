using System.ComponentModel;
using System.ComponentModel.Design;
using Devart.Common;

namespace Devart.Data.Salesforce
{
  /// <summary>
  /// SalesforceCommandBuilder class automatically generates SQL statements for updating of database.
  /// </summary>
  internal class SalesforceCommandBuilder : SqlShimCommandBuilder
  {
    #region Constructors

    /// <summary>
    /// Initializes new instance of the SalesforceCommandBuilder class.
    /// </summary>
    public SalesforceCommandBuilder() : base()
    {
    }

    /// <summary>
    /// Initializes new instance of the SalesforceCommandBuilder class and sets its DataAdapter property to specified instance of SalesforceDataAdapter
    /// </summary>
    /// <param name="adapter">Instanse of the SalesforceDataAdapter class to set as the value for the DataAdapter property</param>
    public SalesforceCommandBuilder(SalesforceDataAdapter adapter) : this()
    {
      // Assigning through the property lets the base class hook this builder into the adapter's
      // RowUpdating event.
      DataAdapter = adapter;
    }

    #endregion

    /// <summary>
    /// Derives parameter information from a stored procedure and populates the Parameters collection of the specified SalesforceCommand object.
    /// </summary>
    /// <param name="command">The SalesforceCommand to be derived.</param>
    public static void DeriveParameters(SalesforceCommand command)
    {
      // Delegates to the base implementation with no Salesforce-specific handling.
      SqlShimCommandBuilder.DeriveParameters(command);
    }

    #region methods

    /// <summary>
    /// Gets the automatically generated value of System.Data.Common.DbDataAdapter.InsertCommand
    /// </summary>
    /// <returns>SalesforceCommand with generated insert SQL statement</returns>
    new public SalesforceCommand GetInsertCommand()
    {
      // These overloads only narrow the return type; the cast assumes the base builds a
      // SalesforceCommand and throws InvalidCastException otherwise.
      return (SalesforceCommand)base.GetInsertCommand();
    }

    /// <summary>
    /// Gets the automatically generated value of System.Data.Common.DbDataAdapter.InsertCommand
    /// </summary>
    /// <param name="useColumnsForParameterNames">If true GetInsertCommand will bind parameters to insert command by corresponding table column name</param>
    /// <returns>SalesforceCommand with generated insert SQL statement</returns>
    new public SalesforceCommand GetInsertCommand(bool useColumnsForParameterNames)
    {
      return (SalesforceCommand)base.GetInsertCommand(useColumnsForParameterNames);
    }

    /// <summary>
    /// Gets the automatically generated value of System.Data.Common.DbDataAdapter.InsertCommand
    /// </summary>
    /// <param name="fields">Fields to include in insert statement</param>
    /// <param name="useColumnsForParameterNames">If true GetInsertCommand will bind parameters to insert command by corresponding table column name</param>
    /// <returns>SalesforceCommand with generated insert SQL statement</returns>
    new public SalesforceCommand GetInsertCommand(string[] fields, bool useColumnsForParameterNames)
    {
      return (SalesforceCommand)base.GetInsertCommand(fields, useColumnsForParameterNames);
    }

    /// <summary>
    /// Gets the automatically generated value of System.Data.Common.DbDataAdapter.UpdateCommand
    /// </summary>
    /// <returns>SalesforceCommand with generated update SQL statement</returns>
    new public SalesforceCommand GetUpdateCommand()
    {
      return (SalesforceCommand)base.GetUpdateCommand();
    }

    /// <summary>
    /// Gets the automatically generated value of System.Data.Common.DbDataAdapter.UpdateCommand
    /// </summary>
    /// <param name="useColumnsForParameterNames">If true GetUpdateCommand will bind parameters to update command by corresponding table column name</param>
    /// <returns>SalesforceCommand with generated update SQL statement</returns>
    new public SalesforceCommand GetUpdateCommand(bool useColumnsForParameterNames)
    {
      return (SalesforceCommand)base.GetUpdateCommand(useColumnsForParameterNames);
    }

    /// <summary>
    /// Gets the automatically generated value of System.Data.Common.DbDataAdapter.UpdateCommand
    /// </summary>
    /// <param name="fields">Fields to include in update statement</param>
    /// <param name="useColumnsForParameterNames">If true GetUpdateCommand will bind parameters to update command by corresponding table column name</param>
    /// <returns>SalesforceCommand with generated update SQL statement</returns>
    new public SalesforceCommand GetUpdateCommand(string[] fields, bool useColumnsForParameterNames)
    {
      return (SalesforceCommand)base.GetUpdateCommand(fields, useColumnsForParameterNames);
    }

    /// <summary>
    /// Gets the automatically generated value of System.Data.Common.DbDataAdapter.DeleteCommand
    /// </summary>
    new public SalesforceCommand GetDeleteCommand()
    {
      return (SalesforceCommand)base.GetDeleteCommand();
    }

    /// <summary>
    /// Gets the automatically generated value of System.Data.Common.DbDataAdapter.DeleteCommand
    /// </summary>
    /// <param name="useColumnsForParameterNames">If true GetDeleteCommand will bind parameters to delete command by corresponding table column name</param>
    new public SalesforceCommand GetDeleteCommand(bool useColumnsForParameterNames)
    {
      return (SalesforceCommand)base.GetDeleteCommand(useColumnsForParameterNames);
    }

    /// <summary>
    /// Hidden from IntelliSense but callable; these also only cast the base result.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    new public SalesforceCommand GetRefreshCommand()
    {
      return (SalesforceCommand)base.GetRefreshCommand();
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    new public SalesforceCommand GetRefreshCommand(bool useColumnsForParameterNames)
    {
      return (SalesforceCommand)base.GetRefreshCommand(useColumnsForParameterNames);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    new public SalesforceCommand GetRefreshCommand(string[] fields, bool useColumnsForParameterNames)
    {
      return (SalesforceCommand)base.GetRefreshCommand(fields, useColumnsForParameterNames);
    }


    #endregion

    #region properties

    /// <summary>
    /// Represent the database table name insert, update or delete
    /// </summary>
    [Category("Update")]
    [Editor("Devart.Common.Design.CommandBuilderUpdatingTableEditor, Devart.Data.Design", "System.Drawing.Design.UITypeEditor, System.Drawing")]
    new public string UpdatingTable
    {
      get { return base.UpdatingTable; }
      set { base.UpdatingTable = value; }

    }

    /// <summary>
    /// Represent the fields names in table delimited with semicolon
    /// </summary>
    [Editor("Devart.Data.Salesforce.Design.SalesforceCommandBuilderUpdatingFieldsEditor, Devart.Data.Salesforce.Design", "System.Drawing.Design.UITypeEditor, System.Drawing")]
    [MergableProperty(false)]
    [Devart.Common.ResDescription("DbCommandBuilder_UpdatingFields")]
    [Category("Update")]
    public override string UpdatingFields
    {
      // Null, not an empty list, means no field restriction, and reads back as an empty string.
      get
      {
        // Guards the string.Join below, which throws ArgumentNullException for a null list.
        if (updatingFieldsList == null)
          return string.Empty;

        // Rejoins with ";" regardless of how the input was delimited, so a value may read back in
        // a different form than it was written.
        return string.Join(";", updatingFieldsList);
      }
      set
      {
        // Comparing the rebuilt string avoids a schema refresh when the same field list is
        // assigned again.
        if (UpdatingFields != value)
        {
          if (Utils.IsEmpty(value))
            updatingFieldsList = null;
          else
            updatingFieldsList = Utils.SplitItems(value, null);
          // Regenerated commands must see the new field list, so any cached schema is dropped.
          RefreshSchema();
        }
      }
    }

    /// <summary>
    /// Represents list of key fields
    /// </summary>
    [Editor("Devart.Data.Salesforce.Design.SalesforceCommandBuilderUpdatingFieldsEditor, Devart.Data.Salesforce.Design", "System.Drawing.Design.UITypeEditor, System.Drawing")]
    [Category("Update")]
    new public string KeyFields
    {
      get { return base.KeyFields; }
      set { base.KeyFields = value; }
    }

    [Category("Update")]
    new public bool SetAllValues
    {
      get
      {
        return base.SetAllValues;
      }
      set
      {
        base.SetAllValues = value;
      }
    }

    /// <summary>
    /// Called by the base when the adapter changes: the current adapter loses this handler and a
    /// newly assigned one gains it. Any adapter passed here must be a SalesforceDataAdapter or the
    /// cast throws.
    /// </summary>
    protected override void SetRowUpdatingHandler(System.Data.Common.DbDataAdapter adapter)
    {
      if (adapter != null)
        if (adapter == base.DataAdapter)
        {
          ((SalesforceDataAdapter)adapter).RowUpdating -= new SalesforceRowUpdatingEventHandler(this.RowUpdatingHandler);
        }
        else
        {
          ((SalesforceDataAdapter)adapter).RowUpdating += new SalesforceRowUpdatingEventHandler(this.RowUpdatingHandler);
        }
    }

    /// <summary>
    /// Gets or sets a SalesforceDataAdapter object for which SQL statements are automatically generated.
    /// </summary>
    [DefaultValue(null)]
    [Editor("Devart.Data.Salesforce.Design.SalesforceDataAdapterEditor, Devart.Data.Salesforce.Design", "System.Drawing.Design.UITypeEditor, System.Drawing")]
    [Category("Data")]
    [Devart.Common.ResDescription("DbCommandBuilder_DataAdapter")]
    new public SalesforceDataAdapter DataAdapter
    {
      // The cast throws InvalidCastException if the base holds a different adapter type.
      get { return (SalesforceDataAdapter)base.DataAdapter; }
      set { base.DataAdapter = value; }
    }

    #endregion
  }
}
