using System.Collections;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.Text;
using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
using Torritix.TechHub.Plugins.CommonPlatformServices.Utilities;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Torritix.TechHub.Sdk.Exceptions;

namespace Torritix.TechHub.Plugins.CommonPlatformServices
{
    /// <summary>
    ///     Takes the information retrieved from the A3 call and formats it to the users desired format.
    /// </summary>
    [SupportedOSPlatform("windows")]
    public class A3CallerBattery : IBattery
    {
        /// <summary>
        /// Fields are set only in the constructor. Every getter issues a fresh firmware call; no
        /// value is cached.
        /// </summary>
        private readonly IA3Caller _caller;

        private readonly IDtpLog _log;

        /// <summary>
        /// Evaluated once per process. It switches how the manufacture date and strings are read,
        /// and it forces strings to the primary location.
        /// </summary>
        private static readonly bool _isRunOnArmOS = OSArchitecture.GetOSArchitecture() == Architecture.Arm64;

        /// <summary>
        ///     A 32-byte buffer is passed by the A3 call that will be populated with battery information.
        /// </summary>
        private const uint _buffSize = 32;

        /// <summary>
        ///     Each battery will be initialized with a battery location and an A3 caller.
        /// </summary>
        public A3CallerBattery(BatteryLocation batteryLocation, IA3Caller caller, IDtpLog log)
        {
            BatteryLocation = batteryLocation;
            _caller = caller;
            _log = log;
        }

        /// <summary>
        ///     Battery location will be based on battery ID (location).
        /// </summary>
        public BatteryLocation BatteryLocation { get; }

        /// <summary>
        ///     Instance ID is not applicable to A3 call.
        /// </summary>
        public string BatteryInstanceId { get; }

        /// <summary>
        ///     Method to convert between bittery capicity units suitable for A3 call.
        ///     - if 1mAH -> 1mWH, capacity shall be multiplied by batteri voltage
        ///     - if 1mWH -> 1mAH, capacity shall be devided by batterry voltage
        /// </summary>
        /// <param name="unitsIn">
        ///     Input capacity units
        /// </param>
        /// <param name="unitsOut">
        ///     Desired output capacity units
        /// </param>
        /// <param name="capacity">
        ///     Mesured capacity value
        /// </param>
        /// <param name="voltage">
        ///     Battery voltage, if needed to convert capacity units
        /// </param>
        /// <returns>
        ///     Capacity value in output units
        /// </returns>
        private static int CapacityUnitConverter(CapacityUnits? unitsIn, CapacityUnits? unitsOut,
            int capacity, int voltage)
        {
            // A negative capacity, matching units or a missing unit all return the input
            // unchanged. So with a null unit the caller gets the battery's native mode (mAh or
            // mWh).
            if (capacity < 0 || unitsIn == unitsOut || unitsIn == null || unitsOut == null)
            {
                return capacity;
            }

            // Voltage is in mV, so 0.001 turns it into volts. Example: 55500 mWh / (11100 * 0.001)
            // = 5000 mAh.
            if (unitsOut == CapacityUnits.mAh)
            {
                return (int)(capacity / (voltage * 0.001));
            }

            // Example: 5000 mAh * 11100 mV * 0.001 = 55500 mWh. The double result is truncated
            // toward zero by the int cast.
            return (int)(capacity * voltage * 0.001);
        }

        /// <summary>
        ///     Enum value for A3 battery battery related information.
        /// </summary>
        private enum InfoRequestDataCode
        {
            /// <summary>
            /// These codes go into BH of the 0x21 request. GetBatteryInfo throws
            /// NotImplementedException only when code 0x03 (BatteryMode) gets 0xFFFF.
            /// </summary>
            ManufacturerAccess = 0x00,
            BatteryMode = 0x03,
            Temperature = 0x08,
            Voltage = 0x09,
            Current = 0x0A,
            RelativeStateOfCharge = 0x0D,
            RemainingCapacity = 0x0F,
            FullChargeCapacity = 0x10,
            BatteryStatus = 0x16,
            CycleCount = 0x17,
            DesignCapacity = 0x18,
            DesignVoltage = 0x19,
            SpecificationInfo = 0x1A,
            ManufactureDate = 0x1B,
            SerialNumber = 0x1C,
            Battman3Capability = 0x2D
        }

