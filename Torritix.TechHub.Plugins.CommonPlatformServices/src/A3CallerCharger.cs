using System.Collections;
using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Torritix.TechHub.Sdk.Exceptions;

namespace Torritix.TechHub.Plugins.CommonPlatformServices
{
    /// <summary>
    ///     Takes the information retrieved from the A3 call and formats it to the users desired format.
    /// </summary>
    public sealed class A3CallerCharger : ICharger
    {
        private readonly IA3Caller _caller;

        public A3CallerCharger(IA3Caller caller)
        {
            _caller = caller;
        }

#pragma warning disable SA1310, SA1311 // Field names should not contain underscore
        /// <summary>
        /// Sent as the first byte of the A3 call: 0x22 for charger status and 0x24 for adaptor
        /// details.
        /// </summary>
        private enum InfoSource
        {
            ChargerInfo = 0x22,
            AdaptorInfo = 0x24,
        }

        private enum RequestedDataCodeCharger
        {
            SmartBatteryChargerStatusCommand = 0x13,
        }

        /// <summary>
        /// Sent in the third argument of the 0x24 request. 0x06 returns the static power in AX and
        /// flags in BX.
        /// </summary>
        private enum RequestedDataCodeAdaptor : byte
        {
            BIOS_ADAPTER_INFO_RQ_ADAPTER_ID             = 0x00,
            BIOS_ADAPTER_INFO_RQ_ADAPTER_VOLTAGE        = 0x01,
            BIOS_ADAPTER_INFO_RQ_ADAPTER_CURRENT        = 0x02,
            BIOS_ADAPTER_INFO_RQ_ADAPTER_POWER          = 0x03,
            BIOS_ADAPTER_INFO_RQ_ADAPTER_MANU_DATE      = 0x04,
            BIOS_ADAPTER_INFO_RQ_ADAPTER_SERIAL_NUM     = 0x05,
            BIOS_ADAPTER_INFO_RQ_ADAPTER_POWER_STATIC   = 0x06,
        }
#pragma warning restore SA1310, SA1311 // Field names should not contain underscore

        /// <summary>
        ///     Method to retrieve the smart battery charger status.
        /// </summary>
        /// <returns>
        ///     Charger status bits.
        /// </returns>
        public BitArray GetStatus()
        {
            var ret = _caller.SendA3CmdRetVal(
                (byte)InfoSource.ChargerInfo,
                (byte)RequestedDataCodeCharger.SmartBatteryChargerStatusCommand,
                0);
            // Only 0xFFFF is checked here, so 0xFFFE would come back as a status bit pattern. The
            // 16-bit value gives a 16-bit BitArray.
            if (ret == 0xFFFF)
            {
                throw new DtpException("A3 Error Occurred.");
            }

            return new BitArray(BitConverter.GetBytes(ret));
        }

        /// <summary>
        ///     Method to retrieve the adaptor information based on the requested data code.
        /// </summary>
        /// <param name="request">
        ///     Requested information from RequestedDataCodeAdaptor (Voltage, Current, Power, etc).
        /// </param>
        /// <returns>
        ///     AX and BX register values returned by the call.
        /// </returns>
        private (ushort AxRetVal, ushort BxRetVal) GetAdaptorInfo(RequestedDataCodeAdaptor request)
        {
            (ushort AxRetVal, ushort BxRetVal) val = _caller.SendA3CmdRetAxBxVal(
                (byte)InfoSource.AdaptorInfo,
                0,
                (byte)request);

            ushort ret = val.AxRetVal;
            // 0xFFFF means the call failed and 0xFFFE means the item is unavailable. Both throw,
            // so no getter returns them. BX is passed on unchecked.
            if (ret == 0xFFFF)
            {
                throw new DtpException("GetAdaptorInfo: A3 error occurred.");
            }
            if (ret == 0xFFFE)
            {
                throw new DtpException("GetAdaptorInfo: Information not available.");
            }

            return (AxRetVal: ret, BxRetVal: val.BxRetVal);
        }

