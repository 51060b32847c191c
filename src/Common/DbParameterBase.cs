using System.ComponentModel;
using System.Data;
using System.Data.Common;

namespace Devart.Common
{
  /// <summary>
  /// Base of the provider parameters: holds the common values; the type (DbType, ResetDbType) is
  /// the provider's.
  /// </summary>
  internal abstract class DbParameterBase : DbParameter
  {
    private string parameterName = "";
    private object value;
    private int size;
    private ParameterDirection direction = ParameterDirection.Input;
    private bool isNullable;
    private byte precision;
    private byte scale;
    private string sourceColumn = "";
    private DataRowVersion sourceVersion = DataRowVersion.Current;
    private bool sourceColumnNullMapping;
    /// <summary>
    /// Null means not converted yet; the provider fills it through CoercedValue.
    /// </summary>
    private object coercedValue;

    [DefaultValue("")]
    public override string ParameterName
    {
      get { return parameterName; }
      // Null becomes empty, so neither the name nor ToString ever returns null.
      set { parameterName = value ?? ""; }
    }

    public override object Value
    {
      get { return value; }
      set
      {
        this.value = value;
        // Any assignment, even of the same value, drops the converted copy, so the value is
        // converted again.
        coercedValue = null;
      }
    }

    /// <summary>
    /// The value converted to the provider's type, kept until Value changes.
    /// </summary>
    protected object CoercedValue
    {
      get { return coercedValue; }
      set { coercedValue = value; }
    }

    public override int Size
    {
      get { return size; }
      // Size, precision and scale are stored as given, with no range check here.
      set { size = value; }
    }

    public override ParameterDirection Direction
    {
      get { return direction; }
      set { direction = value; }
    }

    public override bool IsNullable
    {
      get { return isNullable; }
      set { isNullable = value; }
    }

    public override byte Precision
    {
      get { return precision; }
      set { precision = value; }
    }

    public override byte Scale
    {
      get { return scale; }
      set { scale = value; }
    }

    [DefaultValue("")]
    public override string SourceColumn
    {
      get { return sourceColumn; }
      // Null becomes empty, as with ParameterName.
      set { sourceColumn = value ?? ""; }
    }

    public override DataRowVersion SourceVersion
    {
      get { return sourceVersion; }
      set { sourceVersion = value; }
    }

    public override bool SourceColumnNullMapping
    {
      get { return sourceColumnNullMapping; }
      set { sourceColumnNullMapping = value; }
    }

    public override string ToString()
    {
      return ParameterName;
    }
  }
}