        /// <summary>
        ///     Method to retrieve detailed information for a given battery  ID and information request code.
        /// </summary>
        /// <param name="batteryLocation">
        ///     Battery id from BatteryLocation enum (Primary, Secondary, EPP, All).
        /// </param>
        /// <param name="reqDataCode">
        ///     Requested information from InfoRequestDataCode enum (Temperature, Capacity, Voltage, etc).
        /// </param>
        /// <returns>
        ///     Formatted manufacturer information based on the given parameters.
        /// </returns>
        private uint GetBatteryInfo(BatteryLocation batteryLocation, InfoRequestDataCode reqDataCode)
        {
            // Builds a 0x21 request: AL=0xA3, BL=location, BH=data code and ECX=buffer size. Only
            // the 16-bit AX result is returned, so values wider than 16 bits are cut off here.
            var buffer = new Regs();

            buffer.H.Al = 0xA3;
            buffer.H.Ah = 0x21;
            buffer.H.Bl = (byte)batteryLocation;
            buffer.H.Bh = (byte)reqDataCode;
            buffer.D.Ecx = _buffSize;
            _caller.SendA3WithRetBuff(ref buffer, _buffSize);
            // For BatteryMode, 0xFFFF is treated as an unsupported feature rather than a bad
            // location. This makes every ModeMask getter and GetCapacity throw
            // NotImplementedException.
            if (buffer.W.Ax == 0xFFFF && reqDataCode.Equals(InfoRequestDataCode.BatteryMode))
            {
                throw new NotImplementedException();
            }

            // 0xFFFF and 0xFFFE are reserved statuses, so no field read through this method can
            // ever return them as data.
            if (buffer.W.Ax == 0xFFFF)
            {
                throw new ArgumentException("Invalid battery location.");
            }

            if (buffer.W.Ax == 0xFFFE)
            {
                throw new DtpException("The buffer was not large enough to store all the data.");
            }

            return buffer.W.Ax;
        }

        /// <summary>
        ///     On ARM architecture, the return value is in Eax register, so instead of reading from Ax, read from Eax
        /// </summary>
        /// <returns>
        ///     Formatted manufacturer information from Eax based on the given parameters for ARM OS.
        /// </returns>
        private uint GetBatteryInfoEax(BatteryLocation batteryLocation, InfoRequestDataCode reqDataCode)
        {
            // Same request and status checks as GetBatteryInfo. The error checks still test only
            // AX, but the returned value is the full 32-bit EAX.
            var buffer = new Regs();

            buffer.H.Al = 0xA3;
            buffer.H.Ah = 0x21;
            buffer.H.Bl = (byte)batteryLocation;
            buffer.H.Bh = (byte)reqDataCode;
            buffer.D.Ecx = _buffSize;
            _caller.SendA3WithRetBuff(ref buffer, _buffSize);
            if (buffer.W.Ax == 0xFFFF && reqDataCode.Equals(InfoRequestDataCode.BatteryMode))
            {
                throw new NotImplementedException();
            }

            if (buffer.W.Ax == 0xFFFF)
            {
                throw new ArgumentException("Invalid battery location.");
            }

            if (buffer.W.Ax == 0xFFFE)
            {
                throw new DtpException("The buffer was not large enough to store all the data.");
            }

            return buffer.D.Eax;
        }

        /// <summary>
        ///     Method to retrieve the manufacturer access format.
        /// </summary>
        /// <returns>
        ///     Formatted manufacturer information based on the given parameters.
        /// </returns>
        public uint GetManufacturerAccess()
        {
            return GetBatteryInfo(BatteryLocation, InfoRequestDataCode.ManufacturerAccess);
        }

        /// <summary>
        ///     Method to retrieve the battery temperature.
        /// </summary>
        /// <returns>
        ///     Formatted temperature information based on the given parameters.
        /// </returns>
        public int GetTemperature()
        {
            return (int)GetBatteryInfo(BatteryLocation, InfoRequestDataCode.Temperature);
        }

        /// <summary>
        ///     Method to retrieve the battery voltage.
        /// </summary>
        /// <returns>
        ///     Formatted voltage information based on the given parameters.
        /// </returns>
        public int GetVoltage()
        {
            return (int)GetBatteryInfo(BatteryLocation, InfoRequestDataCode.Voltage);
        }

