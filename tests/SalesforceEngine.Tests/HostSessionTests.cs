using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Runtime.InteropServices;
using Devart.AdoNetWrapper;
using Devart.Connectivity;
using Devart.Data.Salesforce;
using Devart.Python.SalesforceEngine;
using Xunit;

namespace SalesforceEngine.Tests
{
  /// <summary>
  /// The host jobs that need a session, driven through the public statics with handles. The
  /// session is opened behind the licence check: the wrapped SalesforceConnection's OpenInternal.
  /// </summary>
  [Collection("HostApi")]
  public class HostSessionTests : IClassFixture<StandInFixture>
  {
    private readonly StandInFixture standIn;

    public HostSessionTests(StandInFixture standIn)
    {
      this.standIn = standIn;
    }

    static int WithString(string s, Func<IntPtr, int, int> call)
    {
      IntPtr p = Marshal.StringToHGlobalUni(s);
      try { return call(p, s.Length); }
      finally { Marshal.FreeHGlobal(p); }
    }

    static string TakeString(IntPtr handle)
    {
      int len;
      IntPtr p = BaseApi.GetStringPtr(handle, out len);
      string s = Marshal.PtrToStringUni(p, len);
      BaseApi.ReleaseString(handle);
      return s;
    }

    static SalesforceConnection Wrapped(IntPtr con)
    {
      // The connection handle is a GCHandle to a ConnectionApi. Its wrapper yields the
      // SalesforceConnection underneath.
      object wrapper = ((ConnectionApi)GCHandle.FromIntPtr(con).Target).GetObjectWrapper();
      return (SalesforceConnection)((IWrappedObjectProvider)wrapper).GetWrappedObject();
    }

    // A connection handle on the stand-in, its session opened behind the licence check.
    IntPtr Open(string options = "")
    {
      IntPtr err, con = IntPtr.Zero;
      IntPtr fac = SalesforceApi.CreateFactory(out err);
      Assert.Equal(0, ProviderFactoryApi.CreateConnection(fac, ref con));
      // The factory handle is released at once. The connection stays usable without it.
      ProviderFactoryApi.ReleaseFactory(fac);
      Assert.Equal(0, WithString(standIn.ConnectionString + options, (p, n) => ConnectionApi.SetConnectionString(con, p, n)));
      // The session is opened here directly, not through OpenConnection and its licence check.
      Wrapped(con).OpenInternal();
      return con;
    }

    static IntPtr Command(IntPtr con, string sql)
    {
      IntPtr cmd = IntPtr.Zero;
      Assert.Equal(0, ConnectionApi.CreateConnectionCommand(con, ref cmd));
      Assert.Equal(0, WithString(sql, (p, n) => CommandApi.SetCommandText(cmd, p, n)));
      return cmd;
    }

    static void AddParameter(IntPtr cmd, string name, string value, Func<IntPtr, IntPtr, int, int> set)
    {
      IntPtr prm = IntPtr.Zero, coll = IntPtr.Zero;
      int index = -1;
      Assert.Equal(0, CommandApi.CreateCommandParameter(cmd, ref prm));
      Assert.Equal(0, WithString(name, (p, n) => ParameterApi.SetParameterName(prm, p, n)));
      Assert.Equal(0, WithString(value, (p, n) => set(prm, p, n)));
      Assert.Equal(0, CommandApi.GetCommandParameters(cmd, ref coll));
      Assert.Equal(0, ParameterCollectionApi.AddParameter(coll, prm, ref index));
      // Both handles are released after the add. The command's collection still holds the
      // parameter.
      ParameterCollectionApi.ReleaseParameterCollection(coll);
      ParameterApi.ReleaseParameter(prm);
    }

