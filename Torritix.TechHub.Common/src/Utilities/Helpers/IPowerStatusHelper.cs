/*
 * Exposes the current power status and an integer battery lifetime value.
 */
using Torritix.TechHub.Datatypes;

namespace Torritix.TechHub.Common.Utilities.Helpers;

public interface IPowerStatusHelper
{
    PowerStatus GetCurrentPowerStatus();

    int GetBatteryLifeTimeInSecond();
}