        /// <summary>
        ///     Method to retrieve the battery current.
        /// </summary>
        /// <returns>
        ///     Formatted current information based on the given parameters.
        /// </returns>
        public int GetCurrent()
        {
            // The raw 16-bit value is reinterpreted as signed, so negative current keeps its sign.
            // Example: 0xFF9C becomes -100.
            return (short)GetBatteryInfo(BatteryLocation, InfoRequestDataCode.Current);
        }

        /// <summary>
        ///     Method to retrieve the battery relative state of charge.
        /// </summary>
        /// <returns>
        ///     Formatted relative state of charge information based on the given parameters.
        /// </returns>
        public int GetRelativeStateOfCharge()
        {
            return (int)GetBatteryInfo(BatteryLocation, InfoRequestDataCode.RelativeStateOfCharge);
        }

        /// <summary>
        ///     Returns battery capacity in requested units.
        /// </summary>
        /// <param name="desiredCapacity">
        ///     Requested information from InfoRequestDataCode enum (Temperature, Capacity, Voltage, etc).
        /// </param>
        /// <param name="unit">
        ///     Requested capacity units.
        /// </param>
        /// <returns>
        ///     Capacity.
        /// </returns>
        /// <exception cref="ArgumentException">
        ///     If the InfoRequestDataCode passed is not a capacity.
        /// </exception>
        private int GetCapacity(InfoRequestDataCode desiredCapacity, CapacityUnits? unit = null)
        {
            // Only the three capacity codes are accepted, because the mode-dependent scaling below
            // applies just to them.
            if (desiredCapacity != InfoRequestDataCode.RemainingCapacity
                && desiredCapacity != InfoRequestDataCode.FullChargeCapacity
                && desiredCapacity != InfoRequestDataCode.DesignCapacity)
            {
                throw new ArgumentException($"request is not about capacity: {desiredCapacity}");
            }

            _log?.Debug($"Get capacity of type {desiredCapacity} for battery location {BatteryLocation}");

            // Each capacity read costs three firmware calls: the mode, the capacity and the design
            // voltage. All three must succeed.
            CapacityUnits currentMode = GetCapacityMode() ? CapacityUnits.mWh : CapacityUnits.mAh;

            int capacity = (int)GetBatteryInfo(BatteryLocation, desiredCapacity);
            // In mWh mode the raw value is in 10 mWh steps, so it is multiplied by 10. Example:
            // raw 5550 becomes 55500 mWh before any conversion.
            return CapacityUnitConverter(
                currentMode,
                unit,
                currentMode == CapacityUnits.mWh ? capacity * 10 : capacity,
                GetDesignVoltage());
        }

        /// <summary>
        ///     Method to retrieve the battery remaining capacity.
        /// </summary>
        /// <returns>
        ///     Formatted remaining capacity information based on the given parameters.
        /// </returns>
        public int GetRemainingCapacity(CapacityUnits? units = null)
        {
            return GetCapacity(InfoRequestDataCode.RemainingCapacity, units);
        }

        /// <summary>
        ///     Method to retrieve the battery full charge capacity.
        /// </summary>
        /// <returns>
        ///     Formatted full charge capacity information based on the given parameters.
        /// </returns>
        public int GetFullChargeCapacity(CapacityUnits? units = null)
        {
            return GetCapacity(InfoRequestDataCode.FullChargeCapacity, units);
        }

        /// <summary>
        ///     Method to retrieve the battery battery status.
        /// </summary>
        /// <returns>
        ///     Formatted battery status information based on the given parameters.
        /// </returns>
        public BitArray GetBatteryStatus()
        {
            // BitConverter on the uint gives 4 bytes, so the array holds 32 bits. Only the low 16
            // can be set, because the value comes from AX.
            return new BitArray(BitConverter.GetBytes(GetBatteryInfo(BatteryLocation, InfoRequestDataCode.BatteryStatus)));
        }

        /// <summary>
        ///     Method to retrieve the battery cycle count.
        /// </summary>
        /// <returns>
        ///     Formatted cycle count information based on the given parameters.
        /// </returns>
        public int GetCycleCount()
        {
            return (int)GetBatteryInfo(BatteryLocation, InfoRequestDataCode.CycleCount);
        }

