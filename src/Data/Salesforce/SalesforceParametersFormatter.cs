/*
 * Turns the values bound to an insert or update statement into an sObject for the Salesforce
 * service. The constructor pairs each statement column's metadata field with the name of the
 * parameter supplied for it. FormatSObject walks those pairs: null-like values go to fieldsToNull,
 * and all other values become XML elements named by the field's API name. A shared parameterless
 * instance backs the static Format helper.
 */
using System;
using System.Data;
using System.Xml;
using System.Linq;
using System.Collections.Generic;

using Devart.Data.Internal.PartnerService;

using Devart.Connectivity;
using Devart.Connectivity.Sql.Expressions;

namespace Devart.Data.Salesforce
{
  internal sealed class SalesforceParametersFormatter : ParametersFormatter
  {
    #region Fields

    private static readonly SalesforceParametersFormatter formatter = new SalesforceParametersFormatter();

    private string objectType;
    private List<KeyValuePair<SalesforceMetadataField, string>> fields; // binded columns
    private bool ignoreBlankValues;

    #endregion

    #region ctors

    private SalesforceParametersFormatter()
      : base()
    {
    }

    internal SalesforceParametersFormatter(IParameters parameters)
      : base(parameters)
    {
    }

    internal SalesforceParametersFormatter(IParameters parameters, SalesforceMetadataObject mdObject, SqlUpdateStatementBase stmt, bool ignoreBlankValues = false)
      : base(parameters)
    {
      if (stmt == null)
        throw new ArgumentNullException();

      objectType = mdObject.ApiName;
      this.ignoreBlankValues = ignoreBlankValues;

      fields = new List<KeyValuePair<SalesforceMetadataField, string>>();
      for (int i = 0; i < stmt.Columns.Count; i++)
      {
        SalesforceMetadataField mdField = mdObject.GetField(stmt.Columns[i].Name);
        // Column i is paired with the value at Values[i], and that value must be a SqlParameter.
        string paramName = ((SqlParameter)stmt.Values[i]).Name;
        fields.Add(new KeyValuePair<SalesforceMetadataField, string>(mdField, paramName));
      }
    }

    #endregion

    internal static new string Format(DbType type, object value)
    {
      return formatter.FormatValue(type, value);
    }


    internal sObject FormatSObject(IParameters parameters)
    {
      XmlDocument doc = null;
      List<XmlElement> xmlFields = null;
      List<string> fieldsToNull = null;

      foreach (var pair in fields)
      {
        SalesforceMetadataField mdField = pair.Key;
        IParameter parameter = parameters[pair.Value];

        if (IsNull(parameter.Value, mdField))
        {
          // Null-like values are rejected for non-nullable fields before any other handling.
          if (!mdField.Nullable)
            throw new InvalidOperationException(string.Format("Column '{0}' does not accept NULL values.", mdField.Name));

          // These null values are left out entirely rather than sent as fields to null. That
          // happens always when ignoreBlankValues is set, and for Opportunity.ContactId.
          if (ignoreBlankValues || (mdField.Name == "ContactId" && mdField.ParentName == "Opportunity"))
          {
            continue;
          }

          if (fieldsToNull == null)
            fieldsToNull = new List<string>();

          fieldsToNull.Add(mdField.ApiName);
        }
        else
        {
          if (doc == null)
            doc = new XmlDocument();

          if (xmlFields == null)
            xmlFields = new List<XmlElement>();

          // Example: the value ["a","b"] becomes two elements with the same name. Any parse or
          // item failure is rethrown as a FormatException naming the object and field.
          if (mdField.IsJunctionIdList)
          {
            try
            {
              var array = Newtonsoft.Json.Linq.JArray.Parse(parameter.Value.ToString());

              foreach (var item in array)
              {
                XmlElement xml = doc.CreateElement(mdField.ApiName);
                xml.InnerText = item.Value<string>();
                xmlFields.Add(xml);
              }
            }
            catch (Exception ex)
            {
              throw new FormatException(string.Format("\'{0}\' was not recognized as a valid {1}: [Object: \"{2}\", Field: \"{3}\"]", parameter.Value, "JunctionIdList", mdField.ParentName, mdField.Name), ex);
            }

            continue;
          }

          XmlElement element = doc.CreateElement(mdField.ApiName);
          if (mdField.MultiEnum)
          {
            // Example: ["x","y"] is sent as x;y.
            element.InnerText = FormatMultiEnum(parameter.Value.ToString());
          }
          else
          {
            if (parameter.DbType == DbType.String || parameter.DbType == DbType.StringFixedLength)
            {
              element.InnerText = parameter.Value.ToString(); // ex: Description property has DbType.String, while its value is a number  
            }
            else
            {
              try
              {
                // A FormatException is rethrown with the value, the Salesforce type, the object
                // and the field in its message.
                element.InnerText = FormatValue(parameter.DbType, parameter.Value);
              }
              catch (FormatException ex)
              {
                throw new FormatException(string.Format("\'{0}\' was not recognized as a valid {1}: [Object: \"{2}\", Field: \"{3}\"]", parameter.Value, mdField.GetSfType(), mdField.ParentName, mdField.Name), ex);
              }
            }
          }
          xmlFields.Add(element);
        }
      }

      sObject obj = new sObject();
      obj.type = objectType;

      // Any and fieldsToNull stay unset when no value went into them.
      if (xmlFields != null)
        obj.Any = xmlFields.ToArray();

      if (fieldsToNull != null)
        obj.fieldsToNull = fieldsToNull.ToArray();

      return obj;
    }

    /// <summary>
    /// Besides base nulls, two more cases count as null. One is an empty string in a String field.
    /// The other is [] (ignoring surrounding whitespace) in a multi-enum or junction id list field.
    /// </summary>
    protected override bool IsNull(object value, IMetadataObjectField mdField = null)
    {
      if (base.IsNull(value, null))
        return true;
      else if (mdField != null)
      {
        if (mdField.DbType == DbType.String && string.IsNullOrEmpty(value.ToString()))
          return true;
        if ((mdField.MultiEnum || ((SalesforceMetadataField)mdField).IsJunctionIdList) && value.ToString().Trim() == "[]")
          return true;
      }

      return false;
    }

    private string FormatMultiEnum(string value)
    {
      // Only values containing [ are tried as JSON, and a value that fails to parse is returned
      // unchanged.
      if (value.IndexOf('[') > -1)
      {
        try
        {
          var array = Newtonsoft.Json.Linq.JArray.Parse(value);
          value = String.Join(";", array.Select(x => x.Value<string>()).ToArray());
        }
        catch
        {
        }
      }
      return value;
    }
  }
}
