using System;
using System.Data.Common;
using System.Reflection;
using System.Runtime.InteropServices;

namespace Devart.AdoNetWrapper
{
  /// <summary>
  /// Represents sign that DbProviderFactoryWrapper has some DbProviderFactories.
  /// </summary>
  /// 
  [ClassInterface(ClassInterfaceType.None)]
  public abstract class ProviderMultiFactoryWrapper : BaseProviderFactoryWrapper
  {
    /// <summary>
    /// <para>Represents an array of ADO.NET provider factories.</para>
    /// </summary>
    /// 
    internal DbProviderFactory[] factories;

    /// <summary>
    /// <para>Returns the ADO.NET provider factories, one for each connection version.</para>
    /// </summary>
    internal abstract DbProviderFactory[] GetProviderFactories();

    /// <summary>
    /// <para>Initializes a new instance of the ProviderMultiFactoryWrapper class with the specified parameters.</para>
    /// </summary>
    /// 
    public ProviderMultiFactoryWrapper() : base()
    {
      // A virtual call from the base constructor runs the subclass override before the subclass
      // constructor body has run, so the override must not depend on fields that constructor sets.
      factories = this.GetProviderFactories();
    }

    /// <summary>
    /// <para>Returns a ConnectionWrapper object.</para>
    /// </summary>
    /// <returns>
    /// <para>ConnectionWrapper object.</para>
    /// </returns>
    /// 
    internal override ConnectionWrapper CreateConnection()
    {
      // Version 0 is the default, so the array must hold at least one factory.
      return new ConnectionWrapper(factories[0].CreateConnection());
    }

    /// <summary>
    /// <para>Returns a ConnectionWrapper object.</para>
    /// </summary>
    /// <param name="version">
    /// <para>Connection version.</para>
    /// </param>
    /// <returns>
    /// <para>ConnectionWrapper object.</para>
    /// </returns>
    /// 
    internal override ConnectionWrapper CreateConnection(int version)
    {
      // The version is a zero-based index into factories; anything outside the array throws before
      // it is used.
      if (version < 0 || version >= factories.Length)
        throw new Exception("Invalid connection version: " + version.ToString());
      return new ConnectionWrapper(factories[version].CreateConnection());
    }
  }

  /// <summary>
  /// Represents sign that DbProviderFactoryWrapper has some DbProviderFactory.
  /// </summary>
  /// 
  [ClassInterface(ClassInterfaceType.None)]
  public abstract class ProviderFactoryWrapper : BaseProviderFactoryWrapper
  {
#region Methods

    /// <summary>
    /// <para>Returns the <see cref="System.Data.Common.DbProviderFactory"/> class that corresponds to the current ADO.NET data provider.</para>
    /// </summary>
    /// <returns>
    /// <para>The <see cref="System.Data.Common.DbProviderFactory"/> class that corresponds to the current ADO.NET data provider.</para>
    /// </returns>
    /// 
    internal abstract DbProviderFactory GetProviderFactory();

#endregion

#region Overrides

    /// <summary>
    /// <para>Returns a ConnectionWrapper object.</para>
    /// </summary>
    /// <returns>
    /// <para>ConnectionWrapper object.</para>
    /// </returns>
    /// 
    internal override ConnectionWrapper CreateConnection()
    {
      return new ConnectionWrapper(this.GetProviderFactory().CreateConnection());
    }

    /// <summary>
    /// <para>Returns a ConnectionWrapper object.</para>
    /// </summary>
    /// <param name="version">
    /// <para>Connection version.</para>
    /// </param>
    /// <returns>
    /// <para>ConnectionWrapper object.</para>
    /// </returns>
    /// 
    internal override ConnectionWrapper CreateConnection(int version)
    {
      // A single-factory wrapper accepts only version 0; any other number throws.
      if (version == 0)
        return CreateConnection();
      else
        throw new Exception("Invalid connection version: " + version.ToString());
    }

#endregion
  }

  /// <summary>
  /// Represents a class that wraps any ADO.NET data provider factory.
  /// </summary>
  /// 
  [ClassInterface(ClassInterfaceType.None)]
  public class ProviderFileFactoryWrapper : ProviderFactoryWrapper
  {
    /// <summary>
    /// Path to item on disk
    /// </summary>
    private string path;

    /// <summary>
    /// Combined with path to give the file location; path is empty, so a relative name resolves
    /// against the process working directory.
    /// </summary>
    private string assemblyFileName;

    private string providerFactoryClassName;

    Assembly assembly = null;

    Type providerFactoryType = null;

    /// <summary>
    /// <para>Initializes a new instance of the ProviderFileFactoryWrapper class with the specified parameters.</para>
    /// </summary>
    /// <param name="assemblyFileName">
    /// <para>Assembly file name.</para>
    /// </param>
    /// <param name="providerFactoryClassName">
    /// <para>Provider factory class name.</para>
    /// </param>
    /// 
    internal ProviderFileFactoryWrapper(string assemblyFileName, string providerFactoryClassName) : base()
    {
      this.path = string.Empty;
      this.assemblyFileName = assemblyFileName;
      this.providerFactoryClassName = providerFactoryClassName;
    }

    /// <summary>
    /// <para>Returns the <see cref="System.Data.Common.DbProviderFactory"/> class that corresponds to the current ADO.NET data provider.</para>
    /// </summary>
    /// <returns>
    /// <para>The <see cref="System.Data.Common.DbProviderFactory"/> class that corresponds to the current ADO.NET data provider.</para>
    /// </returns>
    /// 
    internal override DbProviderFactory GetProviderFactory()
    {
      // Every call loads the assembly again and creates a fresh factory instance; nothing is
      // cached between calls.
      AssemblyName assemblyName = AssemblyName.GetAssemblyName(this.path + assemblyFileName);
      if (assemblyName == null)
        throw new Exception("Invalid assembly file name: " + this.path + assemblyFileName);

      this.assembly = Assembly.Load(assemblyName);
      if (this.assembly == null)
        throw new Exception("Invalid assembly file: " + this.path + assemblyFileName);

      this.providerFactoryType = this.assembly.GetType(providerFactoryClassName);
      if (this.providerFactoryType == null)
        throw new Exception("Invalid provider factory type name: " + providerFactoryClassName);

      // The "as" cast returns null instead of throwing when the type is not a DbProviderFactory,
      // and the caller then fails on CreateConnection.
      return Activator.CreateInstance(this.providerFactoryType) as DbProviderFactory;
    }
  }
}
