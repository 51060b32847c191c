using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using Devart.Connectivity;
using Devart.Connectivity.Sql;
using Devart.Data.Internal.PartnerService;
using Devart.Data.Salesforce;
using Xunit;

namespace SalesforceEngine.Tests
{
  /// <summary>
  /// What a SELECT sends to Salesforce: SalesforceSelectOperation over SalesforceMetadata (built
  /// from describe results, as at login) and a service that records the SOQL it is asked.
  /// </summary>
  public class SoqlGenerationTests
  {
    /// <summary>
    /// Implements ISalesforceService by member name, so properties appear as get_ names. The case
    /// labels must match the interface exactly, DescribeSOBject included. Any other member throws,
    /// so a test fails if an operation calls something this class does not answer.
    /// </summary>
    public class FakeService : DispatchProxy
    {
      internal SalesforceMetadata Metadata;
      internal readonly List<string> Queries = new List<string>();
      internal sObject[] Records = new sObject[0];
      internal readonly List<object> Sent = new List<object>();

      protected override object Invoke(MethodInfo method, object[] args)
      {
        switch (method.Name)
        {
          case "get_Metadata": return Metadata;
          case "get_UtcDates": return true;
          case "get_PreserveNames": return false;
          case "get_IgnoreBlankValues": return false;
          case "DescribeGlobal": return Global();
          case "DescribeSOBject": return Describe((string)args[0]);
          case "Query":
          case "QueryAll":
            // QueryAll is recorded with an "ALL " prefix, so tests can tell it from Query.
            Queries.Add((method.Name == "QueryAll" ? "ALL " : "") + (string)args[0]);
            // done = true returns everything in one page, so no further fetch is asked for.
            return new QueryResult { done = true, records = Records, size = Records.Length };
          case "CreateSqlOperation":
            return new SalesforceSelectOperation((ISalesforceService)(object)this, (Devart.Connectivity.Sql.Expressions.SqlSelect)args[0], true, false, false, false);
          case "Create":
          case "Update":
            Sent.AddRange((sObject[])args[0]);
            // Returns one id per record, in record order.
            return ((sObject[])args[0]).Select((r, i) => "001000000000000AA" + i).ToArray();
          case "Delete":
            Sent.AddRange((string[])args[0]);
            // Delete reports how many ids it was given.
            return ((string[])args[0]).Length;
          default: throw new NotSupportedException(method.Name);
        }
      }
    }

    /// <summary>
    /// Sortable and groupable follow filterable, so a field made unfilterable also cannot be sorted
    /// or grouped. A lookup names a single target object.
    /// </summary>
    private static Field F(string name, fieldType type, bool nillable = true, bool filterable = true, string referenceTo = null, string relationship = null, bool custom = false)
    {
      return new Field
      {
        name = name, type = type, nillable = nillable, filterable = filterable, sortable = filterable, groupable = filterable,
        createable = true, updateable = true, custom = custom, length = 255,
        referenceTo = referenceTo == null ? null : new[] { referenceTo }, relationshipName = relationship
      };
    }

    /// <summary>
    /// Description is unfilterable, so a WHERE on it cannot go to SOQL. EntityDefinition has no Id
    /// field, so its key is DurableId. Name and StageName are not nillable and get no != NULL
    /// guard, while Amount and CloseDate do.
    /// </summary>
    private static readonly Dictionary<string, Field[]> Objects = new Dictionary<string, Field[]>
    {
      ["Account"] = new[] { F("Id", fieldType.id, false), F("Name", fieldType.@string, false), F("Description", fieldType.textarea, filterable: false),
        F("OwnerId", fieldType.reference, false, referenceTo: "User", relationship: "Owner") },
      ["Contact"] = new[] { F("Id", fieldType.id, false), F("LastName", fieldType.@string, false),
        F("AccountId", fieldType.reference, referenceTo: "Account", relationship: "Account") },
      ["Opportunity"] = new[] { F("Id", fieldType.id, false), F("Name", fieldType.@string, false), F("Amount", fieldType.currency),
        F("StageName", fieldType.picklist, false), F("Probability", fieldType.@int), F("CloseDate", fieldType.date) },
      ["User"] = new[] { F("Id", fieldType.id, false), F("Name", fieldType.@string, false) },
      ["Project__c"] = new[] { F("Id", fieldType.id, false), F("Code__c", fieldType.@string, custom: true), F("Tags__c", fieldType.multipicklist, custom: true) },
      ["EntityDefinition"] = new[] { F("DurableId", fieldType.@string, false), F("QualifiedApiName", fieldType.@string, false) },
    };

