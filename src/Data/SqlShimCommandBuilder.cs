using System;
using System.Data;
using System.Data.Common;
using Devart.Common;

namespace Devart.Data
{
  /// <summary>
  /// Base of the SqlShim command builders: DbCommandBuilder makes the INSERT, UPDATE and DELETE
  /// commands from the select command's schema; the parameters are named @p1, @p2, …
  /// </summary>
  internal abstract class SqlShimCommandBuilder : DbCommandBuilder
  {
    protected string[] updatingFieldsList;
    private string updatingTable = "";
    private string keyFields = "";

    protected SqlShimCommandBuilder()
    {
      // Identifiers in the generated statements are quoted with a double quote on both sides.
      QuotePrefix = "\"";
      QuoteSuffix = "\"";
    }

    /// <summary>
    /// Fills the command's parameters from the names in its text.
    /// </summary>
    public static void DeriveParameters(DbCommandBase command)
    {
      Utils.CheckArgumentNull(command, "command");
      command.DeriveParameters();
    }

    public string UpdatingTable
    {
      get { return updatingTable; }
      // Null is stored as empty. RefreshSchema drops the generated commands, so the next ones are
      // built for the new table.
      set { updatingTable = value ?? ""; RefreshSchema(); }
    }

    public virtual string UpdatingFields
    {
      get { return updatingFieldsList == null ? "" : string.Join(";", updatingFieldsList); }
      // An empty value switches the list off, and the getter then returns "". The getter joins
      // with ";" whatever the split produced.
      set { updatingFieldsList = Utils.IsEmpty(value) ? null : Utils.SplitItems(value, null); RefreshSchema(); }
    }

    public string KeyFields
    {
      get { return keyFields; }
      set { keyFields = value ?? ""; RefreshSchema(); }
    }

    public DbCommand GetInsertCommand(string[] fields, bool useColumnsForParameterNames)
    {
      throw new NotSupportedException("Commands over a chosen list of fields are not supported; set UpdatingFields.");
    }

    public DbCommand GetUpdateCommand(string[] fields, bool useColumnsForParameterNames)
    {
      throw new NotSupportedException("Commands over a chosen list of fields are not supported; set UpdatingFields.");
    }

    public DbCommand GetRefreshCommand()
    {
      throw new NotSupportedException("Refresh commands are not supported.");
    }

    public DbCommand GetRefreshCommand(bool useColumnsForParameterNames)
    {
      throw new NotSupportedException("Refresh commands are not supported.");
    }

    public DbCommand GetRefreshCommand(string[] fields, bool useColumnsForParameterNames)
    {
      throw new NotSupportedException("Refresh commands are not supported.");
    }

    protected void RowUpdatingHandler(object sender, RowUpdatingEventArgs e)
    {
      // Matches the RowUpdating event signature and hands the arguments to the base handler.
      RowUpdatingHandler(e);
    }

    /// <summary>
    /// Left empty so that the schema's column types are not copied onto the parameters.
    /// </summary>
    protected override void ApplyParameterInfo(DbParameter parameter, DataRow row, StatementType statementType, bool whereClause)
    {
      // The parameter's type follows its value.
    }

    protected override string GetParameterName(int parameterOrdinal)
    {
      return "p" + parameterOrdinal;
    }

    protected override string GetParameterName(string parameterName)
    {
      return parameterName;
    }

    protected override string GetParameterPlaceholder(int parameterOrdinal)
    {
      return "@p" + parameterOrdinal;
    }
  }
}
