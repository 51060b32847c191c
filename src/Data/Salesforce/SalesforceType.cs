namespace Devart.Data.Salesforce
{
  /// <summary>
  /// Provider types of SalesforceParameter; String is 0, which SalesforceParameter relies on.
  /// </summary>
  internal enum SalesforceType
  {
    String = 0,
    Binary,
    Boolean,
    Byte,
    Date,
    DateTime,
    Double,
    Int,
    Time
  }
}
