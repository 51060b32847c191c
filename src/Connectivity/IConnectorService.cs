using System;
using System.Collections.Generic;

namespace Devart.Connectivity
{
  /// <summary>
  /// A session with a REST connector: login, logout and ping, the metadata built at login, and
  /// named operations.
  /// </summary>
  internal interface IConnectorService : IDisposable
  {
    IServiceMetadata Metadata { get; }

    bool UtcDates { get; set; }

    IOperation CreateOperation(string name, Dictionary<string, object> options = null);

    void Login();

    void Logout();

    void Ping();
  }
}
