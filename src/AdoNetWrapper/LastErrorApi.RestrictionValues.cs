using System;
using System.Runtime.InteropServices;

namespace Devart.AdoNetWrapper
{
  public partial class LastErrorApi
  {
    /// <summary>
    /// Reads the restriction values that the host passes to ConnectionApi.GetConnectionSchema3.
    /// Buffer layout, packed: int32 count, then for each value an int32 char count followed by that
    /// many UTF-16 chars. A zero buffer gives an empty array; the result is never null.
    /// </summary>
    internal static string[] GetRestrictionValues(IntPtr buffer)
    {
      if (buffer == IntPtr.Zero)
        return new string[0];
      int count = Marshal.ReadInt32(buffer);
      string[] values = new string[count];
      int offset = 4;
      for (int i = 0; i < count; i++)
      {
        int len = Marshal.ReadInt32(buffer, offset);
        values[i] = Marshal.PtrToStringUni(buffer + offset + 4, len);
        offset += 4 + 2 * len;
      }
      return values;
    }
  }
}
