/*
 * Salesforce field metadata that adds an API name, a label and a junction id list flag, serialized
 * after the base field data.
 */
using System.IO;

using Devart.Connectivity;

namespace Devart.Data.Salesforce
{
  internal sealed class SalesforceMetadataField : MetadataField
  {
    internal string ApiName { get; set; }

    internal string Label { get; set; }

    internal bool IsJunctionIdList { get; set; }

    public override void Write(BinaryWriter writer)
    {
      base.Write(writer);
      // Null strings are written as empty, so they read back as empty and not null. Read must keep
      // this same order.
      writer.Write(this.ApiName == null ? string.Empty : this.ApiName);
      writer.Write(this.Label == null ? string.Empty : this.Label);
      writer.Write(IsJunctionIdList);
    }

    public override void Read(BinaryReader reader)
    {
      base.Read(reader);
      this.ApiName = reader.ReadString();
      this.Label = reader.ReadString();
      IsJunctionIdList = reader.ReadBoolean(); 
    }
  }
}