        /// <summary>
        ///     Method to retrieve the battery design capacity.
        /// </summary>
        /// <returns>
        ///     Formatted design capacity information based on the given parameters.
        /// </returns>
        public int GetDesignCapacity(CapacityUnits? units = null)
        {
            return GetCapacity(InfoRequestDataCode.DesignCapacity, units);
        }

        /// <summary>
        ///     Method to retrieve the battery design voltage in mV.
        /// </summary>
        /// <returns>
        ///     Formatted design voltage information based on the given parameters.
        /// </returns>
        public int GetDesignVoltage()
        {
            return (int)GetBatteryInfo(BatteryLocation, InfoRequestDataCode.DesignVoltage);
        }

        /// <summary>
        ///     Method to retrieve the battery specification information.
        /// </summary>
        /// <returns>
        ///     Formatted specification information based on the given parameters.
        /// </returns>
        public uint GetSpecificationInfo()
        {
            return GetBatteryInfo(BatteryLocation, InfoRequestDataCode.SpecificationInfo);
        }

        /// <summary>
        ///     Method to retrieve the battery revision number from specification information.
        /// </summary>
        /// <returns>
        ///     Formatted specification information based on the given parameters.
        /// </returns>
        public int GetRevision()
        {
            // Bits 0-3 of the spec info. Example: 0x0031 gives revision 1.
            int revisionMask = 0xF;
            return (int)GetSpecificationInfo() & revisionMask;
        }

        /// <summary>
        ///     Method to retrieve the battery version number from specification information.
        /// </summary>
        /// <returns>
        ///     Formatted specification information based on the given parameters.
        /// </returns>
        public int GetVersion()
        {
            // Bits 4-7. Example: 0x0031 gives version 3.
            int versionMask = 0xF0;
            return ((int)GetSpecificationInfo() & versionMask) >> 4;
        }

        /// <summary>
        ///     Method to retrieve the battery vscale number from specification information.
        /// </summary>
        /// <returns>
        ///     Formatted specification information based on the given parameters.
        /// </returns>
        public int GetVScale()
        {
            // Bits 8-11, shifted down to 0..15.
            int vScaleMask = 0xF00;
            return ((int)GetSpecificationInfo() & vScaleMask) >> 8;
        }

        /// <summary>
        ///     Method to retrieve the battery ip scale number from specification information.
        /// </summary>
        /// <returns>
        ///     Formatted specification information based on the given parameters.
        /// </returns>
        public int GetIPScale()
        {
            // Bits 12-15, shifted down to 0..15.
            int iPScaleMask = 0xF000;
            return ((int)GetSpecificationInfo() & iPScaleMask) >> 12;
        }

        /// <summary>
        ///     Method to retrieve the battery serial number.
        /// </summary>
        /// <returns>
        ///     Formatted serial number information based on the given parameters.
        /// </returns>
        public int GetSerialNumber()
        {
            return (int)GetBatteryInfo(BatteryLocation, InfoRequestDataCode.SerialNumber);
        }

        /// <summary>
        ///     Method to retrieve the battery cabability.
        /// </summary>
        /// <returns>
        ///     Formatted Bat-Man 3 capability information based on the given parameters.
        /// </returns>
        public int GetBattman3Capability()
        {
            return (int)GetBatteryInfo(BatteryLocation, InfoRequestDataCode.Battman3Capability);
        }

        /// <summary>
        ///     Method to retrieve the battery manufacture date.
        /// </summary>
        /// <returns>
        ///     Formatted manufacture date information based on the given parameters.
        /// </returns>
        public DateTime GetManufactureDate()
        {
            // On ARM, the value is reported in EAX
            int info = (int)(_isRunOnArmOS ?
                GetBatteryInfoEax(BatteryLocation, InfoRequestDataCode.ManufactureDate) :
                GetBatteryInfo(BatteryLocation, InfoRequestDataCode.ManufactureDate));

            // Bit positions are information in smart battery specs
            int year = ((0xFE00 & info) >> 9) + 1980;
            // Layout: bits 15-9 hold years since 1980, bits 8-5 the month, bits 4-0 the day.
            // Example: 0x4A21 gives 37+1980 = 2017, month 1, day 1.
            int month = (0x1E0 & info) >> 5;
            int day = 31 & info;

            // A month or day of 0, or a day past the month's end, makes the DateTime constructor
            // throw ArgumentOutOfRangeException.
            return new DateTime(year, month, day);
        }

