using System;
using System.Data;
using System.IO;
using System.Runtime.InteropServices;
using Devart.AdoNetWrapper;
using Devart.Python.SalesforceEngine;
using Xunit;

namespace SalesforceEngine.Tests
{
  /// <summary>
  /// The host API as the host calls it: public statics, handles, UTF-16 strings in, pinned string
  /// handles out. One class, so the process-wide settings (decimal separator, trace) don't race.
  /// </summary>
  [Collection("HostApi")]
  public class HostApiTests
  {
    const string ConnectionString = "Host=http://127.0.0.1:1;User Id=user@example.com";

    static int WithString(string s, Func<IntPtr, int, int> call)
    {
      IntPtr p = Marshal.StringToHGlobalUni(s);
      // The length passed is in UTF-16 chars, not bytes. The buffer is freed as soon as the call
      // returns, so the callee must copy the text it keeps.
      try { return call(p, s.Length); }
      finally { Marshal.FreeHGlobal(p); }
    }

    static string TakeString(IntPtr handle)
    {
      // A zero handle means there is no string, for example no last error. Return null rather than
      // dereferencing it.
      if (handle == IntPtr.Zero)
        return null;
      int len;
      IntPtr p = BaseApi.GetStringPtr(handle, out len);
      string s = Marshal.PtrToStringUni(p, len);
      // The pointer stays valid only until ReleaseString, so the text is copied out first.
      BaseApi.ReleaseString(handle);
      return s;
    }

    static IntPtr NewFactory()
    {
      IntPtr err;
      IntPtr fac = SalesforceApi.CreateFactory(out err);
      Assert.Equal(IntPtr.Zero, err);
      Assert.NotEqual(IntPtr.Zero, fac);
      return fac;
    }

    static IntPtr NewConnection(IntPtr fac)
    {
      IntPtr con = IntPtr.Zero;
      Assert.Equal(0, ProviderFactoryApi.CreateConnection(fac, ref con));
      Assert.Equal(0, WithString(ConnectionString, (p, n) => ConnectionApi.SetConnectionString(con, p, n)));
      return con;
    }

    [Fact]
    public void FactoryIsCreatedAndReleased()
    {
      IntPtr fac = NewFactory();
      IntPtr con = NewConnection(fac);
      // Handles are checked by kind. A connection released as a factory gives -100 and stays alive
      // for its own release below.
      Assert.Equal(-100, ProviderFactoryApi.ReleaseFactory(con));
      Assert.Equal(0, ConnectionApi.ReleaseConnection(con));
      Assert.Equal(0, ProviderFactoryApi.ReleaseFactory(fac));
    }

    [Fact]
    public void ConnectionKeepsItsStringAndStaysClosedWhenOpenIsRefused()
    {
      IntPtr fac = NewFactory();
      IntPtr con = NewConnection(fac);
      IntPtr h = IntPtr.Zero;
      Assert.Equal(0, ConnectionApi.GetConnectionString(con, ref h));
      Assert.Equal(ConnectionString, TakeString(h));

      // Nothing listens on port 1, so open fails with -1, and the error is kept on the connection
      // handle.
      Assert.Equal(-1, ConnectionApi.OpenConnection(con));
      Assert.False(string.IsNullOrEmpty(TakeString(LastErrorApi.GetLastError(con))));
      ConnectionState state = ConnectionState.Open;
      Assert.Equal(0, ConnectionApi.GetConnectionState(con, ref state));
      Assert.Equal(ConnectionState.Closed, state);
      ConnectionApi.ReleaseConnection(con);
      ProviderFactoryApi.ReleaseFactory(fac);
    }

