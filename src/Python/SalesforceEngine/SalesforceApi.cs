using System;
using System.Data.Common;

using Devart.AdoNetWrapper;

using Devart.Data.Salesforce;
using System.Runtime.InteropServices;

namespace Devart.Python.SalesforceEngine
{
  /// <summary>
  /// The class that provides factory methods to create DbProviderFactoryWrapper object for Salesforce data provider through the CLR API.
  /// </summary>
  /// 
  public class SalesforceApi : ProviderFactoryApi
  {
    /// <summary>
    /// Creates an instance of the SalesforceFactoryWrapper class and returns it as a DbProviderFactoryWrapper object.
    /// </summary>
    /// <param name="errorMsgHandle">
    /// Returns detailed information about a runtime error that occurred while creating DbProviderFactoryWrapper object.
    /// </param>
    /// <returns>
    /// Returns an instance of the SalesforceFactoryWrapper class.
    /// </returns>
    /// 
    public new static IntPtr CreateFactory(out IntPtr errorMsgHandle)
    {
      // The shared helper builds the instance from this type, so the parameterless constructor
      // below decides which factory wrapper it gets.
      return ProviderFactoryApi.CreateFactoryInstance(typeof(SalesforceApi), out errorMsgHandle);
    }

    /// <summary>
    /// Represents a delegate that calls CreateFactory method.
    /// </summary>
    /// <param name="errorMsgHandle">
    /// Returns detailed information about a runtime error that occurred while creating DbProviderFactoryWrapper object.
    /// </param>
    /// <returns>
    /// Returns an instance of the SalesforceFactoryWrapper class.
    /// </returns>
    /// 
    public delegate IntPtr CreateFactoryDelegate(out IntPtr errorMsgHandle);

    /// <summary>
    /// Creates a new instance of the SalesforceApi class.
    /// </summary>
    public SalesforceApi() : base(new SalesforceFactoryWrapper())
    {
    }
  }

  /// <summary>
  /// Represents a class that wraps Devart .NET Framework Data Provider for Salesforce.
  /// </summary>
  [ClassInterface(ClassInterfaceType.None)]
  [ProgId("Devart.Python.SalesforceEngine.SalesforceFactoryWrapper")]
  [Guid("1ABC68B0-F4D3-437C-900F-C7020C14FCB2")]
  public class SalesforceFactoryWrapper : ProviderFactoryWrapper
  {
    internal override DbProviderFactory GetProviderFactory()
    {
      return new Devart.Data.Salesforce.SalesforceProviderFactory();
    }

    /// <summary>
    /// Creates an instance of the SalesforceFactoryWrapper class and returns it as a IProviderFactoryWrapper object.
    /// </summary>
    /// <param name="pInterface">
    /// Returns an instance of the SalesforceFactoryWrapper class in the form of the IProviderFactoryWrapper object.
    /// </param>
    /// <param name="errorMsg">
    /// Returns detailed information about the runtime error that occurred while creating the IProviderFactoryWrapper object.
    /// </param>
    /// 
    public new static void CreateIFactory([MarshalAs(UnmanagedType.Interface)] out IProviderFactoryWrapper pInterface,
      [MarshalAs(UnmanagedType.LPWStr)] out string errorMsg)
    {
      // The out values are set first, so a failed construction still hands back a null interface
      // and a message rather than leaving them unset.
      pInterface = null;
      errorMsg = "";
      try
      {
        pInterface = new SalesforceFactoryWrapper();
      }
      catch (Exception exception)
      {
        // A caught exception is never null, so in practice errorMsg always gets the message.
        if (exception != null)
          errorMsg = exception.Message;
        else
          errorMsg = "";
      }
    }

    /// <summary>
    /// Represents a delegate that calls CreateIFactory method.
    /// </summary>
    /// <param name="pInterface">
    /// Returns an instance of the SalesforceFactoryWrapper class in the form of the IProviderFactoryWrapper object.
    /// </param>
    /// <param name="errorMsg">
    /// Returns detailed information about the runtime error that occurred while creating the IProviderFactoryWrapper object.
    /// </param>
    /// 
    public delegate void CreateIFactoryDelegate([MarshalAs(UnmanagedType.Interface)] out IProviderFactoryWrapper pInterface,
      [MarshalAs(UnmanagedType.LPWStr)] out string errorMsg);
  }
}