        /// <summary>
        ///     Method to retrieve the battery current battery mode.
        /// </summary>
        /// <returns>
        ///     Format battery mode information based on the given parameters.
        /// </returns>
        public BitArray GetMode()
        {
            // Bit positions come from the ModeMask values. Every Get… mode flag below makes its
            // own firmware call.
            return new BitArray(BitConverter.GetBytes(GetBatteryInfo(BatteryLocation, InfoRequestDataCode.BatteryMode)));
        }

        /// <summary>
        ///     Method to retrieve whether the battery has an internal charge controller.
        /// </summary>
        /// <returns>
        ///     Formatted information based on the given parameters.
        /// </returns>
        public bool GetInternalChargeController()
        {
            return GetMode().Get((int)ModeMask.InternalChargeController);
        }

        /// <summary>
        ///     Method to retrieve whether the battery has primary battery support.
        /// </summary>
        /// <returns>
        ///     Formatted primary battery support information based on the given parameters.
        /// </returns>
        public bool GetPrimaryBatterySupport()
        {
            return GetMode().Get((int)ModeMask.PrimaryBatterSupport);
        }

        /// <summary>
        ///     Method to retrieve the condition flag.
        /// </summary>
        /// <returns>
        ///     Formatted condition flag information based on the given parameters.
        /// </returns>
        public bool GetConditionFlag()
        {
            return GetMode().Get((int)ModeMask.ConditionFlag);
        }

        /// <summary>
        ///     Method to retrieve whether the battery charge controller is enabled.
        /// </summary>
        /// <returns>
        ///     Formatted charge controller enabled information based on the given parameters.
        /// </returns>
        public bool GetChargeControllerEnabled()
        {
            return GetMode().Get((int)ModeMask.ChargeControllerEnabled);
        }

        /// <summary>
        ///     Method to retrieve whether the battery is primary.
        /// </summary>
        /// <returns>
        ///     Formatted primary battery information based on the given parameters.
        /// </returns>
        public bool GetPrimaryBattery()
        {
            return GetMode().Get((int)ModeMask.PrimaryBattery);
        }

        /// <summary>
        ///     Method to retrieve whether the battery has an alarm mode.
        /// </summary>
        /// <returns>
        ///     Formatted alarm mode information based on the given parameters.
        /// </returns>
        public bool GetAlarmMode()
        {
            return GetMode().Get((int)ModeMask.AlarmMode);
        }

        /// <summary>
        ///     Method to retrieve whether the battery has a charge mode.
        /// </summary>
        /// <returns>
        ///     Formatted charge mode information based on the given parameters.
        /// </returns>
        public bool GetChargeMode()
        {
            return GetMode().Get((int)ModeMask.ChargeMode);
        }

        /// <summary>
        ///     Method to retrieve whether the battery has a capacity mode.
        /// </summary>
        /// <returns>
        ///     Formatted capacity mode information based on the given parameters.
        /// </returns>
        public bool GetCapacityMode()
        {
            return GetMode().Get((int)ModeMask.CapacityMode);
        }

        /// <summary>
        ///     Enum value for A3 battery battery related information.
        /// </summary>
        private enum StringRequestDataCode
        {
            ManufacturerName = 0x20,
            DeviceName = 0x21,
            DeviceChemistry = 0x22,
            ManufacturerData = 0x23,
            BatteryPpidString = 0x37,
        }

