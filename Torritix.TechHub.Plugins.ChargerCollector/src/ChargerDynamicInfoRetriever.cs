/*
 * Builds one dynamic charger snapshot from a ChargerDataRetriever that it creates over the given
 * platform services. Any exception while reading is logged and turned into a null result, which
 * the collector reports as an empty list.
 */
using System;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;

namespace Torritix.TechHub.Plugins
{
    public class ChargerDynamicInfoRetriever : DebugExProperty, IChargerDynamicInfoRetriever
    {
        #region Data Members
        private readonly IDtpLog _log;
        private readonly IChargerDataRetriever _chargerData;
        #endregion

        #region Constructor
        public ChargerDynamicInfoRetriever(IDtpLog log, ICommonPlatformServices cps) : base(log)
        {
            _log = log;
            _chargerData = new ChargerDataRetriever(log, cps);
        }
        #endregion

        #region Public Methods

        public ChargerDynamicInfoEx GetChargerDynamicInfo()
        {
            try
            {
                // All three reads happen inside the try, so one failing read drops the whole
                // snapshot instead of leaving a partial one. GetChargerStatus()?[15] gives null
                // when the platform returns no bit array. A BitArray shorter than 16 bits throws
                // ArgumentOutOfRangeException, which the catch below handles.
                var info = new ChargerDynamicInfoEx
                {
                    InstanceId = "Charger_0",
                    CollectionTime = DateTimeOffset.UtcNow,
                    Info = new ChargerDynamicInfo
                    {
                        IsAcPresent = _chargerData.IsAcPresent(),
                        ChargerStatusAcPowerPresent = _chargerData.GetChargerStatus()?[15],
                        DesignPowerDynamicInWatts = _chargerData.GetDesignPowerDynamic()
                    }
                };

                return info;
            }
            catch (Exception e)
            {
                _log.Error("Failure during the collection of Charger information.");
                _log.Debug(e, "GetChargerDynamicInfo: An exception occurred while creating GetChargerDynamicInfo.");
                return null;
            }
        }
        #endregion
    }
}
