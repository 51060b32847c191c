using System;
using System.Data.Common;
using System.Runtime.InteropServices;
using Devart.Data;

namespace Devart.AdoNetWrapper
{
  [ClassInterface(ClassInterfaceType.None)]
  public abstract class ProviderFactoryWrapper : BaseProviderFactoryWrapper
  {
    internal DbProviderFactory factory;
    
    internal abstract DbProviderFactory GetProviderFactory();
    /// <summary>
    /// The base constructor runs first, so GetProviderFactory is called before any derived
    /// constructor body. Overrides must not rely on state set there.
    /// </summary>
    public ProviderFactoryWrapper()
    {
      this.factory = GetProviderFactory();
    }

    internal override ConnectionWrapper CreateConnection()
    {
      return new ConnectionWrapper(factory.CreateConnection());
    }

    internal override ConnectionWrapper CreateConnection(int version)
    {
      if (version != 0)
        throw new Exception("Invalid connection version: " + version);

      return new ConnectionWrapper(factory.CreateConnection());
    }
  }


  [ClassInterface(ClassInterfaceType.None)]
  public abstract class BaseProviderFactoryWrapper : IProviderFactoryWrapper
  {
    public BaseProviderFactoryWrapper()
    {
      // Both assignments are process-wide and are repeated each time any factory is created.
      System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls | System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls12;
      // Replaces the default agent string declared on SqlShimConnection.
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
      WrappedNumberFormatInfo.DecimalSeparator = value;
    }
  }
}