        /// <summary>
        ///     Method to retrieve detailed information for a given battery  ID and information request code.
        /// </summary>
        /// <param name="batteryLocation">
        ///     Battery id from BatteryLocation enum (Primary, Secondary, EPP, All).
        /// </param>
        /// <param name="reqDataCode">
        ///     Requested information from StringRequestDataCode enum.
        /// </param>
        /// <returns>
        ///     Formatted information based on the given parameters.
        /// </returns>
        private string GetBatteryString(BatteryLocation batteryLocation, StringRequestDataCode reqDataCode, uint buffSize = _buffSize)
        {
            // On ARM the location is always replaced by the primary battery, whatever this
            // instance was built with.
            if (_isRunOnArmOS)
            {
                batteryLocation = Interfaces.BatteryLocation.PrimaryBattery; //remove call to other than 0x01
            }
            var buffer = new Regs();

            buffer.H.Al = 0xA3;
            // Function 0x23 returns string data in the buffer. On success AX holds the number of
            // valid bytes.
            buffer.H.Ah = 0x23;
            buffer.H.Bl = (byte)batteryLocation;
            buffer.H.Bh = (byte)reqDataCode;
            buffer.D.Ecx = buffSize;

            var bufferReturned = _caller.SendA3WithRetBuff(ref buffer, buffSize);
            if (buffer.W.Ax == 0xFFFF)
            {
                if (_isRunOnArmOS)
                {
                    throw new DtpException("GetBatteryString: BIOSIntf did not return a SUCCESS status");
                }
                else
                {
                    throw new ArgumentException("GetBatteryString: Invalid battery location");
                }
            }
            if (buffer.W.Ax == 0xFFFE)
            {
                throw new DtpException("GetBatteryString: The buffer was not large enough to store all the data");
            }

            // AX is used as the length. If it exceeds the returned buffer, Substring throws
            // ArgumentOutOfRangeException. NUL bytes inside that length are removed.
            return Encoding.ASCII.GetString(bufferReturned).Substring(0, buffer.W.Ax).Replace("\0", string.Empty);
        }

        /// <summary>
        ///     Method to retrieve the battery manufacturer name.
        /// </summary>
        /// <returns>
        ///     Formatted manufacturer name based on the given parameters.
        /// </returns>
        public string GetManufacturerName()
        {
            if (!_isRunOnArmOS)
            {
                return GetBatteryString(BatteryLocation, StringRequestDataCode.ManufacturerName, _buffSize);
            }

            // On ARM a 256-byte buffer is requested; elsewhere the default 32 bytes are used.
            return GetBatteryString(BatteryLocation, StringRequestDataCode.ManufacturerName, 256);
        }

        /// <summary>
        ///     Method to retrieve the battery device name.
        /// </summary>
        /// <returns>
        ///     Formatted device name based on the given parameters.
        /// </returns>
        public string GetDeviceName()
        {
            string ret = _isRunOnArmOS ? GetBatteryString(BatteryLocation, StringRequestDataCode.DeviceName, 256) : GetBatteryString(BatteryLocation, StringRequestDataCode.DeviceName, _buffSize);
            // Drops the final character. An empty result makes Remove throw
            // ArgumentOutOfRangeException.
            return ret.Remove(ret.Length - 1, 1);
        }

        /// <summary>
        ///     Method to retrieve the battery device chemistry.
        /// </summary>
        /// <returns>
        ///     Formatted device chemistry based on the given parameters.
        /// </returns>
        public string GetDeviceChemistry()
        {
            return GetBatteryString(BatteryLocation, StringRequestDataCode.DeviceChemistry, _buffSize);
        }

        /// <summary>
        ///     Method to retrieve the battery manufacturer data.
        /// </summary>
        /// <returns>
        ///     Formatted manufacturer data based on the given parameters.
        /// </returns>
        public byte[] GetManufacturerData()
        {
            string data = GetBatteryString(BatteryLocation, StringRequestDataCode.ManufacturerData, _buffSize);
            // Goes through an ASCII string, so bytes above 0x7F come back as '?' and NUL bytes are
            // already stripped.
            return Encoding.ASCII.GetBytes(data);
        }

        /// <summary>
        ///     Method to enable or disable the collection of battery analytics data.
        /// </summary>
        /// <param name="cmdCode">
        ///     Code from BatteryAnalyticsRqDataCode enum (0 = Disable, 1 = Enable, 2 = Checkpoint, 3 = Reset).
        /// </param>
        public void ControlBatteryAnalytics(AnalyticsCommand cmdCode)
        {
            // Function 0x25 with the location in BL and the command in BH. It returns no data,
            // only a status.
            ushort ret = _caller.SendA3CmdRetVal(
                0x25,
                (byte)BatteryLocation,
                (byte)cmdCode);

            if (ret == 0xFFFF)
            {
                if (_isRunOnArmOS)
                {
                    throw new DtpException("ControlBatteryAnalytics: BIOSIntf did not return a SUCCESS status");
                }
                throw new ArgumentException("ControlBatteryAnalytics: Invalid battery location");
            }

            // 0xFFFE here means the command code was rejected, not a buffer problem as in the read
            // calls.
            if (ret == 0xFFFE)
            {
                throw new ArgumentException("ControlBatteryAnalytics: Invalid requested data code");
            }
        }

