/*
 * Takes arrays of REST error entries deserialized from JSON and turns them into either one
 * readable message string or SalesforceError objects that carry the HTTP status code.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;

namespace Devart.Data.Salesforce.Rest
{
  /// <summary>
  /// Newtonsoft.Json fills each field from the JSON property named in its attribute.
  /// </summary>
  [Obfuscation]
  internal class Error
  {
    [Newtonsoft.Json.JsonProperty("message")]
    public string Message;
    [Newtonsoft.Json.JsonProperty("errorCode")]
    public string ErroCode;
    [Newtonsoft.Json.JsonProperty("fields")]
    public string[] Fields;
  }

  internal static class RestErrorHelper
  {
    /// <summary>
    /// Example with prefix "Failed" and two errors: the result is a "Failed" line, then a "Detailed
    /// Errors:" line, then lines such as 1."msg1", [Fields: "Name"], each indented two spaces. A
    /// single error has no number and follows "Detailed Error:" on the same line. A null array
    /// throws.
    /// </summary>
    public static string FormatError(Error[] errors, string prefix = null)
    {
      StringBuilder stringBuilder = new StringBuilder();
      bool isSingle = errors.Length == 1;
      bool standalone = !String.IsNullOrEmpty(prefix);
      string prologue = "";
      if (standalone)
      {
        stringBuilder.AppendLine(prefix);
        if (isSingle)
          stringBuilder.Append("Detailed Error:");
        else
          stringBuilder.AppendLine("Detailed Errors:");
        prologue = "  ";
      }

      for (int i = 0; i < errors.Length; ++i)
      {
        if (i > 0)
          stringBuilder.AppendLine();
        if (isSingle)
          stringBuilder.AppendFormat("{0}\"{1}\"", prologue, errors[i].Message);
        else
          stringBuilder.AppendFormat("{0}{1}.\"{2}\"", prologue, i + 1, errors[i].Message);
        if (errors[i].Fields != null && errors[i].Fields.Length > 0)
          stringBuilder.AppendFormat(", [Fields: {0}]", String.Join(",", errors[i].Fields.Select(x => "\"" + x + "\"").ToArray()));
      }

      return stringBuilder.ToString();
    }

    /// <summary>
    /// Returns null for a null or empty array; otherwise it returns one SalesforceError per entry,
    /// in order, all given the same status code.
    /// </summary>
    public static SalesforceError[] ConvertToSalesforceErrors(Error[] errors, int httpStatusCode)
    {
      if (errors == null || errors.Length == 0)
        return null;

      List<SalesforceError> salesforceErrors = new List<SalesforceError>();
      foreach (Error error in errors)
        salesforceErrors.Add(new SalesforceError(httpStatusCode, error.ErroCode, error.Message, error.Fields));
      return salesforceErrors.ToArray();
    }

  }
}