    private static DescribeGlobalResult Global()
    {
      return new DescribeGlobalResult
      {
        sobjects = Objects.Keys.Select(n => new DescribeGlobalSObjectResult
        {
          name = n, custom = n.EndsWith("__c"), queryable = true, createable = true, updateable = true, deletable = true, replicateable = true
        }).ToArray()
      };
    }

    private static DescribeSObjectResult Describe(string name)
    {
      return new DescribeSObjectResult { name = name, fields = Objects[name] };
    }

    internal static FakeService CreateService(out ISalesforceService service)
    {
      // The proxy must exist before the metadata, because the metadata describes objects through
      // this same service.
      service = DispatchProxy.Create<ISalesforceService, FakeService>();
      var fake = (FakeService)(object)service;
      fake.Metadata = new SalesforceMetadata(service, null, true);
      return fake;
    }

    private static string Soql(string sql, IParameters parameters = null)
    {
      ISalesforceService service;
      var fake = CreateService(out service);
      // The result is disposed unread. Only the SOQL sent matters, and Single requires exactly one
      // query.
      using (var operation = new SalesforceSelectOperation(service, SqlUtils.ParseSql(sql), true, false, false, false))
      using (operation.Execute(parameters, SqlOperationBehavior.Default))
      {
      }
      return fake.Queries.Single();
    }

    [Theory]
    // plain columns, custom names trimmed of __c and sent with their API names
    [InlineData("SELECT Id, Name FROM Account WHERE Name = 'O''Neil'", "SELECT Id, Name FROM Account WHERE Name = 'O\\'Neil'")]
    [InlineData("SELECT Code FROM Project WHERE Code IS NOT NULL", "SELECT Code__c FROM Project__c WHERE Code__c != NULL")]
    [InlineData("SELECT * FROM User", "SELECT Id, Name FROM User")]
    // a value on the left moves right with the operator mirrored; nullable fields get a != NULL guard
    [InlineData("SELECT Name FROM Opportunity WHERE 100 < Amount", "SELECT Name FROM Opportunity WHERE (Amount != NULL) AND (Amount > 100)")]
    [InlineData("SELECT Name FROM Opportunity WHERE Probability BETWEEN 10 AND 20", "SELECT Name FROM Opportunity WHERE (Probability >= 10) AND (Probability <= 20)")]
    [InlineData("SELECT Name FROM Opportunity WHERE StageName IN ('Won', 'Lost') OR Name LIKE 'A%'", "SELECT Name FROM Opportunity WHERE (StageName IN ('Won', 'Lost')) OR (Name LIKE 'A%')")]
    [InlineData("SELECT Name FROM Opportunity WHERE CloseDate >= '2024-01-31' ORDER BY Name DESC LIMIT 5", "SELECT Name FROM Opportunity WHERE (CloseDate != NULL) AND (CloseDate >= 2024-01-31) ORDER BY Name DESC NULLS LAST LIMIT 5")]
    // LIKE on a multi-select picklist becomes includes()
    [InlineData("SELECT Code FROM Project WHERE Tags LIKE '%red%'", "SELECT Code__c FROM Project__c WHERE Tags__c includes( 'red')")]
    // an inner join on a lookup becomes the relationship path, with the key required
    [InlineData("SELECT c.LastName, a.Name, u.Name FROM Contact c JOIN Account a ON c.AccountId = a.Id JOIN User u ON a.OwnerId = u.Id",
      "SELECT LastName, Account.Name, Account.Owner.Name FROM Contact WHERE (Account.Owner.Id != NULL) AND (Account.Id != NULL)")]
    // aggregates: COUNT(*) counts Id, COUNT(1) DurableId where that is the key, two unaliased aggregates both stay, ORDER BY stays
    [InlineData("SELECT StageName, COUNT(*), MAX(Amount) FROM Opportunity GROUP BY StageName ORDER BY StageName LIMIT 3",
      "SELECT StageName, COUNT(Id), MAX(Amount) FROM Opportunity GROUP BY StageName ORDER BY StageName ASC LIMIT 3")]
    [InlineData("SELECT COUNT(1) FROM EntityDefinition", "SELECT COUNT(DurableId) FROM EntityDefinition")]
    [InlineData("SELECT COUNT(DISTINCT StageName) AS n FROM Opportunity", "SELECT COUNT_DISTINCT(StageName) FROM Opportunity")]
    public void SelectGoesToSoql(string sql, string soql)
    {
      Assert.Equal(soql, Soql(sql));
    }

