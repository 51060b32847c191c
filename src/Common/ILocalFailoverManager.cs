namespace Devart.Common
{
  /// <summary>
  /// The connection-side part of Local Failover that a command may consult; the commands here have
  /// none (null).
  /// </summary>
  internal interface ILocalFailoverManager
  {
  }
}
