using System.Data;
using System.Linq;
using Devart.Connectivity;
using Devart.Connectivity.Sql;
using Devart.Connectivity.Sql.Expressions;
using Devart.Data.Internal.PartnerService;
using Devart.Data.Salesforce;
using Xunit;

namespace SalesforceEngine.Tests
{
  /// <summary>
  /// INSERT, UPDATE and DELETE through their operations: literal values become parameters, so
  /// they reach the records as parameters do.
  /// </summary>
  public class DmlOperationTests
  {
    [Fact]
    public void InsertUpdateDeleteSendTheirValues()
    {
      ISalesforceService service;
      var fake = SoqlGenerationTests.CreateService(out service);
      var parameters = new Parameters();
      parameters.Add("amount", DbType.Double, 12.5);

      using (var insert = new SalesforceInsertOperation(service, (SqlInsert)SqlUtils.Parse("INSERT INTO Project (Code, Tags) VALUES ('P-1', NULL) RETURNING Id"), null))
      using (var result = insert.Execute(null))
      {
        Assert.True(result.Read());
        Assert.Equal("001000000000000AA0", result.GetString(0));
      }
      // A one-row insert sends exactly one sObject. Single fails on zero or on more than one.
      var created = (sObject)fake.Sent.Single();
      Assert.Equal("Project__c", created.type);
      // A NULL value is never sent as an element. Only Code__c appears in Any, and Tags__c goes to
      // fieldsToNull instead. The names gain __c here: Project becomes Project__c and Code becomes
      // Code__c.
      Assert.Equal("Code__c=P-1", string.Join(",", created.Any.Select(e => e.LocalName + "=" + e.InnerText)));
      Assert.Equal(new[] { "Tags__c" }, created.fieldsToNull);

      fake.Sent.Clear();
      using (var update = new SalesforceUpdateOperation(service, (SqlUpdate)SqlUtils.Parse("UPDATE Opportunity SET Amount = @amount WHERE Id = '006000000000001AAA'"), null))
        Assert.Equal(1, update.Execute(parameters).RecordsAffected);
      var updated = (sObject)fake.Sent.Single();
      Assert.Equal("006000000000001AAA", updated.Id);
      // The Double parameter 12.5 reaches the record as the text "12.5", with a dot.
      Assert.Equal("12.5", updated.Any.Single().InnerText);

      // a WHERE clause of other fields: the keys come from a SELECT, then one batch goes out
      fake.Sent.Clear();
      var doc = new System.Xml.XmlDocument();
      doc.LoadXml("<r><Id>006000000000002AAA</Id><Id>006000000000003AAA</Id></r>");
      // The fake answers the key query with two records that hold only Id. These become the
      // records the update sends.
      fake.Records = doc.DocumentElement.ChildNodes.OfType<System.Xml.XmlElement>().Select(e => new sObject { type = "Opportunity", Any = new[] { e } }).ToArray();
      using (var update = new SalesforceUpdateOperation(service, (SqlUpdate)SqlUtils.Parse("UPDATE Opportunity SET Amount = @amount WHERE StageName = 'Won'"), null))
        Assert.Equal(2, update.Execute(parameters).RecordsAffected);
      // The key query asks only for Id and keeps the original WHERE text unchanged.
      Assert.Equal("SELECT Id FROM Opportunity WHERE StageName = 'Won'", fake.Queries.Last());
      Assert.Equal(new[] { "006000000000002AAA", "006000000000003AAA" }, fake.Sent.Cast<sObject>().Select(r => r.Id));

      fake.Sent.Clear();
      using (var delete = new SalesforceDeleteOperation(service, (SqlDelete)SqlUtils.Parse("DELETE FROM Account WHERE Id = '001000000000009AAA'")))
        Assert.Equal(1, delete.Execute(null).RecordsAffected);
      // A delete sends bare Id strings, not sObjects.
      Assert.Equal("001000000000009AAA", fake.Sent.Single());
    }
  }
}