    // The rows of a reader handle as "v1|v2" strings (GetFieldAsString, NULL as "null").
    static List<string> ReadAll(IntPtr rdr)
    {
      List<string> rows = new List<string>();
      int count = 0;
      bool more = false, isNull = false;
      Assert.Equal(0, DataReaderApi.GetDataReaderFieldCount(rdr, ref count));
      // The loop stops on a failed read as well as at the end of the rows. The reader is released
      // here, so callers must not release it again.
      while (DataReaderApi.ReadDataReader(rdr, ref more) == 0 && more)
      {
        string[] row = new string[count];
        for (int i = 0; i < count; i++)
        {
          IntPtr h = IntPtr.Zero;
          Assert.Equal(0, DataReaderApi.GetFieldIsDBNull(rdr, i, ref isNull));
          // GetFieldAsString is not called for NULL fields.
          Assert.Equal(0, isNull ? 0 : DataReaderApi.GetFieldAsString(rdr, i, ref h));
          row[i] = isNull ? "null" : TakeString(h);
        }
        rows.Add(string.Join("|", row));
      }
      DataReaderApi.ReleaseDataReader(rdr);
      return rows;
    }

    [Fact]
    public void QueryRowsAreReadThroughTheReaderHandle()
    {
      IntPtr con = Open();
      // ORDER BY fixes the row order: the first row has a revenue, the second a NULL revenue.
      IntPtr cmd = Command(con, "SELECT Name, CreatedDate, AnnualRevenue FROM Account WHERE Name IN ('Globex', 'Umbrella Farms') ORDER BY Name");
      IntPtr rdr = IntPtr.Zero, h = IntPtr.Zero;
      Assert.Equal(0, CommandApi.ExecuteCommandReader(cmd, ref rdr));
      int count = 0;
      Assert.Equal(0, DataReaderApi.GetDataReaderFieldCount(rdr, ref count));
      Assert.Equal(3, count);
      Assert.Equal(0, DataReaderApi.GetFieldName(rdr, 2, ref h));
      Assert.Equal("AnnualRevenue", TakeString(h));
      ushort[] types = new ushort[3];
      for (int i = 0; i < 3; i++)
        Assert.Equal(0, DataReaderApi.GetFieldDBType(rdr, i, ref types[i]));
      Assert.Equal(new[] { (ushort)DbType.String, (ushort)DbType.DateTime, (ushort)DbType.Double }, types);

      bool more = false, isNull = true;
      long ticks = 0;
      Assert.Equal(0, DataReaderApi.ReadDataReader(rdr, ref more));
      Assert.True(more);
      Assert.Equal(0, DataReaderApi.GetFieldAsDecimal(rdr, 2, ref h));
      // The decimal string carries no fraction or exponent: "12000000".
      Assert.Equal("12000000", TakeString(h));
      Assert.Equal(0, DataReaderApi.GetFieldAsCharpTicks(rdr, 1, ref ticks));
      // The value comes back as DateTime ticks, so new DateTime(ticks) rebuilds it.
      Assert.Equal(new DateTime(2025, 1, 15, 10, 0, 0), new DateTime(ticks));
      Assert.Equal(0, DataReaderApi.ReadDataReader(rdr, ref more));
      Assert.Equal(0, DataReaderApi.GetFieldIsDBNull(rdr, 2, ref isNull));
      Assert.True(isNull);
      Assert.Equal(0, DataReaderApi.ReadDataReader(rdr, ref more));
      Assert.False(more);
      Assert.Equal(0, DataReaderApi.CloseDataReader(rdr));
      DataReaderApi.ReleaseDataReader(rdr);
      CommandApi.ReleaseCommand(cmd);
      ConnectionApi.CloseConnection(con);
      ConnectionApi.ReleaseConnection(con);
    }