    [Fact]
    public void ParametersUseTheHostSeparatorAndJoinTheCommandThroughTheCollection()
    {
      IntPtr fac = NewFactory();
      IntPtr con = NewConnection(fac);
      IntPtr cmd = IntPtr.Zero, prm = IntPtr.Zero, coll = IntPtr.Zero, h = IntPtr.Zero;
      // The separator is process-wide, so it is put back to '.' in finally for every other test.
      Assert.Equal(0, ProviderFactoryApi.SetDecimalSeparator(fac, ','));
      try
      {
        Assert.Equal(0, ConnectionApi.CreateConnectionCommand(con, ref cmd));
        Assert.Equal(0, CommandApi.CreateCommandParameter(cmd, ref prm));
        Assert.Equal(0, WithString("p1", (p, n) => ParameterApi.SetParameterName(prm, p, n)));
        // With ',' as separator, "12,5" is parsed and comes back in the same form.
        Assert.Equal(0, WithString("12,5", (p, n) => ParameterApi.SetParameterAsDecimal(prm, p, n)));
        Assert.Equal(0, ParameterApi.GetParameterAsDecimal(prm, ref h));
        Assert.Equal("12,5", TakeString(h));

        Assert.Equal(0, CommandApi.GetCommandParameters(cmd, ref coll));
        int index = -1, count = -1;
        Assert.Equal(0, ParameterCollectionApi.AddParameter(coll, prm, ref index));
        Assert.Equal(0, index);
        Assert.Equal(0, ParameterCollectionApi.GetParametersCount(coll, ref count));
        Assert.Equal(1, count);
        // missing starts non-zero, so the test can see the call write zero for a name that is
        // absent.
        IntPtr byName = IntPtr.Zero, missing = (IntPtr)1;
        Assert.Equal(0, WithString("p1", (p, n) => ParameterCollectionApi.GetParameterByName(coll, p, n, ref byName)));
        Assert.Equal(0, ParameterApi.GetParameterAsDecimal(byName, ref h));
        Assert.Equal("12,5", TakeString(h));
        Assert.Equal(0, WithString("p2", (p, n) => ParameterCollectionApi.GetParameterByName(coll, p, n, ref missing)));
        Assert.Equal(IntPtr.Zero, missing);
        // A zero parameter handle is a bad handle: -100 rather than -1, and the count stays 1.
        Assert.Equal(-100, ParameterCollectionApi.AddParameter(coll, IntPtr.Zero, ref index));
        Assert.Equal(0, ParameterCollectionApi.RemoveParameterAt(coll, 0));
        Assert.Equal(0, ParameterCollectionApi.GetParametersCount(coll, ref count));
        Assert.Equal(0, count);
        // A lookup by name yields a handle of its own, which needs its own release besides prm.
        Assert.Equal(0, ParameterApi.ReleaseParameter(byName));
        Assert.Equal(0, ParameterCollectionApi.ReleaseParameterCollection(coll));
      }
      finally
      {
        ProviderFactoryApi.SetDecimalSeparator(fac, '.');
      }
      ParameterApi.ReleaseParameter(prm);
      CommandApi.ReleaseCommand(cmd);
      ConnectionApi.ReleaseConnection(con);
      ProviderFactoryApi.ReleaseFactory(fac);
    }

    [Fact]
    public void TicksOutOfRangeGiveMinus1AndALastError()
    {
      IntPtr fac = NewFactory();
      IntPtr con = NewConnection(fac);
      IntPtr cmd = IntPtr.Zero, prm = IntPtr.Zero;
      Assert.Equal(0, ConnectionApi.CreateConnectionCommand(con, ref cmd));
      Assert.Equal(0, CommandApi.CreateCommandParameter(cmd, ref prm));
      // Negative ticks are outside the DateTime range. The call gives -1 and leaves its error on
      // the parameter handle.
      Assert.Equal(-1, ParameterApi.SetParameterAsCharpTicks(prm, -1));
      Assert.False(string.IsNullOrEmpty(TakeString(LastErrorApi.GetLastError(prm))));
      // long.MaxValue ticks stay out of range even with an offset added.
      Assert.Equal(-1, ParameterApi.SetParameterAsCharpTicksOffset(prm, long.MaxValue, 60));
      Assert.Equal(-100, ParameterApi.SetParameterAsCharpTicks(IntPtr.Zero, -1));
      ParameterApi.ReleaseParameter(prm);
      CommandApi.ReleaseCommand(cmd);
      ConnectionApi.ReleaseConnection(con);
      ProviderFactoryApi.ReleaseFactory(fac);
    }

    [Fact]
    public void BeginTransactionFailsWithAMessage()
    {
      IntPtr fac = NewFactory();
      IntPtr con = NewConnection(fac);
      IntPtr tx = IntPtr.Zero;
      // On failure no transaction handle is written, so tx stays zero.
      Assert.Equal(-1, ConnectionApi.BeginTransaction(con, ref tx));
      Assert.Equal(IntPtr.Zero, tx);
      Assert.False(string.IsNullOrEmpty(TakeString(LastErrorApi.GetLastError(con))));
      ConnectionApi.ReleaseConnection(con);
      ProviderFactoryApi.ReleaseFactory(fac);
    }