        /// <summary>
        ///     Method to retrieve the design power dynamic.
        /// </summary>
        /// <returns>
        ///     Formatted design power dynamic based on the given parameters.
        /// </returns>
        public int GetDesignPowerDynamic() => GetAdaptorInfo(RequestedDataCodeAdaptor.BIOS_ADAPTER_INFO_RQ_ADAPTER_POWER).AxRetVal;

        /// <summary>
        ///     Method to retrieve the Design Power Static.
        /// </summary>
        /// <returns>
        ///     Formatted design power static based on the given parameters.
        /// </returns>
        public int GetDesignPowerStatic() => GetAdaptorInfo(RequestedDataCodeAdaptor.BIOS_ADAPTER_INFO_RQ_ADAPTER_POWER_STATIC).AxRetVal;

        /// <summary>
        ///     Method to check whether the power supply ID is valid.
        /// </summary>
        /// <returns>
        ///     Formatted power supply ID based on the given parameters.
        /// </returns>
        public bool IsPsidValid() => (2 & GetAdaptorInfo(RequestedDataCodeAdaptor.BIOS_ADAPTER_INFO_RQ_ADAPTER_POWER_STATIC).BxRetVal) > 0;

        /// <summary>
        ///     Method to retrieve the adaptor Ac present.
        /// </summary>
        /// <returns>
        ///     Formatted adaptor Ac Present based on the given parameters.
        /// </returns>
        public bool GetAcPresent() => (1 & GetAdaptorInfo(RequestedDataCodeAdaptor.BIOS_ADAPTER_INFO_RQ_ADAPTER_POWER_STATIC).BxRetVal) > 0;

        /// <summary>
        ///     Method to retrieve the id of the system's charger.
        /// </summary>
        /// <returns>
        ///     Formatted id of the system's charger based on the given parameters.
        /// </returns>
        public int GetId() => GetAdaptorInfo(RequestedDataCodeAdaptor.BIOS_ADAPTER_INFO_RQ_ADAPTER_ID).AxRetVal;

        /// <summary>
        ///     Method to retrieve the design voltage of the system's charger.
        /// </summary>
        /// <returns>
        ///     Formatted design voltage of the system's charger based on the given parameters.
        /// </returns>
        public int GetDesignVoltage() => GetAdaptorInfo(RequestedDataCodeAdaptor.BIOS_ADAPTER_INFO_RQ_ADAPTER_VOLTAGE).AxRetVal;

        /// <summary>
        ///     Method to retrieve the design current of the system's charger.
        /// </summary>
        /// <returns>
        ///     Formatted design current of the system's charger based on the given parameters.
        /// </returns>
        public int GetDesignCurrent() => GetAdaptorInfo(RequestedDataCodeAdaptor.BIOS_ADAPTER_INFO_RQ_ADAPTER_CURRENT).AxRetVal;

        /// <summary>
        ///     Method to retrieve the manufacture date of the system's charger.
        /// </summary>
        /// <returns>
        ///     Formatted manufacture date of the system's charger based on the given parameters.
        /// </returns>
        public DateTime GetManufactureDate()
        {
            int info = GetAdaptorInfo(RequestedDataCodeAdaptor.BIOS_ADAPTER_INFO_RQ_ADAPTER_MANU_DATE).AxRetVal;

            // Bit positions are information in smart battery specs
            int year = ((0xFE00 & info) >> 9) + 1980;
            int month = (0x1E0 & info) >> 5;
            int day = 31 & info;
            // A zero or out-of-range month or day makes the DateTime constructor throw
            // ArgumentOutOfRangeException.
            return new DateTime(year, month, day);
        }

        /// <summary>
        ///     Method to retrieve the serial number of the system's charger.
        /// </summary>
        /// <returns>
        ///     Formatted serial number of the system's charger based on the given parameters.
        /// </returns>
        public int GetSerialNumber() => GetAdaptorInfo(RequestedDataCodeAdaptor.BIOS_ADAPTER_INFO_RQ_ADAPTER_SERIAL_NUM).AxRetVal;
    }
}
