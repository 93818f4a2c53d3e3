/*
 * Wraps the charger instance of the common platform services and exposes its status bits, design
 * power values, PSID validity and AC presence through IChargerDataRetriever. The constructor
 * stores the services only when both they and their charger instance exist. Otherwise it logs and
 * leaves _cps null, so each platform-backed method throws when called. The static and dynamic
 * retrievers catch that exception.
 */
using System;
using System.Collections;
using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;

namespace Torritix.TechHub.Plugins
{
    public class ChargerDataRetriever : DebugExProperty, IChargerDataRetriever
    {
        #region Data Members
        /// <summary>
        /// Null when the constructor found no services or no charger instance.
        /// </summary>
        private readonly ICommonPlatformServices _cps;
        private readonly IDtpLog _log;
        #endregion

        #region Constructor
        public ChargerDataRetriever(IDtpLog log, ICommonPlatformServices cps) : base(log)
        {
            _log = log;
            if (cps == null || cps.ChargerInstance == null)
            {
                _log.Error("Failure during the collection of Charger information.");
                _log.Debug("ChargerDataRetriever: Can not reach CommonPlatformServices.");
            }
            else
            {
                _cps = cps;
            }
        }
        #endregion

        #region Public Methods
        public BitArray GetChargerStatus()
        {
            // Returns the platform's bit array unchanged; the dynamic retriever indexes into it
            // and allows for a null result.
            return _cps.ChargerInstance.GetStatus();
        }

        public int GetDesignPowerDynamic()
        {
            return _cps.ChargerInstance.GetDesignPowerDynamic();
        }

        public int GetDesignPowerStatic()
        {
            return _cps.ChargerInstance.GetDesignPowerStatic();
        }

        public bool IsPsidValid()
        {
            return _cps.ChargerInstance.IsPsidValid();
        }

        public bool IsAcPresent()
        {
            return _cps.ChargerInstance.GetAcPresent();
        }

        public int GetChargerId()
        {
            return -1;
        }

        public int GetDesignVoltage()
        {
            return -1;
        }

        public int GetDesignCurrent()
        {
            return -1;
        }

        public DateTime GetManufactureDate()
        {
            return DateTime.UtcNow;
        }

        public int GetSerialNumber()
        {
            return -1;
        }
        #endregion
    }
}
