using System;
using System.Collections.Generic;

namespace Devart.Data.Salesforce
{
  /// <summary>
  /// The SOQL functions of one field that a query may use as they are.
  /// </summary>
  internal static class SoqlFunctionsFactory
  {
    private static readonly HashSet<string> Functions = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
    {
      "CALENDAR_MONTH",
      "CALENDAR_QUARTER",
      "CALENDAR_YEAR",
      "DAY_IN_MONTH",
      "DAY_IN_WEEK",
      "DAY_IN_YEAR",
      "DAY_ONLY",
      "FISCAL_MONTH",
      "FISCAL_QUARTER",
      "FISCAL_YEAR",
      "HOUR_IN_DAY",
      "WEEK_IN_MONTH",
      "WEEK_IN_YEAR",
      "convertTimezone",
      "convertCurrency",
      "toLabel",
      "FORMAT"
    };

    internal static bool IsFunction(string name)
    {
      return name != null && Functions.Contains(name);
    }
  }
}
