/*
 * Exposes the modern standby support check statically, forwarding every call to one shared
 * implementation instance created with the type.
 */
using Torritix.TechHub.Sdk.Common.Utilities.Logging;

namespace Torritix.TechHub.Common.Utilities.Helpers;

public class ModernStandbyStateHelper
{
  private static IModernStandbyStateHelper _implement = new ModernStandbyStateHelperImplement();

  public static bool GetCurrentModernStandbySupportStatus(IDtpLog? log = null)
  {
    return _implement.GetCurrentModernStandbySupportStatus(log);
  }
}
