/*
 * Holds the SQLiteParameter objects of one SQLiteCommand, adding typed Add overloads and indexers
 * on top of the shared base collection. Each change reported through OnChange unprepares the
 * owning command, which also rebuilds its input list. A collection made with a null parent, as
 * ParseParameters does for its temporary list, triggers nothing.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Collections;

using Devart.Common;

namespace Devart.Data.SQLite {
  internal class SQLiteParameterCollection : Devart.Common.DbParameterBaseCollection, IList {
    internal SQLiteCommand parent;

    internal SQLiteParameterCollection(SQLiteCommand parent) {
      this.parent = parent;
    }

    public SQLiteParameter Add(string parameterName, SQLiteType type) {
      return Add(new SQLiteParameter(parameterName, type));
    }

    public SQLiteParameter Add(string parameterName, SQLiteType dbType, int size) {
      return Add(new SQLiteParameter(parameterName, dbType, size));
    }

    public SQLiteParameter Add(string parameterName, SQLiteType dbType, int size, string sourceColumn) {
      return Add(new SQLiteParameter(parameterName, dbType, size, sourceColumn));
    }

    public SQLiteParameter Add(string parameterName, object value) {
      return Add(new SQLiteParameter(parameterName, value));
    }

    /// <summary>
    /// Returns the same instance it was given, so the typed overloads can hand back the parameter
    /// they built.
    /// </summary>
    public SQLiteParameter Add(SQLiteParameter value) {
      base.Add(value);
      return value;
    }

    /// <summary>
    /// Anything other than a non-null SQLiteParameter is rejected with ArgumentException, using a
    /// message from resources.
    /// </summary>
    override protected void ValidateType(object value) {
      if (value == null)
        throw new ArgumentException(string.Format(Res.GetString("ParameterNull"), typeof(SQLiteParameter).ToString()));
      else if (!(value is SQLiteParameter))
        throw new ArgumentException(string.Format(Res.GetString("InvalidParameterType"), typeof(SQLiteParameter).ToString()));
    }

    new public SQLiteParameter this[int index] {
      get {
        return (SQLiteParameter)GetParameter(index);
      }
      set {
        SetParameter(index, value);
      }
    }

    new public SQLiteParameter this[string parameterName] {
      get {
        return (SQLiteParameter)GetParameter(parameterName);
      }
      set {
        SetParameter(parameterName, value);
      }
    }

    /// <summary>
    /// Resolves the name to an index with the base CheckName before removing it.
    /// </summary>
    override public void RemoveAt(string parameterName) {
      RemoveAt(CheckName(parameterName));
    }

    /// <summary>
    /// Same as Add(string, object); returns the new parameter.
    /// </summary>
    public SQLiteParameter AddWithValue(string parameterName, object value) {
      return this.Add(new SQLiteParameter(parameterName, value));
    }

    override protected Type ItemType {
      get {
        return typeof(SQLiteParameter);
      }
    }

    override protected Devart.Common.DbCommandBase Parent {
      get {
        return parent;
      }
    }

    override protected void OnChange() {
      if (parent != null)
        parent.UnprepareInternal();
    }
  }
}
