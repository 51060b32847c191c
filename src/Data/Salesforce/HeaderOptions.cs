/*
 * Holds a batch size, defaulting to 2000, and five flags defaulting to false, shown as an
 * expandable object in property grids with resource-backed descriptions. Each setter raises
 * PropertyChanged with the option's keyword and new value, and only when the stored value actually
 * changes. Clone copies through the setters, Equals compares all six fields, and GetHashCode
 * combines them.
 */
using System;
using System.ComponentModel;

namespace Devart.Data.Salesforce
{
	[TypeConverter(typeof(ExpandableObjectConverter))]
	internal sealed class HeaderOptions : ICloneable
	{
		public const int DefaultBatchSize = 2000;

		/// <summary>
		/// These keyword strings are static but not readonly, so they can be reassigned; each is
		/// the name passed to PropertyChanged for its option.
		/// </summary>
		public static string BatchSizeKeyword = "Batch Size";
		public static string UpdateMruKeyword = "Update MRU";
		public static string TriggerAutoResponseEmailKeyword = "Trigger AutoResponse Email";
		public static string TriggerOtherEmailKeyword = "Trigger Other Email";
		public static string TriggerUserEmailKeyword = "Trigger User Email";
		public static string UseAssignmentRulesKeyword = "Use Assignment Rules";

		private int batchSize = DefaultBatchSize;
		private bool updateMru = false;
		private bool triggerAutoResponseEmail = false;
		private bool triggerOtherEmail = false;
		private bool triggerUserEmail = false;
		private bool useAssignmentRules = false;

		/// <summary>
		/// Receives the option keyword and the boxed new value; it fires only when a setter stores
		/// a different value.
		/// </summary>
		internal event HeaderOptionChangedHandler PropertyChanged;

		private void OnPropertyChanged(string name, object value)
		{
			if (PropertyChanged != null)
				PropertyChanged(name, value);
		}

		[Browsable(true)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DefaultValue(DefaultBatchSize)]
		[ResDescription("HeaderOptions_BatchSize")]
		public int BatchSize
		{
			get { return batchSize; }
			set 
			{
				// Any int is stored as given, including zero or negative; an equal value skips the
				// notification.
				if (batchSize != value)
				{
					batchSize = value;
					OnPropertyChanged(BatchSizeKeyword, value);
				}
			}
		}

		[Browsable(true)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DefaultValue(false)]
		[ResDescription("HeaderOptions_UpdateMru")]
		public bool UpdateMru
		{
			get { return updateMru; }
			set
			{
				if (updateMru != value)
				{
					updateMru = value;
					OnPropertyChanged(UpdateMruKeyword, value);
				}
			}
		}

		[Browsable(true)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DefaultValue(false)]
		[ResDescription("HeaderOptions_TriggerAutoResponseEmail")]
		public bool TriggerAutoResponseEmail
		{
			get { return triggerAutoResponseEmail; }
			set
			{
				if (triggerAutoResponseEmail != value)
				{
					triggerAutoResponseEmail = value;
					OnPropertyChanged(TriggerAutoResponseEmailKeyword, value);
				}
			}
		}

		[Browsable(true)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DefaultValue(false)]
		[ResDescription("HeaderOptions_TriggerOtherEmail")]
		public bool TriggerOtherEmail
		{
			get { return triggerOtherEmail; }
			set
			{
				if (triggerOtherEmail != value)
				{
					triggerOtherEmail = value;
					OnPropertyChanged(TriggerOtherEmailKeyword, value);
				}
			}
		}

		[Browsable(true)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DefaultValue(false)]
		[ResDescription("HeaderOptions_TriggerUserEmail")]
		public bool TriggerUserEmail
		{
			get { return triggerUserEmail; }
			set
			{
				if (triggerUserEmail != value)
				{
					triggerUserEmail = value;
					OnPropertyChanged(TriggerUserEmailKeyword, value);
				}
			}
		}

		[Browsable(true)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DefaultValue(false)]
		[ResDescription("HeaderOptions_UseAssignmentRules")]
		public bool UseAssignmentRules
		{
			get { return useAssignmentRules; }
			set
			{
				if (useAssignmentRules != value)
				{
					useAssignmentRules = value;
					OnPropertyChanged(UseAssignmentRulesKeyword, value);
				}
			}
		}

		#region ICloneable Members

		public object Clone()
		{
			// The new instance has no PropertyChanged subscribers, so these setter calls notify
			// nobody.
			HeaderOptions result = new HeaderOptions();
			result.BatchSize = this.BatchSize;
			result.UpdateMru = this.UpdateMru;
			result.TriggerAutoResponseEmail = this.TriggerAutoResponseEmail;
			result.TriggerOtherEmail = this.TriggerOtherEmail;
			result.TriggerUserEmail = this.TriggerUserEmail;
			result.UseAssignmentRules = this.UseAssignmentRules;
			return result;
		}

		#endregion

		public override string ToString()
		{
			// A fixed label, shown for the collapsed row in an expandable property grid.
			return "HeaderOptions";
		}

		public override bool Equals(object obj)
		{
			if (obj == null)
				return false;

			HeaderOptions ho = obj as HeaderOptions;			
			if (ho == null)
				return false;
			
			// Compares fields only, so subscribers are ignored; two fresh instances are equal.
			return 
				this.batchSize == ho.batchSize &&
				this.updateMru == ho.updateMru &&
				this.triggerAutoResponseEmail == ho.triggerAutoResponseEmail &&
				this.triggerOtherEmail == ho.triggerOtherEmail &&
				this.triggerUserEmail == ho.triggerUserEmail &&
				this.useAssignmentRules == ho.useAssignmentRules;
		}

		public override int GetHashCode()
		{
			// Each flag's hash (1 for true, 0 for false) is shifted by i, which counts 0 to 4, so
			// each flag lands on its own bit; for example, batch size 2000 with only
			// TriggerOtherEmail set gives 2000 ^ (1 << 2) = 2004.
			int i = 0;

			return
				batchSize.GetHashCode() ^
				(updateMru.GetHashCode() << i++) ^
				(triggerAutoResponseEmail.GetHashCode() << i++) ^
				(triggerOtherEmail.GetHashCode() << i++) ^
				(triggerUserEmail.GetHashCode() << i++) ^
				(useAssignmentRules.GetHashCode() << i++);
		}
	}
}