    [Fact]
    public void DmlAndScalarsTakeParametersAddedThroughTheCollection()
    {
      IntPtr con = Open();
      // Parameters and a literal are mixed in VALUES. Parameters are named here without the ':'
      // prefix.
      IntPtr cmd = Command(con, "INSERT INTO Lead (LastName, Company, AnnualRevenue) VALUES (:name, 'Host Inc', :revenue)");
      AddParameter(cmd, "name", "Hostson", ParameterApi.SetParameterAsString);
      AddParameter(cmd, "revenue", "1234.5", ParameterApi.SetParameterAsDecimal);
      int affected = 0;
      Assert.Equal(0, CommandApi.ExecuteCommandNonQuery(cmd, ref affected));
      Assert.Equal(1, affected);

      IntPtr val = IntPtr.Zero, h = IntPtr.Zero;
      // The command is reused with new text. Its parameters are kept, so :name still binds.
      Assert.Equal(0, WithString("SELECT AnnualRevenue FROM Lead WHERE LastName = :name", (p, n) => CommandApi.SetCommandText(cmd, p, n)));
      Assert.Equal(0, CommandApi.ExecuteCommandScalar(cmd, ref val));
      Assert.Equal(0, ValueApi.GetValueAsDecimal(val, ref h));
      Assert.Equal("1234.5", TakeString(h));
      ValueApi.ReleaseValue(val);

      Assert.Equal(0, WithString("DELETE FROM Lead WHERE LastName = :name", (p, n) => CommandApi.SetCommandText(cmd, p, n)));
      // Exactly one row is deleted by the same name, which shows the insert made exactly one row.
      Assert.Equal(0, CommandApi.ExecuteCommandNonQuery(cmd, ref affected));
      Assert.Equal(1, affected);
      int count = -1;
      Assert.Equal(0, WithString("SELECT COUNT(*) FROM Lead WHERE LastName = :name", (p, n) => CommandApi.SetCommandText(cmd, p, n)));
      Assert.Equal(0, CommandApi.ExecuteCommandScalar(cmd, ref val));
      Assert.Equal(0, ValueApi.GetValueAsInt32(val, ref count));
      Assert.Equal(0, count);
      ValueApi.ReleaseValue(val);
      CommandApi.ReleaseCommand(cmd);
      ConnectionApi.ReleaseConnection(con);
    }

    [Fact]
    public void DmlOnAColumnTheObjectLacksFailsNamingTheColumn()
    {
      IntPtr con = Open();
      foreach (string sql in new[] { "INSERT INTO Account (Nmae) VALUES ('x')", "UPDATE Account SET Nmae = 'x' WHERE Name = 'Initech'" })
      {
        IntPtr cmd = Command(con, sql);
        int affected = 0;
        Assert.Equal(-1, CommandApi.ExecuteCommandNonQuery(cmd, ref affected));
        // The unknown column is rejected with a message that names the column as it was written.
        Assert.Equal("Column 'Nmae' is not found.", TakeString(LastErrorApi.GetLastError(cmd)));
        CommandApi.ReleaseCommand(cmd);
      }
      ConnectionApi.ReleaseConnection(con);
    }

    // The README's restriction buffer: int32 count, then per value an int32 char count and the chars.
    static IntPtr Restrictions(params string[] values)
    {
      MemoryStream stream = new MemoryStream();
      // Encoding.Unicode makes the chars UTF-16. BinaryWriter writes each int32 little-endian, and
      // the counts are in chars, not bytes.
      BinaryWriter writer = new BinaryWriter(stream, System.Text.Encoding.Unicode);
      writer.Write(values.Length);
      foreach (string value in values)
      {
        writer.Write(value.Length);
        // Write(char[]) adds no length prefix, unlike Write(string), so the count written above is
        // the only one.
        writer.Write(value.ToCharArray());
      }
      byte[] bytes = stream.ToArray();
      IntPtr buffer = Marshal.AllocHGlobal(bytes.Length);
      Marshal.Copy(bytes, 0, buffer, bytes.Length);
      return buffer;
    }

