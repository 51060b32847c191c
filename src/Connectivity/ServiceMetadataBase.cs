using System;
using System.Collections.Generic;
using System.IO;
using System.Data;
using System.Linq;

namespace Devart.Connectivity
{
  /// <summary>
  /// The objects of a service, loaded on first use: the object list by LoadObjects, the fields
  /// and relations of an object by LoadObject when the object is first asked for them. When the
  /// metadata store is supported and one is given, both are kept there and read back from it
  /// instead of being loaded again, as long as MetadataVersion is the same.
  /// </summary>
  internal abstract class ServiceMetadataBase : IServiceMetadata
  {
    /// <summary>
    /// Store keys: the object list under "objects", the fields of each object under "object:" and
    /// its name, e.g. "object:Account".
    /// </summary>
    private const string ObjectsKey = "objects";
    private const string ObjectKeyPrefix = "object:";

    private readonly IMetadataStore store;
    private readonly object sync = new object();
    private readonly List<MetadataObject> objectList = new List<MetadataObject>();
    private Dictionary<string, MetadataObject> objects;
    private bool objectsLoaded;

    protected ServiceMetadataBase(IMetadataStore store)
    {
      this.store = store;
    }

    public virtual bool CaseSensitiveNames
    {
      get { return false; }
    }

    public virtual bool IsMetadataStoreSupported
    {
      get { return false; }
    }

    protected virtual int MetadataVersion
    {
      get { return 1; }
    }

    internal StringComparer NameComparer
    {
      get { return CaseSensitiveNames ? StringComparer.Ordinal : StringComparer.OrdinalIgnoreCase; }
    }

    public IEnumerable<IMetadataObject> Objects
    {
      get
      {
        EnsureObjectsLoaded();
        return objectList.ToArray();
      }
    }

    protected abstract MetadataObject CreateObjectInternal();

    /// <summary>
    /// Adds every object of the service with AddObject; fields are left to LoadObject.
    /// </summary>
    protected abstract void LoadObjects();

    /// <summary>
    /// Adds the fields and relations of the object.
    /// </summary>
    protected abstract void LoadObject(MetadataObject mdObject);

    protected MetadataObject AddObject(string name)
    {
      // Made here too for AddObject calls outside a load. A repeated name replaces the dictionary
      // entry, while the list keeps both objects.
      if (objects == null)
        objects = new Dictionary<string, MetadataObject>(NameComparer);
      var mdObject = CreateObjectInternal();
      mdObject.Name = name;
      objects[name] = mdObject;
      objectList.Add(mdObject);
      return mdObject;
    }

    public IMetadataObject GetObject(string name)
    {
      EnsureObjectsLoaded();
      MetadataObject result;
      // The null check comes first because a Dictionary throws on a null key.
      if (name == null || !objects.TryGetValue(name, out result))
        throw new InvalidOperationException(string.Format("Object '{0}' does not exist.", name));
      return result;
    }

    public bool ObjectExists(string name)
    {
      EnsureObjectsLoaded();
      return name != null && objects.ContainsKey(name);
    }

    private bool UseStore
    {
      get { return store != null && IsMetadataStoreSupported; }
    }

    private void EnsureObjectsLoaded()
    {
      if (objectsLoaded)
        return;
      lock (sync)
      {
        if (objectsLoaded)
          return;
        // Set before loading so that LoadObjects, if it calls back into Objects, GetObject or
        // ObjectExists, returns at once with the list as filled so far instead of loading again.
        objectsLoaded = true;
        // A fresh dictionary, made with the comparer current at load time, replaces any that
        // AddObject made before.
        objects = new Dictionary<string, MetadataObject>(NameComparer);
        objectList.Clear();
        try
        {
          if (!UseStore || !ReadFromStore(ObjectsKey, ReadObjects))
          {
            LoadObjects();
            if (UseStore)
              WriteToStore(ObjectsKey, WriteObjects);
          }
        }
        catch
        {
          // Reset so the next access loads again from the start; clearing keeps objects from a
          // half-read store entry or a failed LoadObjects from being kept twice.
          objectsLoaded = false;
          objects.Clear();
          objectList.Clear();
          throw;
        }
      }
    }

