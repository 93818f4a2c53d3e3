/*
 * Builds one static charger snapshot with a fixed name and description. It adds design power and
 * PSID validity read through a ChargerDataRetriever that it creates over the given platform
 * services. Any exception while building is logged and turned into a null result, which the
 * collector reports as an empty list.
 */
using System;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;

namespace Torritix.TechHub.Plugins
{
    public class ChargerStaticInfoRetriever : DebugExProperty, IChargerStaticInfoRetriever
    {
        #region Constant
        /// <summary>
        /// Used as the name, the description and a capability entry of each snapshot.
        /// </summary>
        private const string ChargerName = "Charger";
        #endregion

        #region Data Members
        private readonly IDtpLog _log;
        private readonly IChargerDataRetriever _chargerData;
        #endregion

        #region Constructor
        public ChargerStaticInfoRetriever(IDtpLog log, ICommonPlatformServices cps) : base(log)
        {
            _log = log;
            _chargerData = new ChargerDataRetriever(log, cps);
        }
        #endregion

        #region Public Methods

        public ChargerStaticInfoEx GetChargerStaticInfo()
        {
            try
            {
                var info = new ChargerStaticInfoEx
                {
                    InstanceId = "Charger_0",
                    CollectionTime = DateTimeOffset.UtcNow,
                    Info = new ChargerStaticInfo
                    {
                        Name = ChargerName,
                        Description = ChargerName,
                        DesignPowerStaticInWatts = _chargerData.GetDesignPowerStatic(),
                        IsPsidValid = _chargerData.IsPsidValid()
                    }
                };
                // Runs after the initializer and still inside the try, so a failure here also
                // returns null instead of a snapshot.
                info.Info.Capability.Add(ChargerName);
                return info;
            }
            catch (Exception e)
            {
                _log.Error("Failure during the collection of Charger information.");
                _log.Debug(e, "GetChargerStaticInfo: An exception occurred while creating GetChargerStaticInfo.");
                return null;
            }
        }
        #endregion
    }
}
