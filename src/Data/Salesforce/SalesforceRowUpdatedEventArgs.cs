using System.Data;
using System.Data.Common;

namespace Devart.Data.Salesforce
{
  /// <summary>
  /// Row-updating event data for Salesforce; it adds nothing to the base and only passes the row,
  /// command, statement type and table mapping through.
  /// </summary>
  internal sealed class SalesforceRowUpdatingEventArgs : RowUpdatingEventArgs
  {
    public SalesforceRowUpdatingEventArgs(DataRow row, IDbCommand command, StatementType statementType, DataTableMapping tableMapping)
      : base(row, command, statementType, tableMapping)
    {
    }

  }

  /// <summary>
  /// Row-updated event data for Salesforce, with the same arguments as the updating one.
  /// </summary>
  internal sealed class SalesforceRowUpdatedEventArgs : RowUpdatedEventArgs
  {
    public SalesforceRowUpdatedEventArgs(DataRow row, IDbCommand command, StatementType statementType, DataTableMapping tableMapping)
      : base(row, command, statementType, tableMapping)
    {
    }

  }

  /// <summary>
  /// The handler type for the typed row events.
  /// </summary>
  internal delegate void SalesforceRowUpdatingEventHandler(object sender, SalesforceRowUpdatingEventArgs e);

  internal delegate void SalesforceRowUpdatedEventHandler(object sender, SalesforceRowUpdatedEventArgs e);
}
