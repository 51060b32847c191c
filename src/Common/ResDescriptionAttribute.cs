/*
 * Gives a description attribute whose constructor text acts as a resource key, replaced on first
 * read by the matching string from the executing assembly's embedded strings resource.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Resources;

namespace Devart.Common
{
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Event)]
	internal class ResDescriptionAttribute : DescriptionAttribute
	{
		private static bool managersCreated = false;
		private static ResourceManager strings;
		private bool replaced = false;

		public ResDescriptionAttribute(string description)
			: base(description)
		{
			// Resource lookup is prepared once per process; when the resource is not embedded,
			// strings stays null and keys come back unchanged.
			if (!managersCreated)
			{
				Assembly asm = Assembly.GetExecutingAssembly();
				if (asm.GetManifestResourceInfo("Devart.Data.Salesforce.Strings.resources") != null)
					strings = new ResourceManager("Devart.Data.Salesforce.Strings", asm);
				managersCreated = true;
			}
		}

		public override string Description
		{
			get
			{
				// The lookup runs once per instance; a key with no match keeps its text.
				if (!replaced)
				{
					replaced = true;
					string currentResult = null;
					if (currentResult == null && strings != null)
						currentResult = strings.GetString(base.Description);
					if (currentResult != null)
					{
						DescriptionValue = currentResult;
					}

				}
				return base.Description;
			}
		}
	}
}
