using System;
using System.Collections;

namespace Devart.Common
{
  internal class GetNetServersThreadParam
  {
    public string HostName;
    public int Port;
    public IList Servers;
  }

#if !NO_NATIVE_METHODS

  internal class DataSourceEnumeratorNativeMethods
  {
    public static int ERROR_SUCCESS = 0;

    public static int RESOURCETYPE_ANY = 0;

    public static int RESOURCE_GLOBALNET = 2;

    public static int ERROR_NO_MORE_ITEMS = 259;

    public static int RESOURCEUSAGE_CONTAINER = 0x00000002;

    public static int RESOURCEDISPLAYTYPE_SERVER = 2;

    public struct NetResource
    {
      int Scope;
      int Type;
      public int DisplayType;
      public int Usage;
      IntPtr LocalName;
      public string RemoteName;
      IntPtr Comment;
      IntPtr Provider;
    }

    [System.Runtime.InteropServices.DllImport("Mpr.dll")]
    public static extern int WNetEnumResource(IntPtr enumHandle, ref int entries, IntPtr buf, ref int bufSize);
    [System.Runtime.InteropServices.DllImport("Mpr.dll")]
    public static extern int WNetOpenEnum(int scope, int type, int usage, IntPtr netResource, out IntPtr enumHandle);
    [System.Runtime.InteropServices.DllImport("Mpr.dll")]
    public static extern int WNetCloseEnum(IntPtr enumHandle);
  }
#endif

  internal class DbProviderException : Exception
  {
    protected DbProviderException()
      : base()
    {
    }

    protected DbProviderException(string message)
      : base(message)
    {
    }

    protected DbProviderException(string message, Exception innerException)
      : base(message, innerException)
    {
    }

    public override string ToString()
    {
    	return Message;
    }
  }
}