    [Fact]
    public void ParametersAreFormattedForTheirField()
    {
      var parameters = new Parameters();
      parameters.Add("id", DbType.String, "001000000000001AAA");
      parameters.Add("bad", DbType.String, "x");
      // The amount is passed as a string but goes out as a bare number because Amount is a
      // currency field. The ids go out quoted.
      parameters.Add("amount", DbType.String, "12.5");
      // "x" cannot be an id, so it is not sent as given.
      Assert.Equal("SELECT Name FROM Opportunity WHERE ((Id = '001000000000001AAA') OR (Id = '000000000000000000')) AND (Amount > 12.5)",
        Soql("SELECT Name FROM Opportunity WHERE (Id = @id OR Id = @bad) AND Amount > @amount", parameters));
    }

    /// <summary>
    /// Fields are read by position from the record's elements; a parent's fields sit inside its
    /// element after its type and Id.
    /// </summary>
    [Fact]
    public void RowsAreReadFromTheRecords()
    {
      ISalesforceService service;
      var fake = CreateService(out service);
      var doc = new System.Xml.XmlDocument();
      doc.LoadXml("<r xmlns:xsi='http://www.w3.org/2001/XMLSchema-instance'><LastName>Doe</LastName>" +
        "<Account><type>Account</type><Id xsi:nil='true'/><Name>Acme</Name><Amount>1</Amount></Account><Probability xsi:nil='true'/></r>");
      var elements = doc.DocumentElement.ChildNodes.OfType<System.Xml.XmlElement>().ToArray();
      // Take(2) keeps LastName and the Account element and drops Probability. Inside Account, type
      // and the nil Id come first, Name is read after them, and the extra Amount is ignored.
      fake.Records = new[] { new sObject { type = "Contact", Any = elements.Take(2).ToArray() } };
      using (var operation = new SalesforceSelectOperation(service, SqlUtils.ParseSql("SELECT c.LastName, a.Name AS Company FROM Contact c INNER JOIN Account a ON a.Id = c.AccountId"), true, false, false, false))
      using (var rows = operation.Execute(null, SqlOperationBehavior.Default))
      {
        Assert.Equal(new[] { "LastName", "Company" }, Enumerable.Range(0, rows.FieldCount).Select(rows.GetName));
        Assert.True(rows.Read());
        Assert.Equal("Doe", rows.GetString(0));
        Assert.Equal("Acme", rows.GetValue(1));
        Assert.False(rows.Read());
      }

      // Unaliased aggregates come back as expr0, expr1, ... in select order. COUNT is read as a
      // long and AVG as a double.
      doc.LoadXml("<r><StageName>Won</StageName><expr0>3</expr0><expr1>2.5</expr1></r>");
      fake.Records = new[] { new sObject { type = "AggregateResult", Any = doc.DocumentElement.ChildNodes.OfType<System.Xml.XmlElement>().ToArray() } };
      using (var operation = new SalesforceSelectOperation(service, SqlUtils.ParseSql("SELECT StageName, COUNT(Id), AVG(Probability) FROM Opportunity GROUP BY StageName"), true, false, false, false))
      using (var rows = operation.Execute(null, SqlOperationBehavior.Default))
      {
        Assert.True(rows.Read());
        Assert.Equal(new object[] { "Won", 3L, 2.5 }, new[] { rows.GetValue(0), rows.GetValue(1), rows.GetValue(2) });
      }
    }

