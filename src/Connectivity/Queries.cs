using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Text;

namespace Devart.Connectivity
{
  /// <summary>
  /// What a remote operation sends to the service for a statement.
  /// </summary>
  internal abstract class QueryBase
  {
    /// <summary>
    /// A parameter value as a DateTime; offsets and strings are read as UTC.
    /// </summary>
    protected static DateTime ToDateTime(object value)
    {
      if (value is DateTime)
        return (DateTime)value;
      if (value is DateTimeOffset)
        return ((DateTimeOffset)value).UtcDateTime;
      if (value is string)
        return DateTime.Parse((string)value, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal);
      return Convert.ToDateTime(value, CultureInfo.InvariantCulture);
    }
  }

  /// <summary>
  /// Query text with placeholders for parameters; Format writes each parameter's value in as a
  /// literal of the query language, with the formats and literals set by the derived class.
  /// </summary>
  internal class Query : QueryBase
  {
    private sealed class Placeholder
    {
      public int Ordinal;
      public IMetadataArgument Field;
      public string Format;
    }

    // Each part is a string or a Placeholder.
    private readonly List<object> parts = new List<object>();
    private StringBuilder current = new StringBuilder();

    public Query()
    {
      this.StringFormat = "'{0}'";
      this.NullLiteral = "NULL";
      this.TrueLiteral = "TRUE";
      this.FalseLiteral = "FALSE";
      this.DateFormat = "yyyy-MM-dd";
      this.TimeFormat = "HH:mm:ss";
      this.DateTimeFormat = "yyyy-MM-dd HH:mm:ss";
    }

    /// <summary>
    /// The format of a string literal; {0} is the text with quotes doubled.
    /// </summary>
    public string StringFormat { get; set; }

    public string NullLiteral { get; set; }

    public string TrueLiteral { get; set; }

    public string FalseLiteral { get; set; }

    public string DateFormat { get; set; }

    public string TimeFormat { get; set; }

    public string DateTimeFormat { get; set; }

    public void Append(string text)
    {
      current.Append(text);
    }

    /// <summary>
    /// A place for the value of the parameter at that position, formatted for the field when one
    /// is given; a format, when given, wraps the formatted value ({0}).
    /// </summary>
    public void AppendPlaceholder(int ordinal, IMetadataArgument field, string format)
    {
      if (ordinal < 0)
        throw new InvalidOperationException("A parameter of the statement has no value.");
      Flush();
      parts.Add(new Placeholder { Ordinal = ordinal, Field = field, Format = format });
    }

    private void Flush()
    {
      if (current.Length > 0)
      {
        parts.Add(current.ToString());
        current = new StringBuilder();
      }
    }

    public bool HasPlaceholders
    {
      get { return parts.Exists(p => p is Placeholder); }
    }

    /// <summary>
    /// The text with every placeholder replaced by its parameter's value. The field's type, when
    /// a field is given, decides the literal; otherwise the parameter's type does.
    /// </summary>
    public string Format(IParameters parameters)
    {
      Flush();
      var sb = new StringBuilder();
      foreach (var part in parts)
      {
        var placeholder = part as Placeholder;
        if (placeholder == null)
        {
          sb.Append((string)part);
          continue;
        }
        if (parameters == null || placeholder.Ordinal >= parameters.Count)
          throw new InvalidOperationException("A parameter of the statement has no value.");
        var parameter = parameters[placeholder.Ordinal];
        DbType type = placeholder.Field != null ? placeholder.Field.DbType : parameter.DbType;
        string text = FormatValue(parameter.Value, type, placeholder.Field);
        sb.Append(placeholder.Format != null ? string.Format(placeholder.Format, text) : text);
      }
      return sb.ToString();
    }

    public override string ToString()
    {
      Flush();
      var sb = new StringBuilder();
      foreach (var part in parts)
        sb.Append(part as string ?? "?");
      return sb.ToString();
    }

    protected virtual string FormatValue(object value, DbType type, IMetadataArgument mdField)
    {
      if (value == null || value is DBNull)
        return NullLiteral;
      var invariant = CultureInfo.InvariantCulture;
      switch (type)
      {
        case DbType.Boolean:
          bool b = value is string ? bool.Parse((string)value) : Convert.ToBoolean(value, invariant);
          return b ? TrueLiteral : FalseLiteral;
        case DbType.Date:
          return ToDateTime(value).ToString(DateFormat, invariant);
        case DbType.Time:
          if (value is TimeSpan)
            return DateTime.MinValue.Add((TimeSpan)value).ToString(TimeFormat, invariant);
          return ToDateTime(value).ToString(TimeFormat, invariant);
        case DbType.DateTime:
        case DbType.DateTime2:
        case DbType.DateTimeOffset:
          DateTime dt = ToDateTime(value);
          if (dt.Kind == DateTimeKind.Local)
            dt = dt.ToUniversalTime();
          return dt.ToString(DateTimeFormat, invariant);
        case DbType.Byte:
        case DbType.SByte:
        case DbType.Int16:
        case DbType.Int32:
        case DbType.Int64:
        case DbType.UInt16:
        case DbType.UInt32:
        case DbType.UInt64:
        case DbType.Single:
        case DbType.Double:
        case DbType.Decimal:
        case DbType.Currency:
        case DbType.VarNumeric:
          if (value is string)
            return (string)value;
          return Convert.ToString(value, invariant);
        default:
          return string.Format(StringFormat, Convert.ToString(value, invariant).Replace("'", "''"));
      }
    }
  }

