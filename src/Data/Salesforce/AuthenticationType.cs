namespace Devart.Data.Salesforce
{
  /// <summary>
  /// How the service logs in; the numbers are those that the connection-string builder accepts.
  /// </summary>
  internal enum AuthenticationType
  {
    UserNamePassword = 0,
    AccessRefreshToken = 1,
    SessionId = 2,
    ClientCredentials = 3
  }
}
