/*
 * Reads charger data: status bits, ID, design voltage, current and power, manufacture date, serial
 * number, PSID validity and AC presence. Each method passes its own name and the instance set to
 * Execute on the handler at the given linked-list node. It then casts the first returned object to
 * its declared type. A boxed value of another type throws InvalidCastException, and an empty
 * result makes First throw InvalidOperationException.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Versioning;

using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
using Torritix.TechHub.Plugins.CommonPlatformServices.Utilities;

namespace Torritix.TechHub.Plugins.CommonPlatformServices
{
    [SupportedOSPlatform("windows")]
    public class ChargerProxy : BaseProxy, ICharger
    {
        /// <summary>
        /// Unlike AdaptorProxy and BiosLogProxy, this set also fills BiosIntfInstance. All three
        /// are A3CallerCharger objects over the matching callers from the method set, and BaseProxy
        /// keeps the set for every later call.
        /// </summary>
        public ChargerProxy(IDataRetrieverMethodsSet methodSet, LinkedListNode<BaseDataRetrieveRequestHandler> handlers) :
            base(new DataRetrieverInstanceSet()
            {
                WmiInstance = new A3CallerCharger(methodSet.WmiCaller),
                SwSmiInstance = new A3CallerCharger(methodSet.SwSmiCaller),
                BiosIntfInstance = new A3CallerCharger(methodSet.BiosIntfCaller)
            }, handlers)
        {
        }

        /// <inheritdoc/>
        public BitArray GetStatus() => (BitArray)Handlers.Value.Execute(Handlers, Instances, nameof(GetStatus)).First();

        /// <inheritdoc/>
        public int GetId() => (int)Handlers.Value.Execute(Handlers, Instances, nameof(GetId)).First();

        /// <inheritdoc/>
        public int GetDesignVoltage() => (int)Handlers.Value.Execute(Handlers, Instances, nameof(GetDesignVoltage)).First();

        /// <inheritdoc/>
        public int GetDesignCurrent() => (int)Handlers.Value.Execute(Handlers, Instances, nameof(GetDesignCurrent)).First();

        /// <inheritdoc/>
        public int GetDesignPowerDynamic() => (int)Handlers.Value.Execute(Handlers, Instances, nameof(GetDesignPowerDynamic)).First();

        /// <inheritdoc/>
        public DateTime GetManufactureDate() => (DateTime)Handlers.Value.Execute(Handlers, Instances, nameof(GetManufactureDate)).First();

        /// <inheritdoc/>
        public int GetSerialNumber() => (int)Handlers.Value.Execute(Handlers, Instances, nameof(GetSerialNumber)).First();

        /// <inheritdoc/>
        public int GetDesignPowerStatic() => (int)Handlers.Value.Execute(Handlers, Instances, nameof(GetDesignPowerStatic)).First();

        /// <inheritdoc/>
        public bool IsPsidValid() => (bool)Handlers.Value.Execute(Handlers, Instances, nameof(IsPsidValid)).First();

        /// <inheritdoc/>
        public bool GetAcPresent() => (bool)Handlers.Value.Execute(Handlers, Instances, nameof(GetAcPresent)).First();
    }    
}
