/*
 * Looks up message strings by key from the executing assembly's strings resource, with constants
 * naming the keys used for loader messages. GetString(name, arg0) formats the looked-up text with
 * one argument.
 */
using System.Globalization;
using System.Reflection;
using System.Resources;

namespace Devart.Data.Salesforce
{
	internal class SalesforceRes
	{
		private static ResourceManager strings;

		/// <summary>
		/// The static constructor runs once before first use, so strings is set here; the
		/// ResourceManager is created even when the resource is missing, which surfaces only on
		/// lookup.
		/// </summary>
		static SalesforceRes()
		{
			Assembly asm = Assembly.GetExecutingAssembly();
			if (strings == null)
			{
				strings = new ResourceManager("Devart.Data.Salesforce.Strings", asm);
			}
		}

		/// <summary>
		/// Always uses the invariant culture, so neutral resources apply whatever the thread
		/// culture; an unknown key yields null from ResourceManager.
		/// </summary>
		internal static string GetString(string name)
		{
			string result = "";
			if (strings != null)
				result = strings.GetString(name, CultureInfo.InvariantCulture);
			return result;
		}

		internal static string GetString(string name, object arg0)
		{
			// A null lookup result makes string.Format throw ArgumentNullException; otherwise {0}
			// in the text receives arg0.
			return string.Format(SalesforceRes.GetString(name), arg0);
		}


		internal const string SalesforceLoaderMarkColumnAsExternalId = "SalesforceLoader_MarkColumnAsExternalId";
		internal const string SalesforceLoaderColumnNotExternalId = "SalesforceLoader_ColumnNotExternalId";
		internal const string SalesforceLoaderColumnNotFKColumn = "SalesforceLoader_ColumnNotFKColumn";
		internal const string SalesforceLoaderColumnNotLookupId = "SalesforceLoader_ColumnNotLookupId";
		internal const string SalesforceLoaderOpenFailed = "SalesforceLoader_OpenFailed";
		internal const string SalesforceLoaderCloseFailed = "SalesforceLoader_CloseFailed";
		internal const string SalesforceLoaderGetResultsInvalidState = "SalesforceLoader_GetResultsInvalidState";
		internal const string SalesforceLoaderCallingMethod = "SalesforceLoader_CallingMethod";
		internal const string SalesforceLoaderGetResultsInvalidBatch = "SalesforceLoader_GetResultsInvalidBatch";
		internal const string SalesforceLoaderGetResultsFailed = "SalesforceLoader_GetResultsFailed";
		internal const string SalesforceLoaderGetIDsInvalidState = "SalesforceLoader_GetIDsInvalidState";
		internal const string SalesforceLoaderGetIDsFailed = "SalesforceLoader_GetIDsFailed";
		internal const string SalesforceLoaderNextRowFailed = "SalesforceLoader_NextRowFailed";
		internal const string SalesforceLoaderChangingProperty = "SalesforceLoader_ChangingProperty";
		internal const string SalesforceLoaderBulkLoadFailed = "SalesforceLoader_BulkLoadFailed";
		internal const string SalesforceLoaderInvalidBufferSize = "SalesforceLoader_InvalidBufferSize";


	}
}
