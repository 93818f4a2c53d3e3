#pragma warning disable CA1416 // Validate platform compatibility
using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
using Torritix.TechHub.Plugins.CommonPlatformServices.Utilities;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Versioning;

namespace Torritix.TechHub.Plugins.CommonPlatformServices
{
    [SupportedOSPlatform("windows")]
    public class ThermalProxy : BaseProxy, IThermal
    {
        public int Index { get; }

        public ThermalType Type { get; }

        public string Name { get; }

        public ThermalProxy(int index, ThermalType thermalType, string name, IDataRetrieverMethodsSet methodSet, LinkedListNode<BaseDataRetrieveRequestHandler> handlers, IDtpLog? log) :
            base(new DataRetrieverInstanceSet()
            {
                WmiInstance = new A3CallerThermal(index, thermalType, name, methodSet.WmiCaller, log),
                SwSmiInstance = new A3CallerThermal(index, thermalType, name, methodSet.SwSmiCaller, log),
                BiosIntfInstance = new A3CallerThermal(index, thermalType, name, methodSet.BiosIntfCaller, log),
                ECMmioInstance = new EcMmioThermal(index, thermalType, name, methodSet.EcMmioCaller, log),
            }, handlers)
        {
            Index = index;
            Type = thermalType;
            Name = name;

            try
            {
                // Set after the base constructor so that a failure building the EC RAM accessor is
                // only logged. The proxy keeps its other four instances.
                SetEcRamAccessInstance(new EcRamAccessThermal(methodSet.EcRamAccessor, index, log));
            }
            catch (Exception ex)
            {
                log?.Info("Could not assign ECIO instance").Debug(ex); ;
            }
        }

        /// <summary>
        /// The as-casts give null on a null or mismatched result, unlike SocPowerProxy's direct
        /// casts. First still throws if the chain returns nothing.
        /// </summary>
        public TemperatureInfo? GetCurrentTemperatureReading() => Handlers.Value.Execute(Handlers, Instances, nameof(GetCurrentTemperatureReading)).First() as TemperatureInfo?;

        public int? ReadTemperatureZone() => Handlers.Value.Execute(Handlers, Instances, nameof(ReadTemperatureZone)).First() as int?;

        /// <summary>
        /// The command is passed to the chain as an argument, and the chain's result is discarded.
        /// </summary>
        public void ControlTemperatureZoneReadings(ZoneCommand command) => Handlers.Value.Execute(Handlers, Instances, nameof(ControlTemperatureZoneReadings), command);
    }
}
