/*
 * Defines the exception the provider raises, which carries a numeric code, a cause text and an
 * optional error collection. A loader subclass adds counts of succeeded and failed records. Each
 * class writes its extra values in GetObjectData and reads them back under the same keys in its
 * serialization constructor, so any key change must be made in both places.
 */
using Devart.Common;
using System;
using System.Reflection;
using System.Runtime.Serialization;

namespace Devart.Data.Salesforce
{
  [Serializable, Obfuscation]
  internal class SalesforceException : System.Data.Common.DbException
  {
    /// <summary>
    /// Leaves Code at 0 and Cause and Errors null, unlike the overloads taking an error code, which
    /// set Cause to "Unexpected".
    /// </summary>
    internal SalesforceException(string message, Exception innerException) :
      base(message, innerException)
    {
    }

    internal SalesforceException(string message, int errorCode) : base(message)
    {
      Code = errorCode;
      Cause = "Unexpected";
    }

    internal SalesforceException(string message, int errorCode, Exception innerEx) : base(message, innerEx)
    {
      Code = errorCode;
      Cause = "Unexpected";
    }

    /// <summary>
    /// Chains to the code overload first, so the given cause replaces the default one.
    /// </summary>
    internal SalesforceException(string message, int errorCode, string cause) : this(message, errorCode)
    {
      Cause = cause;
    }

    internal SalesforceException(string message, int errorCode, SalesforceErrorCollection errors) : this(message, errorCode)
    {
      Errors = errors;
    }

    internal SalesforceException(string message, int errorCode, string cause, SalesforceErrorCollection errors) : this(message, errorCode, cause)
    {
      Errors = errors;
    }

    /// <summary>
    /// Keys must match those written in GetObjectData; a missing key makes SerializationInfo throw
    /// during deserialization.
    /// </summary>
    internal SalesforceException(SerializationInfo si, StreamingContext context) : base(si, context)
    {
      Code = si.GetInt32("code");
      Cause = si.GetString("cause");
      Errors = (SalesforceErrorCollection)si.GetValue("errors", typeof(SalesforceErrorCollection));
    }

    public int Code { get; private set; }

    public string Cause { get; private set; }

    public SalesforceErrorCollection Errors { get; private set; }

    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      base.GetObjectData(info, context);
      info.AddValue("code", Code, typeof(int));
      info.AddValue("cause", Cause, typeof(string));
      info.AddValue("errors", Errors, typeof(SalesforceErrorCollection));
    }
  }

  [Serializable]
  internal sealed class SalesforceLoaderException : SalesforceException
  {
    /// <summary>
    /// Uses code -1 and a resource message; the two record counts come from the caller.
    /// </summary>
    internal SalesforceLoaderException(int succeded, int failed, SalesforceErrorCollection errors)
      : base(SalesforceRes.GetString(SalesforceRes.SalesforceLoaderBulkLoadFailed), -1, errors)
    {
      RecordsSucceded = succeded;
      RecordsFailed = failed;
    }

    private SalesforceLoaderException(SerializationInfo si, StreamingContext context) : base(si, context)
    {
      RecordsSucceded = si.GetInt32("succeded");
      RecordsFailed = si.GetInt32("failed");
    }

    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      base.GetObjectData(info, context);
      info.AddValue("succeded", RecordsSucceded);
      info.AddValue("failed", RecordsFailed);
    }

    public int RecordsSucceded { get; private set; }

    public int RecordsFailed { get; private set; }
  }
}
