namespace Devart.Data.Salesforce
{
	/// <summary>
	/// Represents schema of a picklist column.
	/// </summary>
	internal sealed class PicklistColumn
	{
		/// <summary>
		/// Gets name of the column.
		/// </summary>
		public string Name { get; internal set; }
		/// <summary>
		/// Gets whether the picklist allows multiple selection.
		/// </summary>
		public bool IsMultiPicklist { get; internal set; }
		/// <summary>
		/// Gets whether the column can contain values that are not listed in to the <see cref="Values"/>.
		/// </summary>
		public bool AcceptCustomValues { get; internal set; }
		/// <summary>
		/// Gets list of possible values of the picklist.
		/// </summary>
		public PicklistEntry[] Values { get; internal set; }
	}

	/// <summary>
	/// Represents schema of a picklist entry.
	/// </summary>
	internal sealed class PicklistEntry
	{
		/// <summary>
		/// Gets the label of the entry.
		/// </summary>
		public string Label { get; internal set; }
		/// <summary>
		/// Gets the value of the entry.
		/// </summary>
		public string Value { get; internal set; }
		/// <summary>
		/// Gets whether the entry is active.
		/// </summary>
		[System.Obsolete]
		public bool Active { get; internal set; }
		/// <summary>
		/// Gets whether this entry is a default value.
		/// </summary>
		public bool DefaultValue { get; internal set; }
	}
}
