/*
 * Returns the adaptor ID and design power by passing each method's name to Execute on the handler
 * at the given linked-list node, along with WMI and software SMI instances, then casting the first
 * returned object to UInt16.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Versioning;

using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
using Torritix.TechHub.Plugins.CommonPlatformServices.Utilities;

namespace Torritix.TechHub.Plugins.CommonPlatformServices
{    
    [SupportedOSPlatform("windows")]
    public class AdaptorProxy : BaseProxy, IAdaptor
    {
        /// <summary>
        /// Both instances are A3CallerAdaptor objects, each wrapping a different caller from the
        /// one method set.
        /// </summary>
        public AdaptorProxy(IDataRetrieverMethodsSet methodSet, LinkedListNode<BaseDataRetrieveRequestHandler> handlers) :
            base(new DataRetrieverInstanceSet()
            {
                WmiInstance = new A3CallerAdaptor(methodSet.WmiCaller),
                SwSmiInstance = new A3CallerAdaptor(methodSet.SwSmiCaller)
            }, handlers)
        {
        }

        ///<inheritdoc/>
        public UInt16 GetId() => (UInt16)Handlers.Value.Execute(Handlers, Instances, nameof(GetId)).First();

        ///<inheritdoc/>
        public UInt16 GetDesignPower() => (UInt16)Handlers.Value.Execute(Handlers, Instances, nameof(GetDesignPower)).First();
    }
}
