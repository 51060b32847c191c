using System.Data.Common;
using System.Runtime.InteropServices;

namespace Devart.AdoNetWrapper
{
  /// <summary>
  /// Wraps a command's DbParameterCollection; each lookup makes a new ParameterWrapper.
  /// </summary>
  [ClassInterface(ClassInterfaceType.None)]
  internal class ParameterCollectionWrapper : IParameterCollectionWrapper, IWrappedObjectProvider
  {
    protected DbParameterCollection parameters;

    internal ParameterCollectionWrapper(DbParameterCollection parameters)
    {
      this.parameters = parameters;
    }

    public object GetWrappedObject() { return parameters; }

    public int GetCount() { return parameters.Count; }

    /// <summary>
    /// A bad index throws.
    /// </summary>
    public ParameterWrapper GetParameter(int index)
    {
      return new ParameterWrapper(parameters[index]);
    }

    public IParameterWrapper GetIParameter(int index) { return GetParameter(index); }

    /// <summary>
    /// Null when no parameter has that name.
    /// </summary>
    public ParameterWrapper GetParameterByName(string name)
    {
      int index = parameters.IndexOf(name);
      if (index < 0)
        return null;
      return new ParameterWrapper(parameters[index]);
    }

    public IParameterWrapper GetIParameterByName(string name) { return GetParameterByName(name); }

    /// <summary>
    /// Adds the wrapped parameter and returns its index.
    /// </summary>
    public int Add(IParameterWrapper value)
    {
      return parameters.Add((value as IWrappedObjectProvider).GetWrappedObject());
    }

    public void RemoveAt(int index) { parameters.RemoveAt(index); }

    public void Clear() { parameters.Clear(); }
  }
}
