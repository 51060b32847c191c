using System.ComponentModel;
using System.Data;
using System.Data.Common;

namespace Devart.Data.Salesforce
{
  /// <summary>
  /// Represents a set of commands and a database connection that are used to fill the DataSet
  /// and update Salesforce resources.
  /// </summary>
  /// <remarks>
  /// <para>
  /// <b>SalesforceDataAdapter</b> serves as a <see cref="DataAdapter"/> between a <b>DataSet</b> and an Salesforce resource.</para>
  /// <para>
  /// The SalesforceDataAdapter, serves as a bridge between a <see cref="DataSet"/> and Salesforce resource
  /// for retrieving and saving data. The SalesforceDataAdapter provides this bridge by mapping Fill, which changes
  /// the data in the DataSet to match the data in the data source, and Update, which changes the data in
  /// the data source to match the data in the DataSet.</para>
  /// <para>Data adapters are designed to help transfer data between a DataSet and a
  /// Salesforce or Salesforce resource and vice versa. SalesforceDataAdapter extends the
  /// <see cref="System.Data.Common.DbDataAdapter"/> class, which implements the IDbDataAdapter interface.
  /// IDbDataAdapter includes methods such as Fill, which retrieves data from the database,
  /// and Update, which updates the database with the contents of a DataSet. Whenever
  /// you create an instance of SalesforceDataAdapter, a corresponding <see cref="SalesforceCommand"/>
  /// is also created.</para>
  /// <para>You would typically use SalesforceDataAdapter in conjunction with SalesforceConnection and
  /// SalesforceCommand to increase performance when connecting to a Salesforce. With
  /// SqlDataAdapter, you specify your commands and connections explicitly when you
  /// perform operations with the DataSet.</para>
  /// <para>When the Update method of SalesforceDataAdapter is called, it determines what kind of change
  /// has occurred in the DataSet based on the RowState property of the DataRow in the
  /// DataTable being updated. Depending on whether the value is Added, Modified,
  /// or Deleted, the Insert, Update, or Delete command executes to propagate the row into
  /// Salesforce table or Salesforce resource. Changes to the DataSet must be pushed back to
  /// the Salesforce row by row. You can use the Update method of the <b>SalesforceDataAdapter</b> to resolve
  /// changes made to a DataSet back to a Salesforce resource and vice versa.
  /// If you do not plan to incorporate changes to the DataSet back into Salesforce resources,
  /// you should not use SalesforceDataAdapter. Use <b>SalesforceConnection</b>, and <b>SalesforceCommand</b> instead.
  /// When an instance of SalesforceDataAdapter is expressly created, you can use the SelectCommand,
  /// InsertCommand, UpdateCommand, and DeleteCommand properties of the SalesforceDataAdapter to set
  /// references to the command objects for how to retrieve and update the DataSet.</para>
  /// </remarks>
  [Devart.Common.ResDescription("DbDataAdapter_Description")]
  internal class SalesforceDataAdapter : SqlShimDataAdapter, IDbDataAdapter
  {
    /// <summary>
    /// Keys into the component's Events list; each event needs its own static object so handlers
    /// for the two events stay apart.
    /// </summary>
    private static readonly object eventRowUpdated = new object();
    private static readonly object eventRowUpdating = new object();


    #region Constructors

    /// <summary>
    /// Initializes new instance of SalesforceDataAdapter class.
    /// </summary>
    public SalesforceDataAdapter()
    { }

    /// <summary>
    /// Initializes new instance of SalesforceDataAdapter class with the specified SelectCommand string and SelectConnection.
    /// </summary>
    /// <param name="selectCommandText">An SelectSQL string to be set as the SelectCommand property value.</param>
    /// <param name="selectConnection">SQLConnection that represent a connection to an salesforce instance.</param>
    public SalesforceDataAdapter(string selectCommandText, SalesforceConnection selectConnection)
    {
      // The adapter builds and owns this command; the connection is only referenced.
      SelectCommand = new SalesforceCommand(selectCommandText, selectConnection);
    }

    /// <summary>
    /// Initializes new instance of SalesforceDataAdapter class with SelectCommand object.
    /// </summary>
    /// <param name="selectCommand">An SelectSQL that is property SelectCommand value.</param>
    public SalesforceDataAdapter(SalesforceCommand selectCommand)
    {
      SelectCommand = selectCommand;
    }

    #endregion


    #region SelectCommand

    /// <summary>
    /// SelectSqlCommand to fill Salesforce DataTable.
    /// </summary>
    [Editor("Devart.Data.Salesforce.Design.SalesforceCommandEditor, Devart.Data.Salesforce.Design", "System.Drawing.Design.UITypeEditor, System.Drawing")]
    [MergableProperty(false)]
    [Devart.Common.ResDescription("DbDataAdapter_SelectCommand")]
    [TypeConverter("Devart.Common.Design.ParentTypeConverter, Devart.Data.Design")]
    [Category("Fill")]
    [RefreshProperties(RefreshProperties.Repaint)]
    new public SalesforceCommand SelectCommand
    {
      // Auto-properties that hide the base command properties, so the base class's own storage is
      // never set through these.
      get;
      set;
    }

    #endregion

    #region InsertCommand

