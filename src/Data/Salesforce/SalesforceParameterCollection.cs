/*
 * Holds a command's parameters and adds typed Add shortcuts that build a SalesforceParameter and
 * return what the base Add returns.
 */
using Devart.Common;
using System.ComponentModel;

namespace Devart.Data.Salesforce
{
  /// <summary>
  /// ListBindable(false) keeps designers from offering this collection as a data-binding list.
  /// </summary>
  [ListBindable(false)]
  internal class SalesforceParameterCollection : SqlShimParameterCollection<SalesforceParameter>
  {
    internal SalesforceParameterCollection(SalesforceCommand parent)
      : base(parent)
    {
    }

    public SalesforceParameter Add(string parameterName, SalesforceType type)
    {
      return Add(new SalesforceParameter(parameterName, type));
    }

    public SalesforceParameter Add(string parameterName, SalesforceType type, int size)
    {
      return Add(new SalesforceParameter(parameterName, type, size));
    }

    public SalesforceParameter Add(string parameterName, SalesforceType type, int size, string sourceColumn)
    {
      return Add(new SalesforceParameter(parameterName, type, size, sourceColumn));
    }
  }
}
