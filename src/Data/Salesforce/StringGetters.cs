using System;
using System.Linq;
using System.Xml;
using Devart.Data.Internal.PartnerService;
using Newtonsoft.Json.Linq;

namespace Devart.Data.Salesforce
{
  /// <summary>
  /// Reads one column of a record: the text of an element of the record's Any list, or null for
  /// a missing or nil element.
  /// </summary>
  internal abstract class BaseStringGetter
  {
    internal abstract object Get(sObject record);

    internal virtual bool IsDBNull(sObject record)
    {
      return Get(record) == null;
    }

    protected static string Text(XmlElement element)
    {
      if (element == null)
        return null;
      var nil = element.GetAttribute("nil", "http://www.w3.org/2001/XMLSchema-instance");
      if (nil == "true")
        return null;
      return element.InnerText;
    }

    protected static XmlElement Child(XmlElement element, int index)
    {
      if (element == null)
        return null;
      int i = 0;
      foreach (XmlNode node in element.ChildNodes)
      {
        var child = node as XmlElement;
        if (child == null)
          continue;
        if (i++ == index)
          return child;
      }
      return null;
    }

    protected static XmlElement Child(XmlElement element, string name)
    {
      if (element == null)
        return null;
      foreach (XmlNode node in element.ChildNodes)
      {
        var child = node as XmlElement;
        if (child != null && string.Equals(child.LocalName, name, StringComparison.OrdinalIgnoreCase))
          return child;
      }
      return null;
    }

    protected static XmlElement Field(sObject record, string name)
    {
      if (record == null || record.Any == null)
        return null;
      return record.Any.FirstOrDefault(e => string.Equals(e.LocalName, name, StringComparison.OrdinalIgnoreCase));
    }
  }

  /// <summary>
  /// The field at a position of the record's fields (SELECT order).
  /// </summary>
  internal sealed class StringGetter : BaseStringGetter
  {
    private readonly int index;

    internal StringGetter(int index)
    {
      this.index = index;
    }

    internal override object Get(sObject record)
    {
      if (record == null || record.Any == null || index >= record.Any.Length)
        return null;
      return Text(record.Any[index]);
    }
  }

  /// <summary>
  /// A field of a parent record: the first index is the position of the parent among the
  /// record's fields; each next index is the position of a child element of it, where the
  /// parent's own type and Id come first (so its first field is at 2).
  /// </summary>
  internal sealed class ComplexStringGetter : BaseStringGetter
  {
    private readonly int[] path;

    internal ComplexStringGetter(int[] path)
    {
      this.path = path;
    }

    internal override object Get(sObject record)
    {
      if (record == null || record.Any == null || path.Length == 0 || path[0] >= record.Any.Length)
        return null;
      XmlElement element = record.Any[path[0]];
      for (int i = 1; i < path.Length && element != null; i++)
        element = Child(element, path[i]);
      return Text(element);
    }
  }

  /// <summary>
  /// The field of that API name.
  /// </summary>
  internal sealed class NamedStringGetter : BaseStringGetter
  {
    private readonly string name;

    internal NamedStringGetter(string name)
    {
      this.name = name;
    }

    internal override object Get(sObject record)
    {
      return Text(Field(record, name));
    }
  }

  /// <summary>
  /// A field of a parent record by its path of names, e.g. "Owner.Name".
  /// </summary>
  internal sealed class NamedComplexStringGetter : BaseStringGetter
  {
    private readonly string[] path;

    internal NamedComplexStringGetter(string key)
    {
      this.path = key.Split('.');
    }

    internal override object Get(sObject record)
    {
      XmlElement element = Field(record, path[0]);
      for (int i = 1; i < path.Length && element != null; i++)
        element = Child(element, path[i]);
      return Text(element);
    }
  }

  /// <summary>
  /// A junction id list: its repeated elements as a JSON array of ids; null when there are none.
  /// </summary>
  internal sealed class JunctionIdListNamedStringGetter : BaseStringGetter
  {
    private readonly string name;

    internal JunctionIdListNamedStringGetter(string name)
    {
      this.name = name;
    }

    internal override object Get(sObject record)
    {
      if (record == null || record.Any == null)
        return null;
      var items = record.Any.Where(e => string.Equals(e.LocalName, name, StringComparison.OrdinalIgnoreCase)).Select(Text).Where(t => t != null).ToArray();
      if (items.Length == 0)
        return null;
      return new JArray(items).ToString(Newtonsoft.Json.Formatting.None);
    }
  }

  /// <summary>
  /// A constant column: the same value for every record.
  /// </summary>
  internal sealed class ConstValueGetter : BaseStringGetter
  {
    private readonly object value;

    internal ConstValueGetter(object value)
    {
      this.value = value;
    }

    internal override object Get(sObject record)
    {
      return value is DBNull ? null : value;
    }
  }
}