    /// <summary>
    /// Called by the object the first time its fields are asked for.
    /// </summary>
    internal void LoadObjectFields(MetadataObject mdObject)
    {
      lock (sync)
      {
        string key = ObjectKeyPrefix + mdObject.Name;
        // A store entry is read straight into the object; if reading fails,
        // MetadataObject.EnsureLoaded clears what was read.
        if (!UseStore || !ReadFromStore(key, mdObject.ReadFields))
        {
          LoadObject(mdObject);
          if (UseStore)
            WriteToStore(key, mdObject.WriteFields);
        }
      }
    }

    private void ReadObjects(BinaryReader reader)
    {
      // Layout after the version: an Int32 count, then each object as MetadataObject.Write puts
      // it; WriteObjects writes the same.
      int count = reader.ReadInt32();
      for (int i = 0; i < count; i++)
      {
        var mdObject = CreateObjectInternal();
        mdObject.Read(reader);
        objects[mdObject.Name] = mdObject;
        objectList.Add(mdObject);
      }
    }

    private void WriteObjects(BinaryWriter writer)
    {
      writer.Write(objectList.Count);
      foreach (var mdObject in objectList)
        mdObject.Write(writer);
    }

    /// <summary>
    /// False when the store has nothing under the key, or data of another version.
    /// </summary>
    private bool ReadFromStore(string key, Action<BinaryReader> read)
    {
      string text = store.GetString(key);
      if (string.IsNullOrEmpty(text))
        return false;
      // Text that is not Base64, or an entry shorter than its counts say, throws here;
      // EnsureObjectsLoaded and MetadataObject.EnsureLoaded then drop what was read.
      using (var reader = new BinaryReader(new MemoryStream(Convert.FromBase64String(text))))
      {
        // The first Int32 of every entry is MetadataVersion. An entry of another version is
        // ignored, loaded anew and overwritten, so a subclass that changes what Read and Write put
        // out must change MetadataVersion.
        if (reader.ReadInt32() != MetadataVersion)
          return false;
        read(reader);
        return true;
      }
    }

    private void WriteToStore(string key, Action<BinaryWriter> write)
    {
      var stream = new MemoryStream();
      using (var writer = new BinaryWriter(stream))
      {
        writer.Write(MetadataVersion);
        write(writer);
      }
      // ToArray still works after the writer has closed the stream, and closing the writer first
      // flushes it.
      store.PutString(key, Convert.ToBase64String(stream.ToArray()));
    }
  }

  /// <summary>
  /// An object (table) of a service. Its fields and relations are loaded by the metadata on first
  /// use.
  /// </summary>
  [System.Diagnostics.DebuggerDisplay("{Name}")]
  internal class MetadataObject : IMetadataObject
  {
    private readonly ServiceMetadataBase metadata;
    private readonly List<MetadataField> fieldList = new List<MetadataField>();
    private readonly Dictionary<string, MetadataField> fields;
    private readonly List<MetadataRelation> parentRelations = new List<MetadataRelation>();
    private readonly List<MetadataRelation> childRelations = new List<MetadataRelation>();
    private bool loaded;

    public MetadataObject(ServiceMetadataBase metadata)
    {
      this.metadata = metadata;
      // Names compare as the metadata says, or ignoring case when there is no metadata.
      this.fields = new Dictionary<string, MetadataField>(metadata != null ? metadata.NameComparer : StringComparer.OrdinalIgnoreCase);
    }

    public string Name { get; set; }

    public ObjectFlags Flags { get; set; }

    public bool Custom
    {
      get { return GetFlag(ObjectFlags.Custom); }
      set { SetFlag(ObjectFlags.Custom, value); }
    }

    public bool Queryable
    {
      get { return GetFlag(ObjectFlags.Queryable); }
      set { SetFlag(ObjectFlags.Queryable, value); }
    }