    // The rows of a schema collection, read through CreateDataTableReader.
    static List<string> Schema(IntPtr con, string collection, params string[] restrictions)
    {
      IntPtr buffer = Restrictions(restrictions), dt = IntPtr.Zero, rdr = IntPtr.Zero;
      try
      {
        Assert.Equal(0, WithString(collection, (p, n) => ConnectionApi.GetConnectionSchema3(con, p, n, buffer, ref dt)));
      }
      finally
      {
        // The buffer is freed right after the call, so the API must copy the restrictions it
        // keeps.
        Marshal.FreeHGlobal(buffer);
      }
      Assert.Equal(0, DataTableApi.CreateDataTableReader(dt, ref rdr));
      // The reader outlives the data table handle it was created from.
      DataTableApi.ReleaseDataTable(dt);
      return ReadAll(rdr);
    }

    [Fact]
    public void SchemaRestrictionsComeFromTheHostBuffer()
    {
      IntPtr con = Open();
      // Restrictions are positional: the first is the table name, the second the column name.
      Assert.Equal(new[] { "Account|False" }, Schema(con, "Tables", "Account"));
      Assert.Equal(new[] { "Account|AnnualRevenue|5|Double|0|18|0|True" }, Schema(con, "Columns", "Account", "AnnualRevenue"));
      // An empty restriction matches every table, so LastName is found on both Contact and Lead.
      List<string> columns = Schema(con, "Columns", "", "LastName");
      Assert.Contains(columns, r => r.StartsWith("Contact|LastName|"));
      Assert.Contains(columns, r => r.StartsWith("Lead|LastName|"));
      ConnectionApi.ReleaseConnection(con);
    }

    [Fact]
    public void OpenedConnectionStringKeepsThePasswordOnlyWithPersistSecurityInfo()
    {
      IntPtr h = IntPtr.Zero;
      foreach (bool persist in new[] { false, true })
      {
        IntPtr con = Open(persist ? ";Persist Security Info=true" : "");
        Assert.Equal(0, ConnectionApi.GetConnectionString(con, ref h));
        string value = TakeString(h).ToLowerInvariant();
        Assert.Contains("user id=admin@standin.example", value);
        // The opened connection string keeps the password only when Persist Security Info is true.
        Assert.Equal(persist, value.Contains("password=passw0rd"));
        ConnectionApi.ReleaseConnection(con);
      }
    }

    [Fact]
    public void MetadataCacheLifeTimeSharesDescribeResultsBetweenSessions()
    {
      // OpenConnection on a session already open behind the licence check runs the rest of the
      // wrapper's Open: it attaches (lifetime > 0) or detaches the store.
      IntPtr con = Open();
      Assert.Equal(0, ConnectionApi.SetMetadataCacheLifeTime(con, 300));
      // A lifetime above zero attaches the shared metadata store.
      Assert.Equal(0, ConnectionApi.OpenConnection(con));
      Assert.Single(Schema(con, "Columns", "Contact", "LastName"));
      Assert.Empty(Schema(con, "Columns", "Account", "LastName"));
      // The same connection string and lifetime reach the same store that the open above attached.
      IMetadataStore store = MetaStoreList.GetStore(Wrapped(con).ConnectionString, TimeSpan.FromSeconds(300));
      // Fields that only the store can give to Account.
      store.PutString("object:Account", store.GetString("object:Contact"));
      ConnectionApi.CloseConnection(con);
      ConnectionApi.ReleaseConnection(con);

      con = Open();
      Assert.Equal(0, ConnectionApi.SetMetadataCacheLifeTime(con, 300));
      Assert.Equal(0, ConnectionApi.OpenConnection(con));
      // A new session sees LastName on Account, which only the shared store could supply.
      Assert.Single(Schema(con, "Columns", "Account", "LastName"));
      Assert.Equal(0, ConnectionApi.SetMetadataCacheLifeTime(con, 0));
      // A lifetime of zero detaches the store, so Account is described without LastName again.
      Assert.Equal(0, ConnectionApi.OpenConnection(con));
      Assert.Empty(Schema(con, "Columns", "Account", "LastName"));
      ConnectionApi.ReleaseConnection(con);
    }
  }
}
