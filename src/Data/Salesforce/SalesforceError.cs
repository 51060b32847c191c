using System;
using System.Collections.Generic;

namespace Devart.Data.Salesforce
{
  /// <summary>
  /// One error that the server reported for a record or a request.
  /// </summary>
  [Serializable]
  internal class SalesforceError
  {
    /// <summary>
    /// Fields may be null; the array is kept as passed, not copied.
    /// </summary>
    public SalesforceError(int code, string statusCode, string message, string[] fields)
    {
      Code = code;
      StatusCode = statusCode;
      Message = message;
      Fields = fields;
    }

    public int Code { get; private set; }

    public string StatusCode { get; private set; }

    public string Message { get; private set; }

    public string[] Fields { get; private set; }

    public override string ToString()
    {
      // Only the message; code, status and fields are left out.
      return Message;
    }
  }

  /// <summary>
  /// The list constructor copies the given errors, so later changes to the source do not show here.
  /// </summary>
  [Serializable]
  internal class SalesforceErrorCollection : List<SalesforceError>
  {
    public SalesforceErrorCollection()
    {
    }

    public SalesforceErrorCollection(IEnumerable<SalesforceError> errors)
      : base(errors)
    {
    }
  }
}
