/*
 * Exposes one fan's on/off state, speed and sampling settings by forwarding each call to the
 * handler at the supplied linked-list node, together with a set of backend instances built in the
 * constructor. Each call names its operation with nameof, so renaming a method also changes the
 * name the handler receives. Getters return the first item of the handler's result, cast to the
 * method's type, and setters discard the result. The index, type and name given to the constructor
 * are handed to every backend instance, so all of them address the same fan.
 */
namespace Torritix.TechHub.Plugins.CommonPlatformServices
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;
    using System.Runtime.Versioning;
    using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
    using Torritix.TechHub.Plugins.CommonPlatformServices.Utilities;
    using Torritix.TechHub.Sdk.Common.Identifiers;
    using Torritix.TechHub.Sdk.Common.Utilities.Logging;

    /// <summary>
    /// Implements a proxy class that manages access to hardware fans. It provides functionality to retrieve and
    /// control the state, speed, and settings of a fan, using various backend methods such as WMI, Embedded
    /// Controller (EC), and SW SMI. This class is designed to operate in environments with specific OS and hardware
    /// requirements and ensures compatibility through platform-specific attributes where necessary.
    /// </summary>
    [SupportedOSPlatform("windows")]
    public class FanProxy : BaseProxy, IFan
    {
        public int Index { get; }
        public FanType Type { get; }
        public string Name { get; }
        public ItemId ItemId { get; }

        /// <summary>
        /// Three backends share the A3CallerFan type and differ only in the caller taken from
        /// methodSet; the EC MMIO slot uses EcMmioFan instead.
        /// </summary>
        public FanProxy(
            int index,
            FanType fanType,
            string name,
            ItemId itemId,
            IDataRetrieverMethodsSet methodSet,
            LinkedListNode<BaseDataRetrieveRequestHandler> handlers,
            IDtpLog log) : base(new DataRetrieverInstanceSet
                               {
                                   WmiInstance = new A3CallerFan(index, fanType, name, methodSet.WmiCaller, log),
                                   SwSmiInstance = new A3CallerFan(index, fanType, name, methodSet.SwSmiCaller, log),
                                   BiosIntfInstance = new A3CallerFan(index, fanType, name, methodSet.BiosIntfCaller, log),
                                   ECMmioInstance = new EcMmioFan(index, fanType, name, methodSet.EcMmioCaller, log)
                               }, handlers)
        {
            Index = index;
            Type = fanType;
            Name = name;
            ItemId = itemId;
            // The EC RAM accessor is attached after base construction, and anything it throws is
            // caught, so the proxy is still built, just without that backend.
            try
            {
                SetEcRamAccessInstance(new EcRamAccessFan(methodSet.EcRamAccessor, index, log));
            }
            catch (Exception ex)
            {
                // With a null log the failure is dropped without any record.
                log?.Info("Could not assign ECIO instance").Debug(ex);
            }
        }

        public FanState GetCurrentState()
        {
            // First throws InvalidOperationException if the handler returns no items, and the
            // unboxing cast throws InvalidCastException if the first item is not a FanState.
            return (FanState)Handlers.Value.Execute(Handlers, Instances, nameof(GetCurrentState)).First();
        }

        public void SetCurrentState(FanState fanState)
        {
            Handlers.Value.Execute(Handlers, Instances, nameof(SetCurrentState), fanState);
        }

        public int? GetCurrentSpeed()
        {
            // Casting to int? turns a null first item into null instead of throwing.
            return (int?)Handlers.Value.Execute(Handlers, Instances, nameof(GetCurrentSpeed)).First();
        }

        public int? GetNominalSpeed(FanState fanState)
        {
            // fanState follows the operation name as an argument, so the handler can pick the
            // nominal speed for that state.
            return (int?)Handlers.Value.Execute(Handlers, Instances, nameof(GetNominalSpeed), fanState).First();
        }

        public int? GetSpeedTolerance(FanState fanState)
        {
            return (int?)Handlers.Value.Execute(Handlers, Instances, nameof(GetSpeedTolerance), fanState).First();
        }

        public int? GetNumberValidSamples()
        {
            return (int?)Handlers.Value.Execute(Handlers, Instances, nameof(GetNumberValidSamples)).First();
        }

        public int? GetNumberSamplingIntervals()
        {
            return (int?)Handlers.Value.Execute(Handlers, Instances, nameof(GetNumberSamplingIntervals)).First();
        }
    }
}
