using Newtonsoft.Json.Linq;

namespace Devart.Data.Salesforce
{
  internal static class JTokenExtensions
  {
    /// <summary>
    /// The token's own value as T (SalesforceParametersFormatter reads JSON array items so).
    /// </summary>
    internal static T Value<T>(this JToken token)
    {
      return Extensions.Value<T>(token);
    }
  }
}
