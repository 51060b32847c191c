/*
 * Represents a command parameter whose provider type is either set explicitly or inferred. A
 * private marker holds the explicit SalesforceType, with -1 meaning none. DbType and
 * SalesforceType both read and write that one marker, and ResetDbType and the cloning hook keep it
 * consistent.
 */
using Devart.Common;
using Devart.Connectivity;
using System;
using System.ComponentModel;
using System.Data;
using System.Data.Common;

namespace Devart.Data.Salesforce
{
  internal class SalesforceParameter : SqlShimParameter
  {
    /// <summary>
    /// -1 means no explicit type, which lets DbType fall back to the runtime type of Value.
    /// </summary>
    private SalesforceType sfType = (SalesforceType)(-1);

    public SalesforceParameter()
    {
      sfType = (SalesforceType)(SalesforceType - 1);
    }

    public SalesforceParameter(string parameterName, SalesforceType type)
    {
      ParameterName = parameterName;
      sfType = type;
    }

    /// <summary>
    /// No type is given, so the marker stays unset and the type is inferred from the value.
    /// </summary>
    public SalesforceParameter(string parameterName, object value)
    {
      ParameterName = parameterName;
      Value = value;
    }

    public SalesforceParameter(string parameterName, SalesforceType type, int size)
    {
      ParameterName = parameterName;
      sfType = type;
      Size = size;
    }

    public SalesforceParameter(string parameterName)
    {
      ParameterName = parameterName;
    }

    public SalesforceParameter(string parameterName, SalesforceType type, int size, string sourceColumn)
    {
      ParameterName = parameterName;
      sfType = type;
      Size = size;
      SourceColumn = sourceColumn;
    }

    public SalesforceParameter(string parameterName, SalesforceType dbType, int size, ParameterDirection direction, bool isNullable, byte precision, byte scale, string sourceColumn, DataRowVersion sourceVersion, object value)
    {
      ParameterName = parameterName;
      sfType = dbType;
      Size = size;
      Direction = direction;
      IsNullable = isNullable;
      Precision = precision;
      Scale = scale;
      SourceColumn = sourceColumn;
      SourceVersion = sourceVersion;
      Value = value;
    }

    public SalesforceParameter(string parameterName, SalesforceType dbType, int size, ParameterDirection direction, bool isNullable, byte precision, byte scale, string sourceColumn, DataRowVersion sourceVersion, bool sourceColumnNullMapping, object value)
    {
      ParameterName = parameterName;
      sfType = dbType;
      Size = size;
      Direction = direction;
      IsNullable = isNullable;
      Precision = precision;
      Scale = scale;
      SourceColumn = sourceColumn;
      SourceVersion = sourceVersion;
      SourceColumnNullMapping = sourceColumnNullMapping;
      Value = value;
    }

    public SalesforceParameter(string parameterName, ParameterDirection direction, bool isNullable, string sourceColumn, DataRowVersion sourceVersion, object value)
    {
      ParameterName = parameterName;
      Direction = direction;
      IsNullable = isNullable;
      SourceColumn = sourceColumn;
      SourceVersion = sourceVersion;
      Value = value;
    }

    [ResDescription("DbDataParameter_DbType")]
    [Browsable(false)]
    [DefaultValue(DbType.String)]
    public override DbType DbType
    {
      // An explicit type wins; otherwise a non-null value's runtime type decides; with neither,
      // the result is String.
      get
      {
        if (sfType != (SalesforceType)(-1))
          return SalesforceUtils.SalesforceTypeToDbType(sfType);
        else
          if (!Utils.IsNull(Value))
          return TypeUtils.TypeToDbType(Value.GetType());

        return DbType.String;
      }

      set
      {
        // Setting DbType stores the mapped SalesforceType, so later reads of both properties
        // reflect it and inference from Value stops.
        sfType = SalesforceUtils.DbTypeToSalesforceType(value);
      }
    }

    [ResDescription("SalesforceParameter_SalesforceType")]
    [RefreshProperties(RefreshProperties.Repaint)]
    [DefaultValue(SalesforceType.String)]
    [Category("Data")]
    [DbProviderSpecificTypeProperty(true)]
    public SalesforceType SalesforceType
    {
      get
      {
        // Reports String while no type is set, even when DbType would instead infer a type from a
        // non-null Value.
        if (sfType == (SalesforceType)(-1))
          return SalesforceType.String;
        return sfType;
      }
      set
      {
        if (value != sfType)
        {
          sfType = value;
        }
      }
    }

    /// <summary>
    /// Restores the unset marker so the type is inferred from Value again.
    /// </summary>
    public override void ResetDbType()
    {
      sfType = (SalesforceType)(-1);
    }

    protected override void CloneInternal(SqlShimParameter clone)
    {
      // Copies the type marker onto the clone, including the unset state, so the clone infers its
      // type the same way.
      SalesforceParameter salesforceClone = (SalesforceParameter)clone;
      salesforceClone.sfType = sfType;
    }
  }
}
