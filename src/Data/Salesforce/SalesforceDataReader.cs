using System.Data;
using Devart.Connectivity;

namespace Devart.Data.Salesforce
{
  /// <summary>
  /// Reads the rows of a SalesforceCommand.
  /// </summary>
  internal sealed class SalesforceDataReader : SqlShimDataReader
  {
    internal SalesforceDataReader(SalesforceCommand command, IResultSet resultSet, CommandBehavior behavior)
      : base(command, resultSet, behavior)
    {
    }
  }
}