  /// <summary>
  /// Writes parameter values as the text that a DML call sends for them: invariant numbers,
  /// "true"/"false", ISO 8601 dates in UTC, base64 for binary.
  /// </summary>
  internal class ParametersFormatter : QueryBase
  {
    private static readonly ParametersFormatter Default = new ParametersFormatter();

    public ParametersFormatter()
    {
    }

    public ParametersFormatter(IParameters parameters)
    {
      this.Parameters = parameters;
    }

    public IParameters Parameters { get; private set; }

    public static string Format(DbType type, object value)
    {
      return Default.FormatValue(type, value);
    }

    /// <summary>
    /// A value that can't be read as the type throws FormatException.
    /// </summary>
    protected string FormatValue(DbType type, object value)
    {
      var invariant = CultureInfo.InvariantCulture;
      if (value == null || value is DBNull)
        return null;
      try
      {
        switch (type)
        {
          case DbType.Boolean:
            return (value is string ? bool.Parse(((string)value).Trim()) : Convert.ToBoolean(value, invariant)) ? "true" : "false";
          case DbType.Byte:
          case DbType.SByte:
          case DbType.Int16:
          case DbType.Int32:
          case DbType.Int64:
          case DbType.UInt16:
          case DbType.UInt32:
          case DbType.UInt64:
            return Convert.ToInt64(value is string ? decimal.Parse((string)value, NumberStyles.Float, invariant) : value, invariant).ToString(invariant);
          case DbType.Single:
          case DbType.Double:
            return (value is string ? double.Parse((string)value, NumberStyles.Float, invariant) : Convert.ToDouble(value, invariant)).ToString("R", invariant);
          case DbType.Decimal:
          case DbType.Currency:
          case DbType.VarNumeric:
            return (value is string ? decimal.Parse((string)value, NumberStyles.Float, invariant) : Convert.ToDecimal(value, invariant)).ToString(invariant);
          case DbType.Date:
            return ToDateTime(value).ToString("yyyy-MM-dd", invariant);
          case DbType.Time:
            if (value is TimeSpan)
              return DateTime.MinValue.Add((TimeSpan)value).ToString("HH:mm:ss.fff'Z'", invariant);
            return ToDateTime(value).ToString("HH:mm:ss.fff'Z'", invariant);
          case DbType.DateTime:
          case DbType.DateTime2:
          case DbType.DateTimeOffset:
            DateTime dt = ToDateTime(value);
            if (dt.Kind == DateTimeKind.Local)
              dt = dt.ToUniversalTime();
            return dt.ToString("yyyy-MM-dd'T'HH:mm:ss.fff'Z'", invariant);
          case DbType.Binary:
            return value is byte[] ? Convert.ToBase64String((byte[])value) : Convert.ToString(value, invariant);
          default:
            return Convert.ToString(value, invariant);
        }
      }
      catch (InvalidCastException ex)
      {
        throw new FormatException(ex.Message, ex);
      }
      catch (OverflowException ex)
      {
        throw new FormatException(ex.Message, ex);
      }
    }

    /// <summary>
    /// Null and DBNull are NULL; derived formatters may count more values (an empty string) as
    /// NULL for a field.
    /// </summary>
    protected virtual bool IsNull(object value, IMetadataObjectField mdField = null)
    {
      return value == null || value is DBNull;
    }
  }

  /// <summary>
  /// A client-side join: the rows of BaseQuery, each joined with the rows that the foreign queries
  /// return for its LinkKeyFields values.
  /// </summary>
  internal class AggregateQuery : QueryBase
  {
    public AggregateQuery()
    {
      ForeignQueries = new List<QueryBase>();
      LinkKeyFields = new List<string>();
      ForeignFields = new List<string>();
    }

    public QueryBase BaseQuery { get; set; }

    public List<QueryBase> ForeignQueries { get; private set; }

    /// <summary>
    /// The fields of the base rows whose values select the foreign rows; the foreign queries take
    /// them as parameters of the same names.
    /// </summary>
    public List<string> LinkKeyFields { get; private set; }

    /// <summary>
    /// The fields that the foreign queries return.
    /// </summary>
    public List<string> ForeignFields { get; private set; }

    /// <summary>
    /// When set, a foreign query that fails leaves the foreign fields of that row NULL.
    /// </summary>
    public bool IgnoreJoinError { get; set; }

    /// <summary>
    /// When set, a base row with no foreign row is kept, with NULL foreign fields.
    /// </summary>
    public bool OuterJoinMode { get; set; }

    /// <summary>
    /// When set, each base row takes only the first foreign row.
    /// </summary>
    public bool FindJustFirstRow { get; set; }

    public int? Limit { get; set; }
  }

  /// <summary>
  /// Rows given in the query itself: values, or parameters named by ParameterValue.
  /// </summary>
  internal class StaticRowsQuery : QueryBase
  {
    internal sealed class ParameterValue
    {
      public ParameterValue(string name)
      {
        Name = name;
      }

      public string Name { get; private set; }
    }

    public StaticRowsQuery()
    {
      Rows = new List<object[]>();
    }

    public List<object[]> Rows { get; private set; }
  }
}
