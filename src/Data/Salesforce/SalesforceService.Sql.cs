using System;
using System.Collections.Generic;
using System.Data;
using Devart.Connectivity;
using Devart.Connectivity.Sql;
using Devart.Connectivity.Sql.Expressions;
using Devart.Data.Internal.PartnerService;

namespace Devart.Data.Salesforce
{
  internal sealed partial class SalesforceService
  {
    private ISqlOperation CreateCustomOperation(SqlCustomStatement statement, bool includeDeleted)
    {
      if (!string.Equals(statement.Kind, "soql", StringComparison.OrdinalIgnoreCase))
        throw new NotSupportedException(string.Format("The statement kind '{0}' is not supported.", statement.Kind));
      return new SoqlOperation(this, statement.Text, includeDeleted);
    }

    partial void InitMetadata()
    {
      metadata = new SalesforceMetadata(this, metadataStore, options.SystemObjects);
    }

    /// <summary>
    /// Native SOQL text, sent as it is to query (queryAll with deleted rows). The columns are the
    /// items of its select list, typed by the fields of its object.
    /// </summary>
    private sealed class SoqlOperation : ISqlOperation
    {
      private readonly SalesforceService service;
      private readonly string soql;
      private readonly bool queryAll;

      public SoqlOperation(SalesforceService service, string soql, bool queryAll)
      {
        this.service = service;
        this.soql = soql.Trim();
        this.queryAll = queryAll;
      }

      public IResultSet Execute(IParameters parameters = null)
      {
        return Execute(parameters, SqlOperationBehavior.Default);
      }

      public IResultSet Execute(IParameters parameters, SqlOperationBehavior behavior)
      {
        FieldInfoCollection fields = DescribeFields();
        QueryResult result = behavior == SqlOperationBehavior.SchemaOnly ? new QueryResult { done = true }
          : queryAll ? service.QueryAll(soql) : service.Query(soql);
        return new RemoteResultSet(service, null, fields, null, result);
      }

      public IResultSet BulkExecute(IBulkParameters parameters)
      {
        throw new NotSupportedException("Native SOQL takes no parameter rows.");
      }

      private FieldInfoCollection DescribeFields()
      {
        string upper = soql.ToUpperInvariant();
        int select = upper.StartsWith("SELECT ") ? 7 : -1;
        int from = upper.IndexOf(" FROM ", StringComparison.Ordinal);
        if (select < 0 || from < select)
          throw new SalesforceException("The native SOQL text is not a SELECT statement.", 0);
        string[] rest = soql.Substring(from + 6).Trim().Split(new[] { ' ', '\t', '\r', '\n' }, 2);
        IMetadataObject mdObject = service.Metadata.ObjectExists(rest[0]) ? service.Metadata.GetObject(rest[0]) : null;

        FieldInfoCollection fields = new FieldInfoCollection();
        foreach (string item in SplitList(soql.Substring(select, from - select)))
        {
          string[] parts = item.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
          string name = parts[0];
          FieldInfo field = mdObject != null && mdObject.FieldExists(name) ? new FieldInfo(mdObject.GetField(name)) : new FieldInfo { Name = name, DbType = DbType.String };
          field.Alias = parts.Length > 1 ? parts[parts.Length - 1] : null;
          // Columns are read by their position in the record.
          field.IsExpression = true;
          fields.Add(field);
        }
        return fields;
      }

      /// <summary>
      /// The items of a comma list, commas inside parentheses kept.
      /// </summary>
      private static List<string> SplitList(string text)
      {
        List<string> items = new List<string>();
        int depth = 0, start = 0;
        for (int i = 0; i <= text.Length; i++)
        {
          if (i == text.Length || (text[i] == ',' && depth == 0))
          {
            items.Add(text.Substring(start, i - start).Trim());
            start = i + 1;
          }
          else if (text[i] == '(')
            depth++;
          else if (text[i] == ')')
            depth--;
        }
        return items;
      }

      public void Dispose()
      {
      }
    }
  }
}
