/*
 * Reads battery data from the embedded controller over MMIO for one battery bay and serves most
 * readings through CpsCache. Each cached getter keys its entry by its own method name and the
 * battery index. On a miss it sends either the numeric or the string data request, parses the
 * requested field, and refreshes every entry in that group from the same buffer, so one request
 * fills the whole group. Capacity getters convert their raw value using the design voltage, which
 * is also read through the cache. Raw analytics skip the cache and are built from a header block
 * followed by numbered data blocks.
 */
using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
using Torritix.TechHub.Plugins.CommonPlatformServices.Utilities;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Torritix.TechHub.Sdk.Exceptions;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Torritix.TechHub.Plugins.CommonPlatformServices
{
    public sealed partial class EcMmioBattery : IBattery
    {
        private readonly IMmioCaller _caller;
        private readonly IDtpLog _log;
        /// <summary>
        /// Bay index sent as the first byte of every request and used as the second half of every
        /// cache key.
        /// </summary>
        private readonly uint _batteryIndex;

        /// <summary>
        /// Maps the two supported bays to the index that the controller requests carry.
        /// </summary>
        public readonly IReadOnlyDictionary<BatteryLocation, uint> BatteryIndexLUT = new Dictionary<BatteryLocation, uint>
        {
            { BatteryLocation.LeftBayBattery, 1 },
            { BatteryLocation.RightBayBattery, 2 }
        };

        public EcMmioBattery(BatteryLocation location, IMmioCaller ecMmioCaller, IDtpLog log)
        {
            _caller = ecMmioCaller;
            // An unlisted location is not rejected. The instance is built with index 255, and
            // every later request sends that byte.
            _batteryIndex = BatteryIndexLUT.ContainsKey(location) ? BatteryIndexLUT[location] : 255;
            BatteryLocation = location;
            _log = log;
        }

        public BatteryLocation BatteryLocation { get; }

        public string BatteryInstanceId { get; }


        /// <summary>
        /// Requests block 0 first, which tells how many data blocks follow. It then requests blocks
        /// 1 through that count and joins the payloads in block order. With a count of 3, four
        /// requests are sent and the result is the four payloads joined, each without its first
        /// byte.
        /// </summary>
        public byte[] GetBatteryRawAnalytics()
        {
            byte block = 0;
            // The battery index byte leads every payload built below.
            byte[] idBuffer = [(byte)this._batteryIndex];

            // The payload is the index byte, then the ushort from ToBatteryRawAnalyticsByBlockArg
            // for this battery and block as two bytes in BitConverter's platform byte order, then
            // a trailing 0x20 byte. The loop below repeats the same layout for each block.
            MmioBuffer info = EcMmioBatteryRequest.SendBattmanRequest(this._caller, [.. idBuffer, .. BitConverter.GetBytes((ushort)EcRamAccessBattery.ToBatteryRawAnalyticsByBlockArg(this._batteryIndex, block)), 0x20]);
            // The first byte of each reply is dropped, and only the rest is kept as analytics
            // data.
            byte[] analyticsBuffer = info.Data.Data[1..];

            // The block count comes from the block 0 payload, so this must follow the first
            // request. Zero means the count could not be derived, and the method stops with a
            // DtpException.
            uint numDataBlk = EcRamAccessBattery.GetNumberOfDataBlock(analyticsBuffer);
            if (numDataBlk == 0)
            {
                throw new DtpException("Unable to calculate the number of data block");
            }

            for (block = 1; block <= numDataBlk; block++)
            {
                MmioBuffer moreInfo = EcMmioBatteryRequest.SendBattmanRequest(this._caller, [.. idBuffer, .. BitConverter.GetBytes((ushort)EcRamAccessBattery.ToBatteryRawAnalyticsByBlockArg(this._batteryIndex, block)), 0x20]);
                // Each later block is appended after the data gathered so far, which keeps block
                // order.
                analyticsBuffer = [.. analyticsBuffer, .. moreInfo.Data.Data[1..]];
            }

            return analyticsBuffer;
        }

        /// <summary>
        /// The Int16 reading is widened to int. The key's method name must match the one used in
        /// UpdateBatteryNumericDataCache, or a refresh would write to a different entry.
        /// </summary>
        public int GetCurrent() => CpsCache.CacheGetOrUpdate<Int16>(this, (nameof(GetCurrent), this._batteryIndex), _ => this.GetAndUpdateCacheNumeric<Int16>(EcMmioBatteryHelper.GetCurrent), 1000);

        public int GetCycleCount() => CpsCache.CacheGetOrUpdate<UInt16>(this, (nameof(GetCycleCount), this._batteryIndex), _ => this.GetAndUpdateCacheNumeric<UInt16>(EcMmioBatteryHelper.GetCycle), 1000);

        /// <summary>
        /// The raw UInt16 capacity is read through the cache and passed to CapacityUnitConverter
        /// with the design voltage. On a miss, reading the voltage can trigger its own numeric
        /// request. Full charge and remaining capacity follow the same pattern.
        /// </summary>
        public int GetDesignCapacity(CapacityUnits? units = default)
        {
            int tempCapacity = CpsCache.CacheGetOrUpdate<UInt16>(this, (nameof(GetDesignCapacity), this._batteryIndex), _ => this.GetAndUpdateCacheNumeric<UInt16>(EcMmioBatteryHelper.GetDesignCapacity), 1000);
            return EcRamAccessBattery.CapacityUnitConverter(units, tempCapacity, GetDesignVoltage());
        }

        public int GetDesignVoltage()
        {
            return CpsCache.CacheGetOrUpdate<UInt16>(this, (nameof(GetDesignVoltage), this._batteryIndex), _ => this.GetAndUpdateCacheNumeric<UInt16>(EcMmioBatteryHelper.GetDesignVoltage), 1000);
        }

        /// <summary>
        /// String readings form a cache group separate from numeric ones, and filling one group
        /// never touches the other.
        /// </summary>
        public string GetDeviceChemistry() => CpsCache.CacheGetOrUpdate<string>(this, (nameof(GetDeviceChemistry), this._batteryIndex), _ => this.GetAndUpdateCacheString<string>(EcMmioBatteryHelper.GetChemistryString), 1000);

        public string GetDeviceName() => CpsCache.CacheGetOrUpdate<string>(this, (nameof(GetDeviceName), this._batteryIndex), _ => this.GetAndUpdateCacheString<string>(EcMmioBatteryHelper.GetModelString), 1000);

        public string GetEppid() => CpsCache.CacheGetOrUpdate<string>(this, (nameof(GetEppid), this._batteryIndex), _ => this.GetAndUpdateCacheString<string>(EcMmioBatteryHelper.GetPpidString), 1000);

        public int GetFullChargeCapacity(CapacityUnits? units = default)
        {
            int tempCapacity = CpsCache.CacheGetOrUpdate<UInt16>(this, (nameof(GetFullChargeCapacity), this._batteryIndex), _ => this.GetAndUpdateCacheNumeric<UInt16>(EcMmioBatteryHelper.GetFullyCapacity), 1000);
            return EcRamAccessBattery.CapacityUnitConverter(units, tempCapacity, GetDesignVoltage());
        }

        public DateTime GetManufactureDate()
        {
            // The manufacture date comes from the numeric data request, even though it is parsed
            // into a DateTime.
            return CpsCache.CacheGetOrUpdate<DateTime>(this, (nameof(GetManufactureDate), this._batteryIndex), _ => this.GetAndUpdateCacheNumeric<DateTime>(EcMmioBatteryHelper.GetManufactureDate), 1000);
        }

        public uint GetManufacturerAccess()
        {
            return CpsCache.CacheGetOrUpdate<UInt16>(this, (nameof(GetManufacturerAccess), this._batteryIndex), _ => this.GetAndUpdateCacheNumeric<UInt16>(EcMmioBatteryHelper.GetManufacturingAccess), 1000);
        }

        public string GetManufacturerName() => CpsCache.CacheGetOrUpdate<string>(this, (nameof(GetManufacturerName), this._batteryIndex), _ => this.GetAndUpdateCacheString<string>(EcMmioBatteryHelper.GetManufacturerString), 1000);

        public int GetRemainingCapacity(CapacityUnits? units = default)
        {
            int tempCapacity = CpsCache.CacheGetOrUpdate<UInt16>(this, (nameof(GetRemainingCapacity), this._batteryIndex), _ => this.GetAndUpdateCacheNumeric<UInt16>(EcMmioBatteryHelper.GetCapacity), 1000);
            return EcRamAccessBattery.CapacityUnitConverter(units, tempCapacity, GetDesignVoltage());
        }

        public int GetRelativeStateOfCharge()
        {
            return CpsCache.CacheGetOrUpdate<byte>(this, (nameof(GetRelativeStateOfCharge), this._batteryIndex), _ => this.GetAndUpdateCacheNumeric<byte>(EcMmioBatteryHelper.GetRSOC), 1000);
        }

        public int GetSerialNumber()
        {
            return CpsCache.CacheGetOrUpdate<UInt16>(this, (nameof(GetSerialNumber), this._batteryIndex), _ => this.GetAndUpdateCacheNumeric<UInt16>(EcMmioBatteryHelper.GetSerialNumber), 1000);
        }

        public int GetTemperature()
        {
            return CpsCache.CacheGetOrUpdate<int>(this, (nameof(GetTemperature), this._batteryIndex), _ => this.GetAndUpdateCacheNumeric<int>(EcMmioBatteryHelper.GetTemperature), 1000);
        }

        public int GetVoltage()
        {
            return CpsCache.CacheGetOrUpdate<Int16>(this, (nameof(GetVoltage), this._batteryIndex), _ => this.GetAndUpdateCacheNumeric<Int16>(EcMmioBatteryHelper.GetVoltage), 1000);
        }

        public void ControlBatteryAnalytics(AnalyticsCommand cmdCode)
        {
            throw new NotImplementedException();
        }

        public bool GetAlarmMode()
        {
            throw new NotImplementedException();
        }

        public BitArray GetBatteryStatus()
        {
            throw new NotImplementedException();
        }

        public int GetBattman3Capability()
        {
            throw new NotImplementedException();
        }

        public bool GetCapacityMode()
        {
            throw new NotImplementedException();
        }

        public bool GetChargeControllerEnabled()
        {
            throw new NotImplementedException();
        }

        public bool GetChargeMode()
        {
            throw new NotImplementedException();
        }

        public bool GetConditionFlag()
        {
            throw new NotImplementedException();
        }

        public bool GetInternalChargeController()
        {
            throw new NotImplementedException();
        }

        public int GetIPScale()
        {
            throw new NotImplementedException();
        }

        public byte[] GetManufacturerData()
        {
            throw new NotImplementedException();
        }

        public BitArray GetMode()
        {
            throw new NotImplementedException();
        }

        public bool GetPrimaryBattery()
        {
            throw new NotImplementedException();
        }

        public bool GetPrimaryBatterySupport()
        {
            throw new NotImplementedException();
        }

        public int GetRevision()
        {
            throw new NotImplementedException();
        }

        public uint GetSpecificationInfo()
        {
            throw new NotImplementedException();
        }

        public int GetVersion()
        {
            throw new NotImplementedException();
        }

        public int GetVScale()
        {
            throw new NotImplementedException();
        }

        public string GetStatus()
        {
            throw new NotImplementedException();
        }

        public uint GetMaximumErrorPercentageInBatteryData()
        {
            throw new NotImplementedException();
        }

        public uint GetDesignCapacityMultiplier()
        {
            throw new NotImplementedException();
        }

        public bool IsPortableBatteryActive()
        {
            throw new NotImplementedException();
        }

        public int GetChargeRateInmW()
        {
            throw new NotImplementedException();
        }

        public int GetDischargeRateInmW()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Runs one controller request for this battery and parses the requested value from its raw
        /// buffer. It then passes the same buffer to updateCache, so sibling entries are refreshed
        /// before the value is returned. The returned value comes from bufferParser, not from a
        /// cache read.
        /// </summary>
        internal T GetAndUpdateCache<T>(Func<byte[], MmioBuffer> ecmmioRequest, Func<byte[], T> bufferParser, Action<byte[]> updateCache)
        {
            // The only request parameter is the battery index byte, and the reply MmioBuffer is
            // unwrapped to its raw byte array.
            byte[] bytes = ecmmioRequest.Invoke([(byte)_batteryIndex]).Data.Data;
            T value = bufferParser.Invoke(bytes);
            // Runs after parsing, so if bufferParser throws, nothing in the cache is refreshed by
            // this request.
            updateCache.Invoke(bytes);
            this._log.Trace($"data is fetched and cache is update for battery {_batteryIndex}");
            return value;
        }

        /// <summary>
        /// Rewrites all twelve numeric entries from one numeric reply. Each key must match the name
        /// and index used by its getter. If a helper throws on the buffer, the refresh stops
        /// partway, and the entries written before it are kept.
        /// </summary>
        internal void UpdateBatteryNumericDataCache(byte[] buffer)
        {
            CpsCache.CacheUpdate(this, (nameof(GetCurrent), this._batteryIndex), EcMmioBatteryHelper.GetCurrent(buffer));
            CpsCache.CacheUpdate(this, (nameof(GetCycleCount), this._batteryIndex), EcMmioBatteryHelper.GetCycle(buffer));
            CpsCache.CacheUpdate(this, (nameof(GetDesignCapacity), this._batteryIndex), EcMmioBatteryHelper.GetDesignCapacity(buffer));
            CpsCache.CacheUpdate(this, (nameof(GetDesignVoltage), this._batteryIndex), EcMmioBatteryHelper.GetDesignVoltage(buffer));
            CpsCache.CacheUpdate(this, (nameof(GetFullChargeCapacity), this._batteryIndex), EcMmioBatteryHelper.GetFullyCapacity(buffer));
            CpsCache.CacheUpdate(this, (nameof(GetManufactureDate), this._batteryIndex), EcMmioBatteryHelper.GetManufactureDate(buffer));
            CpsCache.CacheUpdate(this, (nameof(GetManufacturerAccess), this._batteryIndex), EcMmioBatteryHelper.GetManufacturingAccess(buffer));
            CpsCache.CacheUpdate(this, (nameof(GetRelativeStateOfCharge), this._batteryIndex), EcMmioBatteryHelper.GetRSOC(buffer));
            CpsCache.CacheUpdate(this, (nameof(GetSerialNumber), this._batteryIndex), EcMmioBatteryHelper.GetSerialNumber(buffer));
            CpsCache.CacheUpdate(this, (nameof(GetTemperature), this._batteryIndex), EcMmioBatteryHelper.GetTemperature(buffer));
            CpsCache.CacheUpdate(this, (nameof(GetVoltage), this._batteryIndex), EcMmioBatteryHelper.GetVoltage(buffer));
            CpsCache.CacheUpdate(this, (nameof(GetRemainingCapacity), this._batteryIndex), EcMmioBatteryHelper.GetCapacity(buffer));
        }
        /// <summary>
        /// Rewrites the four string entries from one string reply, keyed the same way as their
        /// getters.
        /// </summary>
        internal void UpdateBatteryStringDataCache(byte[] buffer)
        {
            CpsCache.CacheUpdate(this, (nameof(GetDeviceChemistry), this._batteryIndex), EcMmioBatteryHelper.GetChemistryString(buffer));
            CpsCache.CacheUpdate(this, (nameof(GetDeviceName), this._batteryIndex), EcMmioBatteryHelper.GetModelString(buffer));
            CpsCache.CacheUpdate(this, (nameof(GetEppid), this._batteryIndex), EcMmioBatteryHelper.GetPpidString(buffer));
            CpsCache.CacheUpdate(this, (nameof(GetManufacturerName), this._batteryIndex), EcMmioBatteryHelper.GetManufacturerString(buffer));
        }

        /// <summary>
        /// A miss on any numeric reading sends one numeric data request and refreshes every
        /// numeric entry from it; a string miss does the same with the string data request.
        /// </summary>
        private T GetAndUpdateCacheNumeric<T>(Func<byte[], T> bufferParser) =>
            this.GetAndUpdateCache(parameters => this._caller.SendBatteryNumericDataRequest(parameters), bufferParser, this.UpdateBatteryNumericDataCache);

        /// <summary>
        /// String counterpart of GetAndUpdateCacheNumeric, pairing the string data request with the
        /// string cache refresh.
        /// </summary>
        private T GetAndUpdateCacheString<T>(Func<byte[], T> bufferParser) =>
            this.GetAndUpdateCache(parameters => this._caller.SendBatteryStringDataRequest(parameters), bufferParser, this.UpdateBatteryStringDataCache);
    }
}
