/*
 * Common base for the provider factory wrappers. Its constructor sets process-wide TLS protocols
 * and the shared user agent string. The public CreateIConnection overloads forward to the abstract
 * CreateConnection methods that subclasses implement.
 */
using System;
using System.Data.Common;
using System.Runtime.InteropServices;
using Devart.Data;

namespace Devart.AdoNetWrapper
{
  [ClassInterface(ClassInterfaceType.None)]
  public abstract class BaseProviderFactoryWrapper : IProviderFactoryWrapper
  {
    public BaseProviderFactoryWrapper()
    {
      // This is a process-wide setting, and each factory constructed assigns it again. It replaces
      // whatever protocols were chosen before.
      System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls | System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls12;
      // Overwrites the static default in SqlShimConnection for every connection in the process.
      SqlShimConnection.UserAgent = "Devart ODBC Driver";
    }

    internal abstract ConnectionWrapper CreateConnection();

    internal abstract ConnectionWrapper CreateConnection(int version);

    public IConnectionWrapper CreateIConnection()
    {
      return CreateConnection();
    }

    public IConnectionWrapper CreateIConnection(int version)
    {
      return CreateConnection(version);
    }

    public void SetDecimalSeparator(char value)
    {
      // The separator is static, so setting it through any one factory affects all of them.
      WrappedNumberFormatInfo.DecimalSeparator = value;
    }
  }
}
