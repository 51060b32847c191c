using System;

namespace Devart.Common.LicenseSystem
{
  /// <summary>
  /// Checks the licence key before a connection opens. No valid key exists for this build, so every
  /// key is refused.
  /// </summary>
  internal static class LicenseAssistant
  {
    public static void Validate(string licenseKey)
    {
      if (string.IsNullOrEmpty(licenseKey))
        throw new InvalidOperationException("The license key is missing. A valid license key is required to open a connection.");
      throw new InvalidOperationException("The license key is not valid. A valid license key is required to open a connection.");
    }
  }
}
