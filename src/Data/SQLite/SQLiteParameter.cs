/*
 * Describes one parameter for the SQLite command. It holds a value and either an explicit
 * SQLiteType or, while the type is Uninitialized, a type inferred from the value's CLR type, with
 * Text as the fallback. The value converted to that type is cached in CoercedValue: a type change
 * recomputes it, ResetDbType clears it, and GetCoercedValue fills it on demand. Only the Input
 * direction is accepted, and Precision always reads 0.
 */
using System;
using System.Data;
using System.Data.Common;
using System.ComponentModel;

using Devart.Common;

namespace Devart.Data.SQLite {
  internal class SQLiteParameter : Devart.Common.DbParameterBase, IDbDataParameter, ICloneable {
    /// <summary>
    /// Stored and returned as given, unlike Precision.
    /// </summary>
    private byte scale;
    /// <summary>
    /// Uninitialized means no explicit type, so SQLiteType infers one from Value.
    /// </summary>
    private SQLiteType dbType = SQLiteType.Uninitialized;
    internal bool unNamed = false;

    public SQLiteParameter() {
    }

    public SQLiteParameter(string parameterName, SQLiteType dbType) {
      this.ParameterName = parameterName;
      SQLiteType = dbType;
    }

    /// <summary>
    /// No type is set here; SQLiteType infers it from the value's CLR type.
    /// </summary>
    public SQLiteParameter(string parameterName, object value) {
      this.ParameterName = parameterName;
      this.Value = value;
    }

    public SQLiteParameter(string parameterName, SQLiteType dbType, int size) {
      ParameterName = parameterName;
      SQLiteType = dbType;
      Size = size;
    }

    public SQLiteParameter(string parameterName) {
      ParameterName = parameterName;
    }

    public SQLiteParameter(string parameterName, SQLiteType dbType, int size, string sourceColumn) {
      ParameterName = parameterName;
      SQLiteType = dbType;
      Size = size;
      SourceColumn = sourceColumn;
    }

    /// <summary>
    /// Assigns the dbType field directly, bypassing the SQLiteType setter, so no coerced value is
    /// computed up front and GetCoercedValue converts on first use. The precision argument has no
    /// effect.
    /// </summary>
    public SQLiteParameter(string parameterName, SQLiteType dbType,
  int size, ParameterDirection direction, bool isNullable,
  byte precision, byte scale, string sourceColumn,
  DataRowVersion sourceVersion, object value) {

      this.ParameterName = parameterName;
      this.dbType = dbType;
      this.Size = size;
      this.Direction = direction;
      this.IsNullable = isNullable;
      this.Precision = precision;
      this.Scale = scale;
      this.SourceColumn = sourceColumn;
      this.SourceVersion = sourceVersion;
      this.Value = value;
    }

    public SQLiteParameter(string parameterName, SQLiteType dbType, 
      int size, ParameterDirection direction, bool isNullable, 
      byte precision, byte scale, string sourceColumn, 
      DataRowVersion sourceVersion, bool sourceColumnNullMapping, object value) {    

      this.ParameterName = parameterName;
      this.dbType = dbType;
      this.Size = size;
      this.Direction = direction;
      this.IsNullable = isNullable;
      this.Precision = precision;
      this.Scale = scale;
      this.SourceColumn = sourceColumn;
      this.SourceVersion = sourceVersion;
      this.SourceColumnNullMapping = sourceColumnNullMapping;
      this.Value = value;
    }

    public SQLiteParameter(string parameterName,
      ParameterDirection direction, bool isNullable,
      string sourceColumn,
      DataRowVersion sourceVersion, object value) {

      this.ParameterName = parameterName;
      this.Direction = direction;
      this.IsNullable = isNullable;
      this.SourceColumn = sourceColumn;
      this.SourceVersion = sourceVersion;
      this.Value = value;
    }

    public override string ToString() {
      return ParameterName;
    }

    public SQLiteParameter Clone() {
      SQLiteParameter clone = new SQLiteParameter();
      clone.ParameterName = ParameterName;
      // Copies the resolved type, so a clone of an untyped parameter holding a value gets that
      // inferred type as explicit, and an untyped one with no value becomes explicitly Text. The
      // type is set while the clone's Value is still null, so no conversion is cached at that
      // point.
      clone.SQLiteType = SQLiteType;
      clone.Size = Size;
      clone.Direction = Direction;
      clone.Value = Value;
      clone.SourceColumn = SourceColumn;
      clone.SourceVersion = SourceVersion;
      clone.SourceColumnNullMapping = SourceColumnNullMapping;
      return clone;
    }

