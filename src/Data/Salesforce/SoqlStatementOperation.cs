using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using Devart.Connectivity;
using Devart.Connectivity.Sql;
using Devart.Data.Internal.PartnerService;

namespace Devart.Data.Salesforce
{
  /// <summary>
  /// A SOQL text sent as it is ("SOQL:" commands). The columns are the items of its SELECT list,
  /// named as written; an item of the FROM object (or a parent path of it) takes that field's
  /// type, anything else is a string. Rows are read by position, parent paths through their
  /// relationship elements.
  /// </summary>
  internal sealed class SoqlStatementOperation : OperationBase, ISqlOperation
  {
    private readonly ISalesforceService service;
    private readonly string soql;
    private readonly bool queryAll;
    private readonly FieldInfoCollection fields = new FieldInfoCollection();
    private readonly List<string> relations = new List<string>();

    /// <summary>
    /// Describe runs here, so a text that is not SELECT ... FROM fails at construction, before any
    /// call to the service. A null soql throws at Trim.
    /// </summary>
    internal SoqlStatementOperation(ISalesforceService service, string soql, bool queryAll)
    {
      this.service = service;
      this.soql = soql.Trim();
      this.queryAll = queryAll;
      Describe();
    }

    private void Describe()
    {
      // The lazy group takes the SELECT list up to the first whitespace-surrounded FROM. Group 2
      // is the object's API name.
      var match = Regex.Match(soql, @"^\s*SELECT\s+(.*?)\s+FROM\s+([A-Za-z0-9_]+)", RegexOptions.IgnoreCase | RegexOptions.Singleline);
      if (!match.Success)
        throw new InvalidOperationException("A SOQL statement must begin with SELECT ... FROM.");
      IMetadataObject mdObject = FindObject(match.Groups[2].Value);
      foreach (string item in SplitItems(match.Groups[1].Value))
      {
        var aliased = Regex.Match(item, @"^(.*\S)\s+([A-Za-z_][A-Za-z0-9_]*)$", RegexOptions.Singleline);
        string expression = item;
        string alias = null;
        // An alias is split off only when the text before the last word ends with ")". "COUNT(Id)
        // cnt" gives expression "COUNT(Id)" and alias "cnt", while "Name n" stays whole as the
        // expression.
        if (aliased.Success && aliased.Groups[1].Value.EndsWith(")"))
        {
          expression = aliased.Groups[1].Value;
          alias = aliased.Groups[2].Value;
        }
        var field = new FieldInfo { Name = expression, Alias = alias, DbType = DbType.String, IsReadOnly = true };
        string relation = null;
        // Items with a parenthesis stay strings, with no type lookup and no relation.
        if (expression.Contains("("))
          field.IsExpression = true;
        else
        {
          // "Owner.Manager.Name" gives relation "Owner.Manager" and field "Name". The alias keeps
          // the whole path as the column name.
          int dot = expression.LastIndexOf('.');
          relation = dot > 0 ? expression.Substring(0, dot) : null;
          field.Name = dot > 0 ? expression.Substring(dot + 1) : expression;
          field.Alias = dot > 0 ? expression : null;
          // A field that is not found keeps DbType String and no Size.
          var mdField = FindField(mdObject, relation, field.Name);
          if (mdField != null)
          {
            field.DbType = mdField.DbType;
            field.Size = mdField.Length;
          }
        }
        fields.Add(field);
        // relations stays parallel to fields, with one entry per column. The entry is null for a
        // plain field or an expression, and the result set reads it by position.
        relations.Add(relation);
      }
      fields.Lock();
    }

    private IMetadataObject FindObject(string apiName)
    {
      // Without metadata every column is a string.
      if (service.Metadata == null)
        return null;
      if (service.Metadata.ObjectExists(apiName))
        return service.Metadata.GetObject(apiName);
      // Falls back to the name without its "__c" ending, so "Invoice__c" also tries "Invoice".
      string trimmed = apiName.EndsWith("__c", StringComparison.OrdinalIgnoreCase) ? apiName.Substring(0, apiName.Length - 3) : null;
      return trimmed != null && service.Metadata.ObjectExists(trimmed) ? service.Metadata.GetObject(trimmed) : null;
    }

    /// <summary>
    /// The field of that API name, following the parent relationships of the path.
    /// </summary>
    private IMetadataObjectField FindField(IMetadataObject mdObject, string relation, string apiName)
    {
      if (relation != null)
        foreach (string name in relation.Split('.'))
        {
          // An unknown parent, or one that is not followed, ends the path, and the field then gets
          // no type.
          if (mdObject == null)
            return null;
          var parent = mdObject.ParentRelations.FirstOrDefault(r => string.Equals(r.Name, name, StringComparison.OrdinalIgnoreCase));
          // A polymorphic relationship is not followed, so its fields stay strings.
          mdObject = parent != null && !parent.Polymorphic ? FindObject(parent.RelatedObject) : null;
        }
      var sfObject = mdObject as SalesforceMetadataObject;
      if (sfObject == null)
        return null;
      return sfObject.Fields.OfType<SalesforceMetadataField>().FirstOrDefault(f => string.Equals(f.ApiName, apiName, StringComparison.OrdinalIgnoreCase));
    }

    /// <summary>
    /// The items of a list, split at the commas outside parentheses.
    /// </summary>
    private static IEnumerable<string> SplitItems(string list)
    {
      // depth counts open parentheses, so "FORMAT(a, b), Name" splits into "FORMAT(a, b)" and
      // "Name". The last item is always returned, so an empty list yields one empty string.
      int depth = 0, start = 0;
      for (int i = 0; i < list.Length; i++)
      {
        if (list[i] == '(')
          depth++;
        else if (list[i] == ')')
          depth--;
        else if (list[i] == ',' && depth == 0)
        {
          yield return list.Substring(start, i - start).Trim();
          start = i + 1;
        }
      }
      yield return list.Substring(start).Trim();
    }

    public override IResultSet Execute(IParameters parameters = null)
    {
      return Execute(parameters, SqlOperationBehavior.Default);
    }

    public IResultSet Execute(IParameters parameters, SqlOperationBehavior behavior)
    {
      // Returns the columns without calling the service.
      if (behavior == SqlOperationBehavior.SchemaOnly)
        return new StatisticsResultSet(0, fields);
      // QueryAll also returns deleted and archived records.
      QueryResult result = queryAll ? service.QueryAll(soql) : service.Query(soql);
      return new RemoteResultSet(service, null, fields, relations.ToArray(), result);
    }
  }
}
