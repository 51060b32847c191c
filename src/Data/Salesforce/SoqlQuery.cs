/*
 * Turns .NET values into SOQL literal text. The constructor sets the literal forms used by the
 * base Query, and AppendValue formats one value with FormatValue and appends it. Null, string and
 * double types are handled here; every other DbType goes to the base.
 */
using System;
using System.Data;
using System.Globalization;
using Devart.Connectivity;
using Devart.Data.Internal.PartnerService;

namespace Devart.Data.Salesforce
{
  internal sealed class SoqlQuery : Query
  {
    public bool IsParent { get; set; }
    public string[] FieldToRelation { get; set; }

    public string[] parentFields { get; set; }

    internal SoqlQuery()
    {
      this.StringFormat = "{0}";
      this.NullLiteral = "NULL";
      this.TrueLiteral = "True";
      this.FalseLiteral = "False";
      this.DateFormat = "yyyy-MM-dd";
      this.TimeFormat = "HH:mm:ss";
      this.DateTimeFormat = "yyyy-MM-ddTHH:mm:ssZ";
    }

    internal void AppendValue(object value, System.Data.DbType type, IMetadataObjectField mdField = null)
    {
      string text = FormatValue(value, type, mdField);
      this.Append(text);
    }

    protected override string FormatValue(object value, System.Data.DbType type, IMetadataArgument mdField)
    {
      // Null and DBNull both become NULL before the type is checked.
      if (value == null || DBNull.Value == value)
        return this.NullLiteral;
      switch (type)
      {
        case System.Data.DbType.AnsiString:
        case System.Data.DbType.String:
        case System.Data.DbType.AnsiStringFixedLength:
        case System.Data.DbType.StringFixedLength:
          // For id fields, the text is used only when it is 15 or 18 characters
          // long. Any other length is replaced by eighteen zeros, so a badly sized value is still
          // quoted and does not break the query.
          if (mdField != null && mdField.NativeType == (int)fieldType.id)
          {
            string text = value.ToString();
            if (text.Length != 15 && text.Length != 18) text = "000000000000000000";
            return "'" + text.Replace("\\", "\\\\").Replace("'", "\\'") + "'";
          }
          // Backslashes are doubled before quotes are escaped. In the other order, the backslash
          // added for a quote would be doubled too. O'Brien becomes 'O\'Brien'.
          return "'" + value.ToString().Replace("\\", "\\\\").Replace("'", "\\'") + "'";
        case System.Data.DbType.Double:
          // A comma is read as the decimal mark so the invariant parse succeeds, and the format
          // keeps at least one decimal: 3 gives 3.0, and 1,25 gives 1.25.
          string number = value.ToString().Replace(',', '.');
          double d = double.Parse(number, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture);
          number = d.ToString("0.0################", System.Globalization.CultureInfo.InvariantCulture);
          return number;
      }
      return base.FormatValue(value, type, mdField);
    }
  }
}