    [Fact]
    public void TraceGoesToTheFileThatSetLogFileNameNames()
    {
      IntPtr fac = NewFactory();
      IntPtr con = NewConnection(fac);
      IntPtr cmd = IntPtr.Zero, rdr = IntPtr.Zero;
      // A unique file name keeps concurrent runs from sharing a log.
      string log = Path.Combine(Path.GetTempPath(), "hostapi-" + Guid.NewGuid().ToString("N") + ".log");
      Assert.Equal(0, WithString(log, (p, n) => ConnectionApi.SetLogFileName(con, p, n)));
      try
      {
        Assert.Equal(0, ConnectionApi.CreateConnectionCommand(con, ref cmd));
        Assert.Equal(0, WithString("SELECT Id FROM Account", (p, n) => CommandApi.SetCommandText(cmd, p, n)));
        // The reader fails because nothing listens, yet the trace still records the call, the SQL
        // and the error.
        Assert.Equal(-1, CommandApi.ExecuteCommandReader(cmd, ref rdr));
      }
      finally
      {
        // An empty name stops tracing, so the file can then be read and deleted.
        WithString("", (p, n) => ConnectionApi.SetLogFileName(con, p, n));
      }
      string[] lines = File.ReadAllLines(log);
      File.Delete(log);
      Assert.Contains("  ADO.NET: ExecuteReader()", lines);
      Assert.Contains("  ADO.NET:   SQL: SELECT Id FROM Account", lines);
      Assert.Contains(lines, l => l.StartsWith("  ADO.NET:   Error: "));
      CommandApi.ReleaseCommand(cmd);
      ConnectionApi.ReleaseConnection(con);
      ProviderFactoryApi.ReleaseFactory(fac);
    }

    [Fact]
    public void LastErrorFollowsABadCallAndBadHandlesGiveMinus100()
    {
      IntPtr fac = NewFactory();
      IntPtr con = IntPtr.Zero;
      // Before any failing call there is no error, and the result is a zero handle.
      Assert.Equal(IntPtr.Zero, LastErrorApi.GetLastError(fac));
      Assert.Equal(-1, ProviderFactoryApi.CreateConnection2(fac, 7, ref con));
      // The error is stored on the handle the failing call was made on, here the factory.
      Assert.Equal("Invalid connection version: 7", TakeString(LastErrorApi.GetLastError(fac)));
      Assert.Equal(-100, ConnectionApi.OpenConnection(IntPtr.Zero));
      // A handle of the wrong kind gives -100, the same as a zero handle.
      Assert.Equal(-100, ConnectionApi.OpenConnection(fac));
      // Asking a zero handle for its error returns zero instead of failing.
      Assert.Equal(IntPtr.Zero, LastErrorApi.GetLastError(IntPtr.Zero));
      ProviderFactoryApi.ReleaseFactory(fac);
    }

    [Theory]
    [InlineData("a.b", "a.b", "axb")]
    [InlineData("a(b%", "a(bc", "ab")]
    [InlineData("100\\%", "100%", "100%abc")]
    [InlineData("%ount", "Account", "Accounts")]
    public void SchemaFilterMatchesLikePatterns(string pattern, string kept, string removed)
    {
      DataTable table = new DataTable();
      table.Columns.Add("TABLE_NAME", typeof(string));
      table.Columns.Add("LENGTH", typeof(short));
      table.Rows.Add(kept, (short)1);
      table.Rows.Add(removed, (short)2);
      // This GCHandle is what ReleaseDataTable later frees.
      IntPtr dt = GCHandle.ToIntPtr(GCHandle.Alloc(new DataTableApi(new DataTableWrapper(table))));
      // The filter is a whole-name LIKE match. '%' matches any run of chars and '\%' a literal
      // percent. '.' and '(' match only themselves. So "%ount" keeps Account but drops Accounts,
      // and "a(b%" keeps "a(bc" but drops "ab".
      Assert.Equal(0, WithString("TABLE_NAME", (c, cn) => WithString(pattern, (p, pn) => DataTableApi.ApplyDataTableFilter(dt, c, cn, p, pn))));

      IntPtr rdr = IntPtr.Zero, h = IntPtr.Zero;
      bool more = false;
      ushort dbType = 0;
      Assert.Equal(0, DataTableApi.CreateDataTableReader(dt, ref rdr));
      Assert.Equal(0, DataReaderApi.GetFieldDBType(rdr, 1, ref dbType));
      // The column's DbType follows its .NET type: short gives Int16.
      Assert.Equal((ushort)DbType.Int16, dbType);
      Assert.Equal(0, DataReaderApi.ReadDataReader(rdr, ref more));
      Assert.True(more);
      Assert.Equal(0, DataReaderApi.GetFieldAsString(rdr, 0, ref h));
      Assert.Equal(kept, TakeString(h));
      Assert.Equal(0, DataReaderApi.ReadDataReader(rdr, ref more));
      Assert.False(more);
      DataReaderApi.ReleaseDataReader(rdr);
      DataTableApi.ReleaseDataTable(dt);
    }
  }
}
