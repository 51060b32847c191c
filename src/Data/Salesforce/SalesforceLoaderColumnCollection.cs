using System;

namespace Devart.Data.Salesforce
{
  [System.ComponentModel.ListBindableAttribute(false)]
  /// <summary>
  /// Represents a collection of Salesforce loader column mappings.
  /// </summary>
  /// <remarks>
  /// <para>
  /// Use the indexer and the <see cref="DbLoader.Columns"/> property
  /// to access and manage the collection.
  /// </para>
  /// </remarks>
  /// <seealso cref="DbLoaderColumn"/>
  /// <seealso cref="DbLoader.Columns"/>
  internal class SalesforceLoaderColumnCollection : Devart.Common.DbLoaderColumnCollection
  {
    /// <summary>
    /// Gets the <see cref="SalesforceLoaderColumn"/> at the specified index.
    /// </summary>
    /// <value>
    /// The <see cref="SalesforceLoaderColumn"/> at the specified index.
    /// </value>
    /// <exception cref="ArgumentOutOfRangeException">
    ///  The specified index is out of range.
    /// </exception>
    public new 
    SalesforceLoaderColumn this[int index]
    {
      // The cast assumes every item is a SalesforceLoaderColumn, which holds when columns are
      // added through the overloads here.
      get { return (SalesforceLoaderColumn)base[index]; }
      set { base[index] = value; }
    }

     /// <summary>
    /// Gets the <see cref="SalesforceLoaderColumn"/> with the specified name.
    /// </summary>
    /// <value>
    /// The <see cref="SalesforceLoaderColumn"/> with the specified name.
    /// </value>
    /// <exception cref="ArgumentException">
    /// The collection does not contain the specified item. 
    /// </exception>
    public new SalesforceLoaderColumn this[string name]
    {
      // Lookup by name goes to the base collection, which throws when the name is absent.
      get { return (SalesforceLoaderColumn)base[name]; }
      set { base[name] = value; }
    }

    /// <summary>
    /// Creates and appends a new item in the collection with the given value.
    /// </summary>
    /// <param name="name">The <see cref="SalesforceLoaderColumn.Name"/> of the column.</param>
    /// <param name="dbType">The <see cref="SalesforceLoaderColumn.SalesforceDbType"/> of the column.</param>
    /// <returns>The position into which the new element was inserted.</returns>
    public 
    int Add(string name, SalesforceType dbType)
    {
      // Both overloads end in the base Add, which returns the position of the new column.
      SalesforceLoaderColumn column = new SalesforceLoaderColumn(name, dbType);
      return Add(column);
    }

    /// <summary>
    /// Creates and appends a new item in the collection with the given value.
    /// </summary>
    /// <param name="name">The <see cref="SalesforceLoaderColumn.Name"/> of the column.</param>
    /// <param name="dbType">The <see cref="SalesforceLoaderColumn.SalesforceDbType"/> of the column.</param>
    /// <param name="externalId">A value indicating whether the column is a <see cref="SalesforceLoaderColumn.ExternalId"/>.</param>
    /// <returns>The position into which the new element was inserted.</returns>
    public
    int Add(string name, SalesforceType dbType, bool externalId)
    {
      SalesforceLoaderColumn column = new SalesforceLoaderColumn(name, dbType, externalId);
      return Add(column);
    }

    /// <summary>
    /// Creates and appends a new item in the collection with the given value.
    /// </summary>
    /// <param name="name">The <see cref="SalesforceLoaderColumn.Name"/> of the column.</param>
    /// <returns>The position into which the new element was inserted.</returns>
    /// <remarks>
    /// <see cref="SalesforceLoaderColumn.SalesforceDbType"/> will have the <see cref="SalesforceType.String"/> value by default.
    /// </remarks>
    public
    new int Add(string name)
    {
      // With no type given the column is loaded as a string.
      SalesforceLoaderColumn column = new SalesforceLoaderColumn(name, SalesforceType.String);
      return Add(column);
    }

    /// <summary>
    /// Creates and appends a new item in the collection with the given value.
    /// </summary>
    /// <param name="name">The <see cref="SalesforceLoaderColumn.Name"/> of the column.</param>
    /// <param name="externalId">A value indicating whether the column is a <see cref="SalesforceLoaderColumn.ExternalId"/>.</param>
    /// <returns>The position into which the new element was inserted.</returns>
    public
    new int Add(string name, bool externalId)
    {
      // A string column marked as external id, usable as the match key when loading.
      SalesforceLoaderColumn column = new SalesforceLoaderColumn(name, SalesforceType.String, externalId);
      return Add(column);
    }

    /// <summary>
    /// Creates and appends a new item in the collection with the given value.
    /// </summary>
    /// <param name="column">The name of the column.</param>
    /// <param name="referencedTable">The name of the referenced table.</param>
    /// <param name="referencedExternalIdColumn">The name of the referenced external id column.</param>
    /// <returns>The position into which the new element was inserted.</returns>
    public
    int AddReference(string column, string referencedTable, string referencedExternalIdColumn)
    {
      // A reference column is matched through the external id column of the referenced table
      // instead of a record id.
      SalesforceLoaderColumn newColumn = new SalesforceLoaderColumn(column, referencedTable, referencedExternalIdColumn);
      return Add(newColumn);
    }
  }
}