    object ICloneable.Clone() {
      return this.Clone();
    }

    /// <summary>
    /// Clearing the type also drops the cached value, so SQLiteType is inferred from Value again.
    /// </summary>
    public override void ResetDbType() {
      dbType = SQLiteType.Uninitialized;
      CoercedValue = null;
    }

    /// <summary>
    /// Same effect as ResetDbType, for callers inside the assembly.
    /// </summary>
    internal void ResetSQLiteType() {
      dbType = SQLiteType.Uninitialized;
      CoercedValue = null;
    }

    [DefaultValue(DbType.String)]
    [Browsable(false)]
    [ResDescription("DbDataParameter_DbType")]
    public override DbType DbType {
      // Goes through SQLiteType, so an untyped parameter reports the DbType of its inferred type.
      get {
        return SQLiteUtilsInternal.SQLiteTypeToDbType(SQLiteType);
      }
      set {
        SQLiteType = SQLiteUtils.DbTypeToSQLiteType(value);
      }
    }

    [RefreshProperties(RefreshProperties.Repaint)]
    [ResDescription("SQLiteParameter_SQLiteType")]
    [Category("Data")]
    [DefaultValue(SQLiteType.Text)]
    public SQLiteType SQLiteType {
      get {
        // Resolution order: the explicit type, then the type of a non-null Value as decided by
        // Utils.IsNull, then Text.
        if (dbType != SQLiteType.Uninitialized)
          return dbType;
        if (!Utils.IsNull(Value))
          return SQLiteUtils.TypeToSQLiteType(Value.GetType());
        return SQLiteType.Text;
      }
      set {
        // Only a real change recomputes the cached conversion. A failed conversion leaves the
        // cache empty instead of throwing, so the error surfaces later as InvalidCastException
        // from GetCoercedValue.
        if (value != dbType) {
          dbType = value;
          try {
            if (Value != null)
              CoercedValue = SQLiteUtilsInternal.ObjectToSQLiteValue(Value, dbType);
            else
              CoercedValue = null;
          }
          catch {
            CoercedValue = null;
          }
        }
      }
    }

    [Browsable(false)]
    public object SQLiteValue {
      get {
        // A null Value is returned as null without any conversion.
        if (Value == null)
          return Value;
        return GetCoercedValue();
      }
      set {
        // A value set here replaces the cached conversion and is returned as is until the type
        // changes or is reset.
        if (CoercedValue != value)
          CoercedValue = value;
      }
    }

    [Browsable(false)]
    [ResDescription("DbDataParameter_Precision")]
    public byte Precision {
      // Always 0; assignments are ignored.
      get {
        return 0;
      }
      set {
      }
    }

    [Category("Data")]
    [ResDescription("DbDataParameter_Scale")]
    [DefaultValue(0)]
    public byte Scale {
      get {
        return scale;
      }
      set {
        scale = value;
      }
    }

    [
     Category("Data"),
     RefreshProperties(RefreshProperties.All),
     ResDescription("DataParameterdirection")
    ]
    public override ParameterDirection Direction {
      get {
        // Always Input; setting any other direction throws NotSupportedException.
        return ParameterDirection.Input;
      }
      set {
        if (value != ParameterDirection.Input)
          throw new NotSupportedException();
        base.Direction = value;
      }
    }

    /// <summary>
    /// Returns the cached conversion when there is one. Otherwise an untyped parameter yields its
    /// raw Value and a typed one converts Value to dbType, and the result is cached for later
    /// calls.
    /// </summary>
    internal object GetCoercedValue() {
      object val = CoercedValue;
      if (val == null) {
        if (dbType == SQLiteType.Uninitialized) {
          val = Value;
        }
        else {
          try {
            val = SQLiteUtilsInternal.ObjectToSQLiteValue(Value, dbType);
          }
          catch {
            // Any conversion failure is rethrown as InvalidCastException naming the value's type
            // and the target type.
            throw new InvalidCastException(string.Format("Cannot convert parameter value of type '{0}' to SQLite type '{1}.{2}'.", Value.GetType(), dbType.GetType().Name, dbType));
          }
        }
        CoercedValue = val;
      }
      return val;
    }
  }
}