    public bool Createable
    {
      get { return GetFlag(ObjectFlags.Createable); }
      set { SetFlag(ObjectFlags.Createable, value); }
    }

    public bool Updateable
    {
      get { return GetFlag(ObjectFlags.Updateable); }
      set { SetFlag(ObjectFlags.Updateable, value); }
    }

    public bool Deletable
    {
      get { return GetFlag(ObjectFlags.Deletable); }
      set { SetFlag(ObjectFlags.Deletable, value); }
    }

    public IServiceMetadata Metadata
    {
      get { return metadata; }
    }

    public IEnumerable<IMetadataObjectField> Fields
    {
      get
      {
        EnsureLoaded();
        return fieldList.ToArray();
      }
    }

    public IEnumerable<IMetadataRelation> ParentRelations
    {
      get
      {
        EnsureLoaded();
        return parentRelations.ToArray();
      }
    }

    public IEnumerable<IMetadataRelation> ChildRelations
    {
      get
      {
        EnsureLoaded();
        return childRelations.ToArray();
      }
    }

    private bool GetFlag(ObjectFlags flag)
    {
      // True only when every bit of flag is set.
      return (Flags & flag) == flag;
    }

    private void SetFlag(ObjectFlags flag, bool value)
    {
      if (value)
        Flags |= flag;
      else
        Flags &= ~flag;
    }

    protected virtual MetadataField CreateFieldInternal()
    {
      return new MetadataField();
    }

    /// <summary>
    /// Loads the fields and relations through the metadata, once.
    /// </summary>
    public virtual void EnsureLoaded()
    {
      // Without metadata nothing is loaded; the object has only what AddField and the relation Add
      // methods give it.
      if (loaded || metadata == null)
        return;
      // The object's lock is taken before the metadata's lock that LoadObjectFields takes.
      lock (this)
      {
        if (loaded)
          return;
        // Set first: the loader itself asks for fields of the object it fills.
        loaded = true;
        try
        {
          metadata.LoadObjectFields(this);
        }
        catch
        {
          // Cleared so that a retry does not add every field and relation a second time.
          loaded = false;
          fieldList.Clear();
          fields.Clear();
          parentRelations.Clear();
          childRelations.Clear();
          throw;
        }
      }
    }

    public MetadataField AddField(string name)
    {
      var field = CreateFieldInternal();
      field.Name = name;
      field.Parent = this;
      // ObjectName is copied from Name now, so Name must be set before fields are added; AddObject
      // does so.
      field.ObjectName = this.Name;
      // A repeated name replaces the dictionary entry, but the list keeps both fields.
      fields[name] = field;
      fieldList.Add(field);
      return field;
    }

    /// <summary>
    /// The field of that name; a name the object lacks is an error that names the column.
    /// </summary>
    public MetadataField GetField(string name)
    {
      // FieldExists loads the fields first, and a null name ends here as the column error rather
      // than a Dictionary error.
      if (!FieldExists(name))
        throw new InvalidOperationException(string.Format("Column '{0}' is not found.", name));
      return fields[name];
    }

    IMetadataObjectField IMetadataObject.GetField(string name)
    {
      return GetField(name);
    }

    public bool FieldExists(string name)
    {
      EnsureLoaded();
      return name != null && fields.ContainsKey(name);
    }

    public MetadataRelation AddParentRelation(string name)
    {
      var relation = new MetadataRelation { Name = name };
      parentRelations.Add(relation);
      return relation;
    }

    public MetadataRelation AddChildRelation(string name)
    {
      var relation = new MetadataRelation { Name = name };
      childRelations.Add(relation);
      return relation;
    }

    /// <summary>
    /// Writes the object itself; the fields go apart, through WriteFields.
    /// </summary>
    public virtual void Write(BinaryWriter writer)
    {
      // BinaryWriter throws on a null string, so Name must be set before writing.
      writer.Write(this.Name);
      writer.Write((int)this.Flags);
    }