    /// <summary>
    /// Insert Sqlcommand.
    /// Used to insert inserted to DataTable into Salesforce resource.
    /// </summary>
    [Editor("Devart.Data.Salesforce.Design.SalesforceCommandEditor, Devart.Data.Salesforce.Design", "System.Drawing.Design.UITypeEditor, System.Drawing")]
    [Devart.Common.ResDescription("DbDataAdapter_InsertCommand")]
    [RefreshProperties(RefreshProperties.Repaint)]
    [Category("Update")]
    [TypeConverter("Devart.Common.Design.ParentTypeConverter, Devart.Data.Design")]
    [MergableProperty(false)]
    new public SalesforceCommand InsertCommand
    {
      get;
      set;
    }

    #endregion

    #region UpdateCommand

    /// <summary>
    /// Update Sqlcommand.
    /// Is using for update the Modified in DataTable objects in Salesforce resource.
    /// </summary>
    [Devart.Common.ResDescription("DbDataAdapter_UpdateCommand")]
    [Editor("Devart.Data.Salesforce.Design.SalesforceCommandEditor, Devart.Data.Salesforce.Design", "System.Drawing.Design.UITypeEditor, System.Drawing")]
    [TypeConverter("Devart.Common.Design.ParentTypeConverter, Devart.Data.Design")]
    [RefreshProperties(RefreshProperties.Repaint)]
    [MergableProperty(false)]
    [Category("Update")]
    new public SalesforceCommand UpdateCommand
    {
      get;
      set;
    }

    #endregion

    #region DeleteCommand

    /// <summary>
    /// Delete Sqlcommand
    /// Used to delete rows deleted from DataTable from the Salesforce resource.
    /// </summary>
    [Devart.Common.ResDescription("DbDataAdapter_DeleteCommand")]
    [RefreshProperties(RefreshProperties.Repaint)]
    [MergableProperty(false)]
    [Editor("Devart.Data.Salesforce.Design.SalesforceCommandEditor, Devart.Data.Salesforce.Design", "System.Drawing.Design.UITypeEditor, System.Drawing")]
    [Category("Update")]
    [TypeConverter("Devart.Common.Design.ParentTypeConverter, Devart.Data.Design")]
    new public SalesforceCommand DeleteCommand
    {
      get;
      set;
    }

    #endregion


    #region IDbDataAdapter Members

    /// <summary>
    /// Explicit implementation so generic ADO.NET callers reach the typed properties; assigning any
    /// other IDbCommand type throws InvalidCastException.
    /// </summary>
    IDbCommand IDbDataAdapter.SelectCommand
    {
      get { return SelectCommand; }
      set { SelectCommand = (SalesforceCommand)value; }
    }
    IDbCommand IDbDataAdapter.InsertCommand
    {
      get { return InsertCommand; }
      set { InsertCommand = (SalesforceCommand)value; }
    }
    IDbCommand IDbDataAdapter.UpdateCommand
    {
      get { return UpdateCommand; }
      set { UpdateCommand = (SalesforceCommand)value; }
    }
    IDbCommand IDbDataAdapter.DeleteCommand
    {
      get { return DeleteCommand; }
      set { DeleteCommand = (SalesforceCommand)value; }
    }

    #endregion

    /// <summary>
    /// Supplies the Salesforce-specific argument types so OnRowUpdating and OnRowUpdated can pass
    /// them to typed handlers.
    /// </summary>
    protected override System.Data.Common.RowUpdatingEventArgs CreateRowUpdatingEvent(DataRow dataRow, IDbCommand command, StatementType statementType, System.Data.Common.DataTableMapping tableMapping)
    {
      return new SalesforceRowUpdatingEventArgs(dataRow, command, statementType, tableMapping);
    }

    protected override RowUpdatedEventArgs CreateRowUpdatedEvent(DataRow dataRow, IDbCommand command, StatementType statementType, System.Data.Common.DataTableMapping tableMapping)
    {
      return new SalesforceRowUpdatedEventArgs(dataRow, command, statementType, tableMapping);
    }

    /// <summary>
    /// Handlers run only for the Salesforce argument type; any other argument type is skipped
    /// silently.
    /// </summary>
    protected override void OnRowUpdating(RowUpdatingEventArgs value)
    {
      SalesforceRowUpdatingEventHandler handler = (SalesforceRowUpdatingEventHandler)Events[eventRowUpdating];
      if ((handler != null) && (value is SalesforceRowUpdatingEventArgs))
      {
        handler(this, (SalesforceRowUpdatingEventArgs)value);
      }
    }

    /// <summary>
    /// Same type check as OnRowUpdating, so handlers never receive a base RowUpdatedEventArgs.
    /// </summary>
    protected override void OnRowUpdated(RowUpdatedEventArgs value)
    {
      SalesforceRowUpdatedEventHandler handler = (SalesforceRowUpdatedEventHandler)Events[eventRowUpdated];
      if ((handler != null) && (value is SalesforceRowUpdatedEventArgs))
      {
        handler(this, (SalesforceRowUpdatedEventArgs)value);
      }
    }

    /// <summary>
    /// Stored in the component Events list, which holds handlers only where one has been added.
    /// </summary>
    [Devart.Common.ResDescription("DbDataAdapter_RowUpdating")]
    public event SalesforceRowUpdatingEventHandler RowUpdating
    {
      add { Events.AddHandler(eventRowUpdating, value); }
      remove { Events.RemoveHandler(eventRowUpdating, value); }
    }

    [Devart.Common.ResDescription("DbDataAdapter_RowUpdated")]
    public event SalesforceRowUpdatedEventHandler RowUpdated
    {
      add { Events.AddHandler(eventRowUpdated, value); }
      remove { Events.RemoveHandler(eventRowUpdated, value); }
    }
  }
}
