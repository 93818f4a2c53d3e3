/*
 * Defines the contract for a battery data source: three parameterless calls, each returning a list
 * of static, dynamic or analytics records.
 */
using Common.Library;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Sdk.Common.Identifiers;
using System.Collections.Generic;
using static Common.Library.CommonHIDDefines;

namespace Torritix.TechHub.Plugins
{
    public interface IBatteryDataRetriever
    {
        List<BatteryStaticDataEx> GetBatteryStaticInformation();
        List<BatteryDynamicDataEx> GetBatteryDynamicInformation();
        List<BatteryAnalyticsDataEx> GetBatteryAnalytics();
    }
}
