/*
 * Wraps an object array. GetWrappedObject returns the same array reference it was given, not a
 * copy.
 */
using System.Runtime.InteropServices;

namespace Devart.AdoNetWrapper
{
  [ClassInterface(ClassInterfaceType.None)]
  internal class ValuesWrapper : IValuesWrapper, IWrappedObjectProvider
  {
    protected object[] values;

    internal ValuesWrapper(object[] values)
    {
      this.values = values;
    }

    public object GetWrappedObject() { return values; }
  }
}