    public virtual void Read(BinaryReader reader)
    {
      this.Name = reader.ReadString();
      this.Flags = (ObjectFlags)reader.ReadInt32();
    }

    /// <summary>
    /// Layout: Int32 field count and the fields, then parent and then child relations, each as an
    /// Int32 count and the relations. ReadFields reads in this order.
    /// </summary>
    internal void WriteFields(BinaryWriter writer)
    {
      writer.Write(fieldList.Count);
      foreach (var field in fieldList)
        field.Write(writer);
      WriteRelations(writer, parentRelations);
      WriteRelations(writer, childRelations);
    }

    internal void ReadFields(BinaryReader reader)
    {
      int count = reader.ReadInt32();
      for (int i = 0; i < count; i++)
      {
        var field = CreateFieldInternal();
        field.Read(reader);
        // Parent is set after Read, as AddField sets it.
        field.Parent = this;
        fields[field.Name] = field;
        fieldList.Add(field);
      }
      // Relations are read after the fields so their field names resolve against the filled
      // dictionary; a name that does not resolve leaves Field null.
      ReadRelations(reader, parentRelations);
      ReadRelations(reader, childRelations);
    }

    private static void WriteRelations(BinaryWriter writer, List<MetadataRelation> relations)
    {
      writer.Write(relations.Count);
      foreach (var relation in relations)
        relation.Write(writer);
    }

    private void ReadRelations(BinaryReader reader, List<MetadataRelation> relations)
    {
      int count = reader.ReadInt32();
      for (int i = 0; i < count; i++)
      {
        var relation = new MetadataRelation();
        string fieldName = relation.Read(reader);
        MetadataField field;
        if (fieldName != null && fields.TryGetValue(fieldName, out field))
          relation.Field = field;
        relations.Add(relation);
      }
    }
  }

  internal sealed class MetadataRelation : IMetadataRelation
  {
    public string Name { get; set; }

    public bool Polymorphic { get; set; }

    public bool CascadeDelete { get; set; }

    public IMetadataObjectField Field { get; set; }

    public string RelatedObject { get; set; }

    public string RelatedField { get; set; }

    public string[] ReferenceTo { get; set; }

    internal void Write(BinaryWriter writer)
    {
      // Null strings are written as empty and read back as empty, except the field name, which
      // Read turns back into null.
      writer.Write(Name ?? string.Empty);
      writer.Write(Polymorphic);
      writer.Write(CascadeDelete);
      writer.Write(Field != null ? Field.Name : string.Empty);
      writer.Write(RelatedObject ?? string.Empty);
      writer.Write(RelatedField ?? string.Empty);
      // -1 marks a null ReferenceTo, so it reads back as null rather than as an empty array.
      writer.Write(ReferenceTo != null ? ReferenceTo.Length : -1);
      if (ReferenceTo != null)
        foreach (string name in ReferenceTo)
          writer.Write(name ?? string.Empty);
    }

    /// <summary>
    /// Returns the name of the field, which the object resolves.
    /// </summary>
    internal string Read(BinaryReader reader)
    {
      Name = reader.ReadString();
      Polymorphic = reader.ReadBoolean();
      CascadeDelete = reader.ReadBoolean();
      string fieldName = reader.ReadString();
      RelatedObject = reader.ReadString();
      RelatedField = reader.ReadString();
      int count = reader.ReadInt32();
      if (count >= 0)
      {
        ReferenceTo = new string[count];
        for (int i = 0; i < count; i++)
          ReferenceTo[i] = reader.ReadString();
      }
      return fieldName.Length > 0 ? fieldName : null;
    }
  }

  /// <summary>
  /// A parameter of a procedure: its type, and the default that an optional one takes.
  /// </summary>
  internal sealed class MetadataParameter : IMetadataProcedureParameter
  {
    public string Name { get; set; }

    public DbType DbType { get; set; }

    public int NativeType { get; set; }

    public string DefaultValue { get; set; }

    public bool Optional { get; set; }
  }
}