    [Fact]
    public void SoqlTextGoesAsItIs()
    {
      ISalesforceService service;
      var fake = CreateService(out service);
      var doc = new System.Xml.XmlDocument();
      doc.LoadXml("<r><Amount>7.5</Amount><Account><type>Account</type><Id/><Name>Acme</Name></Account></r>");
      fake.Records = new[] { new sObject { type = "Opportunity", Any = doc.DocumentElement.ChildNodes.OfType<System.Xml.XmlElement>().ToArray() } };
      // As built here, the text goes through QueryAll unchanged, and the column names keep their
      // dotted relationship paths.
      using (var operation = new SoqlStatementOperation(service, "SELECT Amount, Account.Name FROM Opportunity WHERE Amount > 5", true))
      using (var rows = operation.Execute(null, SqlOperationBehavior.Default))
      {
        Assert.Equal("ALL SELECT Amount, Account.Name FROM Opportunity WHERE Amount > 5", fake.Queries.Single());
        Assert.Equal(new[] { "Amount", "Account.Name" }, Enumerable.Range(0, rows.FieldCount).Select(rows.GetName));
        Assert.True(rows.Read());
        Assert.Equal(7.5, rows.GetValue(0));
        Assert.Equal("Acme", rows.GetValue(1));
      }
    }

    /// <summary>
    /// Each statement is refused when the operation is built, so no query is ever sent. The cases
    /// are an outer join, a join not on a lookup key, an extra join condition, DISTINCT, OFFSET, an
    /// unfilterable field, a function in WHERE, LIKE on an id, a field compared with a field,
    /// arithmetic, a subquery and a constant column.
    /// </summary>
    [Theory]
    [InlineData("SELECT a.Name FROM Account a LEFT JOIN User u ON a.OwnerId = u.Id")]
    [InlineData("SELECT a.Name FROM Account a JOIN User u ON a.Name = u.Name")]
    [InlineData("SELECT c.LastName FROM Contact c JOIN Account a ON c.AccountId = a.Id AND c.LastName = a.Name")]
    [InlineData("SELECT DISTINCT Name FROM Account")]
    [InlineData("SELECT Name FROM Account LIMIT 5 OFFSET 10")]
    [InlineData("SELECT Name FROM Account WHERE Description = 'x'")]
    [InlineData("SELECT Name FROM Account WHERE toLabel(Description) = 'x'")]
    [InlineData("SELECT Name FROM Account WHERE Id LIKE '001%'")]
    [InlineData("SELECT Name FROM Opportunity WHERE Amount > Probability")]
    [InlineData("SELECT Amount * 2 FROM Opportunity")]
    [InlineData("SELECT Name FROM Account WHERE Id IN (SELECT AccountId FROM Contact)")]
    [InlineData("SELECT 1 FROM Account")]
    public void WhatSoqlCantSayIsLeftToTheLocalEngine(string sql)
    {
      ISalesforceService service;
      CreateService(out service);
      Assert.Throws<LocalSQLEngineException>(() => new SalesforceSelectOperation(service, SqlUtils.ParseSql(sql), true, false, false, false));
    }

    [Fact]
    public void UnknownNamesAreErrors()
    {
      ISalesforceService service;
      CreateService(out service);
      // An unknown field or object is an InvalidOperationException that names it, not a
      // LocalSQLEngineException, so it is not handed to the local engine.
      Assert.Contains("Nope", Assert.Throws<InvalidOperationException>(() => new SalesforceSelectOperation(service, SqlUtils.ParseSql("SELECT Nope FROM Account"), true, false, false, false)).Message);
      Assert.Contains("Nothing", Assert.Throws<InvalidOperationException>(() => new SalesforceSelectOperation(service, SqlUtils.ParseSql("SELECT Id FROM Nothing"), true, false, false, false)).Message);
    }
  }
}