        /// <summary>
        ///     Get raw telemetry data as byte array.
        /// </summary>
        /// <returns>
        ///     Raw telemetry data as byte arary.
        /// </returns>
        public byte[] GetBatteryRawAnalytics()
        {
            // Whole 32-byte buffers are appended, including the block-head byte, so the result is
            // not only payload bytes.
            var rawAnalyticsData = new List<byte>();
            int remainingData = 0;
            byte[] buffList = new byte[_buffSize];

            // There is no mention of how many blocks exactly we can expect.
            // After reading the first block, we retrieve the size of the useful data. Once this size reaches zero,
            // we stop reading. Note constant is 29.
            for (uint blockNum = 0; blockNum < 255; blockNum++)
            {
                var buffer = new Regs();

                buffer.H.Al = 0xA3;
                buffer.H.Ah = 0x26;
                buffer.H.Bl = (byte)BatteryLocation;
                buffer.H.Bh = (byte)blockNum;
                buffer.D.Ecx = _buffSize;

                var ret = _caller.SendA3WithRetBuff(ref buffer, _buffSize, true);
                if (buffer.W.Ax == 0xFFFF)
                {
                    if (_isRunOnArmOS)
                    {
                        throw new DtpException("GetBatteryRawAnalytics: BIOSIntf did not return a SUCCESS status");
                    }
                    throw new ArgumentException("GetBatteryRawAnalytics: Invalid battery location");
                }
                if (buffer.W.Ax == 0xFFFE)
                {
                    throw new DtpException("GetBatteryRawAnalytics: The buffer was not large enough to store all the data");
                }
                if (buffer.W.Ax == 0xFFFC)
                {
                    throw new DtpException("GetBatteryRawAnalytics: Bad checksum");
                }
                // Byte 0 of each block must equal its index. A mismatch aborts the whole read with
                // no partial data returned.
                if (blockNum != ret[0]) // Validity check.
                {
                    throw new DtpException("GetBatteryRawAnalytics: Bad block head");
                }

                buffList = new Span<byte>(ret, 0, ret.Length).ToArray();
                rawAnalyticsData.AddRange(buffList);

                // Only a few first bytes of the first block are useful. Parse and initialize the remaining data size.
                // LSB on byte 1, MSB on byte 2 (byte 0 is the block head).
                if (blockNum == 0)
                {
                    // The size is a little-endian value in bytes 1-2 of block 0. Block 0 never
                    // ends the loop, even when the size is 0.
                    remainingData = (buffList[2] << 8) | buffList[1]; // shift and mask.
                }
                else
                {
                    // Example: a size of 60 gives 31 after block 1, 2 after block 2 and -27 after
                    // block 3. That is four blocks in total. Reading is capped at 255 blocks.
                    remainingData -= 29; // 29 is the size of the chunk we read from bios.
                    if (remainingData <= 0)
                    {
                        break;
                    }
                }
            }

            return rawAnalyticsData.ToArray();
        }

        /// <summary>
        ///     Method to retrieve the battery ppid value as string.
        /// </summary>
        /// <returns>
        ///     Battery ppid value.
        /// </returns>
        public string GetEppid()
        {
            // Supported only on ARM; other platforms always throw NotImplementedException.
            if (!_isRunOnArmOS)
            {
                throw new NotImplementedException();
            }

            return GetBatteryString(BatteryLocation, StringRequestDataCode.BatteryPpidString, buffSize: 256);
        }

        public string GetStatus() => throw new NotImplementedException();
        public uint GetMaximumErrorPercentageInBatteryData() => throw new NotImplementedException();
        public uint GetDesignCapacityMultiplier() => throw new NotImplementedException();
        public bool IsPortableBatteryActive() => throw new NotImplementedException();
        public int GetChargeRateInmW() => throw new NotImplementedException();
        public int GetDischargeRateInmW() => throw new NotImplementedException();
    }
}
