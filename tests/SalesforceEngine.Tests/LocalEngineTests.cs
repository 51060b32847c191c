using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using Devart.Connectivity;
using Devart.Connectivity.Sql;
using Devart.Connectivity.Sql.Expressions;
using Devart.Data.SQLite;
using Xunit;

namespace SalesforceEngine.Tests
{
  public class LocalEngineTests
  {
    // Rows handed to BulkExecute one after another, as FillCacheBulkOperation does.
    class Rows : Parameters, IBulkParameters
    {
      readonly Queue<object[]> rows;

      /// <summary>
      /// Each column starts with a null value; Next fills values by position, so every row must
      /// list its values in column order and have no more values than there are columns.
      /// </summary>
      public Rows((string, DbType)[] columns, params object[][] rows)
      {
        foreach (var (name, type) in columns)
          Add(name, type, null);
        this.rows = new Queue<object[]>(rows);
      }

      /// <summary>
      /// Returns false once every row has been handed out. A row shorter than the columns sets only
      /// its own positions, so the remaining parameters keep the previous row's values.
      /// </summary>
      public bool Next()
      {
        if (rows.Count == 0)
          return false;
        var row = rows.Dequeue();
        for (int i = 0; i < row.Length; i++)
          this[i].Value = row[i];
        return true;
      }
    }

    // Creates and fills a temp table the way SelectOperation does: drop, create, bulk insert of
    // parameters c0, c1, ...; returns the temp name and the object behind it.
    static KeyValuePair<string, IMetadataObject> Fill(SQLiteServiceCache cache, string table, (string, DbType, SqlDataType)[] columns, params object[][] rows)
    {
      var md = new MetadataObject(null) { Name = table };
      // The "N" format gives 32 hex digits with no hyphens, so the name stays a plain identifier
      // and filling the same table twice never reuses a name.
      string temp = table + "_" + Guid.NewGuid().ToString("N");
      var create = new SqlTableDeclaration(temp);
      var insert = new SqlInsert { Table = new SqlTable(temp) };
      var parameters = new (string, DbType)[columns.Length];
      for (int i = 0; i < columns.Length; i++)
      {
        var (name, dbType, sqlType) = columns[i];
        md.AddField(name).DbType = dbType;
        create.ColumnDeclarations.Add(new SqlColumnDeclaration(name, sqlType, false, false));
        insert.AddColumn(new SqlColumn { Name = name, ColumnType = sqlType });
        // The parameter names c0, c1, ... must match the names given to Rows on the next line, or
        // the bulk insert would bind nothing.
        insert.AddValue(new SqlParameter("c" + i, sqlType));
        parameters[i] = ("c" + i, dbType);
      }
      // Dropping first means the create below always starts with no table of that name.
      cache.CreateOperation(new SqlDropTable(temp)).Execute();
      // A table declaration changes no rows, so anything other than zero means the statement was
      // not run as DDL.
      Assert.Equal(0, cache.CreateOperation(create).Execute().RecordsAffected);
      using (var result = cache.CreateOperation(insert).BulkExecute(new Rows(parameters, rows)))
        Assert.Equal(rows.Length, result.RecordsAffected);
      return new KeyValuePair<string, IMetadataObject>(temp, md);
    }

