/*
 * Presents one battery through the IBattery interface by forwarding each call to a chain of
 * request handlers. The constructor builds a DataRetrieverInstanceSet holding one battery object
 * per access method and hands it, with the head handler node, to BaseProxy. It then records the
 * location and instance id and tries to add an EC RAM instance. Every getter passes that head
 * node, the inherited Instances set, its own method name and any units or command argument to the
 * head handler's Execute, then casts the first item of the returned sequence to its return type.
 * An empty result makes First throw InvalidOperationException, and a boxed value of another type
 * makes the cast throw InvalidCastException; ControlBatteryAnalytics is the one member that
 * ignores what Execute returns, and since names come from nameof, renaming a getter changes the
 * string the handlers are asked to serve.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Versioning;

using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
using Torritix.TechHub.Plugins.CommonPlatformServices.Utilities;

namespace Torritix.TechHub.Plugins.CommonPlatformServices
{
    /// <summary>
    /// BatteryLocation and BatteryInstanceId are set once by the constructor.
    /// </summary>
    [SupportedOSPlatform("windows")]
    public class BatteryProxy : BaseProxy, IBattery
    {
        /// <summary>
        /// Sets an instance for every access method the battery handlers use: WMI, SW SMI, BIOS
        /// interface, EC MMIO and OS API, and EC RAM access when the index is one it serves.
        /// </summary>
        public BatteryProxy(uint index, BatteryLocation location, string instanceId, IDataRetrieverMethodsSet methodSet, LinkedListNode<BaseDataRetrieveRequestHandler> handlers, IDtpLog log) :
            base(new DataRetrieverInstanceSet()
            {
                WmiInstance = new A3CallerBattery(location, methodSet.WmiCaller, log),
                SwSmiInstance = new A3CallerBattery(location, methodSet.SwSmiCaller, log),
                BiosIntfInstance = new A3CallerBattery(location, methodSet.BiosIntfCaller, log),
                ECMmioInstance = new EcMmioBattery(location, methodSet.EcMmioCaller, log),
                OsApiInstance = new OsApiBattery(instanceId, methodSet.OsApiCaller, log)
            }, handlers)
        {
            // This is the same location the three A3CallerBattery instances, the EcMmioBattery and
            // the EcRamAccessBattery are built with, so the property describes the battery those
            // instances address.
            BatteryLocation = location;
            // Only the OsApiBattery is built from instanceId, while every other instance in the
            // set is built from location instead. The two values must therefore describe the same
            // battery, or the OS API path and the other access paths would report on different
            // batteries.
            BatteryInstanceId = instanceId;

            // EC RAM access refuses an index outside 1..255, as for a battery found by the OS API
            // alone; the proxy then works through the other instances.
            try
            {
                // Unlike the other instances, this one is built from the raw index and the
                // EcRamAccessor, and it is added through SetEcRamAccessInstance only after the
                // base constructor has already received the instance set. If the
                // EcRamAccessBattery constructor throws, SetEcRamAccessInstance is never reached,
                // so the set stays exactly as the base constructor received it.
                SetEcRamAccessInstance(new EcRamAccessBattery(methodSet.EcRamAccessor, index, location));
            }
            catch (Exception ex)
            {
                // The exception is swallowed so that construction still succeeds and the battery
                // stays usable through the remaining instances. The message is logged at Info
                // level and the exception itself only at Debug. With a null log the ?. operator
                // skips the whole chain, including the Debug call, so the failure then leaves no
                // trace at all.
                log?.Info("Could not assign ECIO instance").Debug(ex);
            }
        }

        /// <inheritdoc/>
        public BatteryLocation BatteryLocation { get; }

        /// <inheritdoc/>
        public string BatteryInstanceId { get; }

        /// <inheritdoc/>
        public UInt32 GetManufacturerAccess() => (UInt32)Handlers.Value.Execute(Handlers, Instances, nameof(GetManufacturerAccess)).First();

        /// <inheritdoc/>
        public Int32 GetTemperature() => (Int32)Handlers.Value.Execute(Handlers, Instances, nameof(GetTemperature)).First();

        /// <inheritdoc/>
        public Int32 GetVoltage() => (Int32)Handlers.Value.Execute(Handlers, Instances, nameof(GetVoltage)).First();

        /// <inheritdoc/>
        public Int32 GetCurrent() => (Int32)Handlers.Value.Execute(Handlers, Instances, nameof(GetCurrent)).First();

        /// <inheritdoc/>
        public Int32 GetRelativeStateOfCharge() => (Int32)Handlers.Value.Execute(Handlers, Instances, nameof(GetRelativeStateOfCharge)).First();

        /// <inheritdoc/>
        public Int32 GetRemainingCapacity(CapacityUnits? units = null) =>(Int32)Handlers.Value.Execute(Handlers, Instances, nameof(GetRemainingCapacity), units).First();

        /// <inheritdoc/>
        public Int32 GetFullChargeCapacity(CapacityUnits? units = null) => (Int32)Handlers.Value.Execute(Handlers, Instances, nameof(GetFullChargeCapacity), units).First();

        /// <inheritdoc/>
        public BitArray GetBatteryStatus() => (BitArray)Handlers.Value.Execute(Handlers, Instances, nameof(GetBatteryStatus)).First();

        /// <inheritdoc/>
        public int GetCycleCount() => (Int32)Handlers.Value.Execute(Handlers, Instances, nameof(GetCycleCount)).First();

        /// <inheritdoc/>
        public int GetDesignCapacity(CapacityUnits? units = null) => (Int32)Handlers.Value.Execute(Handlers, Instances, nameof(GetDesignCapacity), units).First();

        /// <inheritdoc/>
        public int GetDesignVoltage() => (Int32)Handlers.Value.Execute(Handlers, Instances, nameof(GetDesignVoltage)).First();

        /// <inheritdoc/>
        public int GetSerialNumber() => (Int32)Handlers.Value.Execute(Handlers, Instances, nameof(GetSerialNumber)).First();

        /// <inheritdoc/>
        public int GetBattman3Capability() => (Int32)Handlers.Value.Execute(Handlers, Instances, nameof(GetBattman3Capability)).First();

        /// <inheritdoc/>
        public DateTime GetManufactureDate() => (DateTime)Handlers.Value.Execute(Handlers, Instances, nameof(GetManufactureDate)).First();

        /// <inheritdoc/>
        public BitArray GetMode() => (BitArray)Handlers.Value.Execute(Handlers, Instances, nameof(GetMode)).First();

        /// <inheritdoc/>
        public bool GetInternalChargeController() => (bool)Handlers.Value.Execute(Handlers, Instances, nameof(GetInternalChargeController)).First();

        /// <inheritdoc/>
        public bool GetPrimaryBatterySupport() => (bool)Handlers.Value.Execute(Handlers, Instances, nameof(GetPrimaryBatterySupport)).First();

        /// <inheritdoc/>
        public bool GetConditionFlag() => (bool)Handlers.Value.Execute(Handlers, Instances, nameof(GetConditionFlag)).First();

        /// <inheritdoc/>
        public bool GetChargeControllerEnabled() => (bool)Handlers.Value.Execute(Handlers, Instances, nameof(GetChargeControllerEnabled)).First();

        /// <inheritdoc/>
        public bool GetPrimaryBattery() => (bool)Handlers.Value.Execute(Handlers, Instances, nameof(GetPrimaryBattery)).First();

        /// <inheritdoc/>
        public bool GetAlarmMode() => (bool)Handlers.Value.Execute(Handlers, Instances, nameof(GetAlarmMode)).First();

        /// <inheritdoc/>
        public bool GetChargeMode() => (bool)Handlers.Value.Execute(Handlers, Instances, nameof(GetChargeMode)).First();

        /// <inheritdoc/>
        public bool GetCapacityMode() => (bool)Handlers.Value.Execute(Handlers, Instances, nameof(GetCapacityMode)).First();

        /// <inheritdoc/>
        public UInt32 GetSpecificationInfo() => (UInt32)Handlers.Value.Execute(Handlers, Instances, nameof(GetSpecificationInfo)).First();

        /// <inheritdoc/>
        public int GetRevision() => (Int32)Handlers.Value.Execute(Handlers, Instances, nameof(GetRevision)).First();

        /// <inheritdoc/>
        public int GetVersion() => (Int32)Handlers.Value.Execute(Handlers, Instances, nameof(GetVersion)).First();

        /// <inheritdoc/>
        public int GetVScale() => (Int32)Handlers.Value.Execute(Handlers, Instances, nameof(GetVScale)).First();

        /// <inheritdoc/>
        public int GetIPScale() => (Int32)Handlers.Value.Execute(Handlers, Instances, nameof(GetIPScale)).First();

        /// <inheritdoc/>
        public string GetManufacturerName() => (string)Handlers.Value.Execute(Handlers, Instances, nameof(GetManufacturerName)).First();

        /// <inheritdoc/>
        public string GetDeviceName() => (string)Handlers.Value.Execute(Handlers, Instances, nameof(GetDeviceName)).First();

        /// <inheritdoc/>
        public string GetDeviceChemistry() => (string)Handlers.Value.Execute(Handlers, Instances, nameof(GetDeviceChemistry)).First();

        /// <inheritdoc/>
        public byte[] GetManufacturerData() => (byte[])Handlers.Value.Execute(Handlers, Instances, nameof(GetManufacturerData)).First();

        /// <inheritdoc/>
        public void ControlBatteryAnalytics(AnalyticsCommand cmdCode) => Handlers.Value.Execute(Handlers, Instances, nameof(ControlBatteryAnalytics), cmdCode);

        /// <inheritdoc/>
        public byte[] GetBatteryRawAnalytics() => (byte[])Handlers.Value.Execute(Handlers, Instances, nameof(GetBatteryRawAnalytics)).First();

        /// <inheritdoc/>
        public string GetEppid() => (string)Handlers.Value.Execute(Handlers, Instances, nameof(GetEppid)).First();

        /// <inheritdoc/>
        public string GetStatus() => (string)Handlers.Value.Execute(Handlers, Instances, nameof(GetStatus)).First();

        /// <inheritdoc/>        
        public UInt32 GetMaximumErrorPercentageInBatteryData() => (UInt32)Handlers.Value.Execute(Handlers, Instances, nameof(GetMaximumErrorPercentageInBatteryData)).First();

        /// <inheritdoc/>        
        public UInt32 GetDesignCapacityMultiplier() => (UInt32)Handlers.Value.Execute(Handlers, Instances, nameof(GetDesignCapacityMultiplier)).First();

        /// <inheritdoc/>   
        public bool IsPortableBatteryActive() => (bool)Handlers.Value.Execute(Handlers, Instances, nameof(IsPortableBatteryActive)).First();

        /// <inheritdoc/>
        public int GetChargeRateInmW() => (int)Handlers.Value.Execute(Handlers, Instances, nameof(GetChargeRateInmW)).First();

        /// <inheritdoc/>
        public int GetDischargeRateInmW() => (int)Handlers.Value.Execute(Handlers, Instances, nameof(GetDischargeRateInmW)).First();
    }
}
