/*
 * Reports modern standby support status as a bool; the log argument is optional and defaults to
 * null.
 */
using Torritix.TechHub.Sdk.Common.Utilities.Logging;

namespace Torritix.TechHub.Common.Utilities.Helpers;

public interface IModernStandbyStateHelper
{
    bool GetCurrentModernStandbySupportStatus(IDtpLog? log = null);
}