    [Fact]
    public void OuterJoinDistinctAndUnionRunOverFilledTempTables()
    {
      using (var cache = new SQLiteServiceCache())
      {
        var account = Fill(cache, "Account",
          new[] { ("Id", DbType.String, SqlDataType.String), ("Name", DbType.String, SqlDataType.String),
                  ("IsActive", DbType.Boolean, SqlDataType.Boolean), ("CreatedDate", DbType.DateTime, SqlDataType.DateTime) },
          new object[] { "A1", "Acme", true, new DateTime(2024, 3, 1, 10, 30, 0) },
          new object[] { "A2", "Bolt", false, new DateTime(2024, 5, 2) },
          new object[] { "A3", "Old", null, new DateTime(2020, 1, 1) });
        var contact = Fill(cache, "Contact",
          new[] { ("AccountId", DbType.String, SqlDataType.String), ("LastName", DbType.String, SqlDataType.String) },
          new object[] { "A1", "Smith" },
          new object[] { "A1", "Smith" },
          new object[] { "A3", "Jones" });
        // Keyed by temp name, so the operation can find the metadata for each table the statement
        // names. The DbType of IsActive and the source name of Created come from here.
        var tables = new Dictionary<string, IMetadataObject> { { account.Key, account.Value }, { contact.Key, contact.Value } };

        // Worked case: A3 was created before :since and drops out. A1's two identical Smith
        // contacts collapse to one row under DISTINCT. A2 has no contact, so the LEFT JOIN leaves
        // LastName null. That leaves two rows, ordered Acme, Bolt.
        var select = SqlUtils.Parse("SELECT DISTINCT a.Name, a.IsActive, a.CreatedDate AS Created, c.LastName FROM " + account.Key +
          " a LEFT JOIN " + contact.Key + " c ON c.AccountId = a.Id WHERE a.CreatedDate >= :since ORDER BY a.Name");
        var since = new Parameters();
        since.Add("since", DbType.DateTime, new DateTime(2024, 1, 1));
        using (var rs = cache.CreateOperation(select, tables).Execute(since))
        {
          Assert.Equal(new[] { "Name", "IsActive", "Created", "LastName" }, new[] { rs.GetName(0), rs.GetName(1), rs.GetName(2), rs.GetName(3) });
          Assert.Equal(DbType.Boolean, rs.FieldsInfo[1].DbType);
          // The aliased column reports its source field name in FieldsInfo, while GetName reports
          // the alias.
          Assert.Equal("CreatedDate", rs.FieldsInfo[2].Name);
          Assert.True(rs.Read());
          Assert.Equal(new object[] { "Acme", true, new DateTime(2024, 3, 1, 10, 30, 0), "Smith" }, new[] { rs.GetValue(0), rs.GetValue(1), rs.GetValue(2), rs.GetValue(3) });
          Assert.True(rs.Read());
          Assert.Equal("Bolt", rs.GetString(0));
          Assert.False(rs.GetBoolean(1));
          Assert.True(rs.IsDBNull(3));
          Assert.False(rs.Read());
          Assert.True(rs.Eof);
        }

        // Only A3 has a null IsActive, giving Old. UNION removes the second Smith, and ORDER BY 1
        // sorts the rest to Jones, Old, Smith.
        var union = SqlUtils.Parse("SELECT Name FROM " + account.Key + " WHERE IsActive IS NULL UNION SELECT LastName FROM " + contact.Key + " ORDER BY 1");
        var names = new List<string>();
        using (var rs = cache.CreateOperation(union, tables).Execute())
          while (rs.Read())
            names.Add(rs.GetString(0));
        Assert.Equal(new[] { "Jones", "Old", "Smith" }, names);

        // A statement over no service object runs alone; its columns take the engine's types.
        using (var rs = cache.CreateOperation(SqlUtils.Parse("SELECT 1 + 2 AS n, 'x' AS s")).Execute())
        {
          Assert.True(rs.Read());
          // The engine's integer arithmetic yields a long, hence 3L rather than 3.
          Assert.Equal(3L, rs.GetValue(0));
          Assert.Equal(DbType.String, rs.FieldsInfo[1].DbType);
        }
      }
    }

    [Theory]
    [InlineData("SELECT a FROM NoSuchTable", "NoSuchTable")]
    public void BadStatementFailsWithTheEngineMessage(string sql, string named)
    {
      using (var cache = new SQLiteServiceCache())
      {
        // T exists, so the failure can only come from the missing table that the message must
        // name.
        cache.CreateOperation(new SqlTableDeclaration("T") { ColumnDeclarations = { new SqlColumnDeclaration("a", SqlDataType.Int32, false, false) } }).Execute();
        var op = cache.CreateOperation(SqlUtils.Parse(sql));
        // ThrowsAny also accepts any type derived from DbException.
        var error = Assert.ThrowsAny<DbException>(() => op.Execute());
        Assert.Contains(named, error.Message);
      }
    }

    [Fact]
    public void CommandFindsPlaceholdersPastQuotesInLiteralsAndPagesWithNoMaximum()
    {
      using (var cache = new SQLiteServiceCache())
      {
        // The double quote sits inside a single-quoted literal and must not open a quoted name. If
        // it did, :p would be swallowed and never bound.
        using (var command = new SQLiteCommand("SELECT 'a 12\" ruler' AS s, :p AS v", cache.Connection))
        {
          command.Parameters.Add("p", 5);
          command.Prepare();
          using (var reader = command.ExecuteReader())
          {
            Assert.True(reader.Read());
            // The int bound to :p comes back as a long.
            Assert.Equal(5L, reader.GetValue(1));
          }
        }
        using (var command = new SQLiteCommand("SELECT 1 AS n UNION ALL SELECT 2 UNION ALL SELECT 3", cache.Connection))
        using (var reader = command.ExecutePageReader(CommandBehavior.Default, 1, 0))
        {
          var rows = new List<object>();
          while (reader.Read())
            rows.Add(reader.GetValue(0));
          Assert.Equal(new object[] { 2L, 3L }, rows);
        }
      }
    }
  }
}
