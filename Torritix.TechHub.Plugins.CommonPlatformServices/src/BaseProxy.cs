using System.Collections.Generic;
using System.Runtime.Versioning;
using Torritix.TechHub.Plugins.CommonPlatformServices.Utilities;

namespace Torritix.TechHub.Plugins.CommonPlatformServices
{
    /// <summary>
    /// Creates the instance for each communication method for data retrieving
    /// </summary>
    [SupportedOSPlatform("windows")]
    public class BaseProxy
    {
        /// <summary>
        /// Holds one object per access method; handlers in the chain pick the one that matches
        /// their method.
        /// </summary>
        protected DataRetrieverInstanceSet Instances { get; private set; }
        /// <summary>
        /// The current node of the chain, so a handler can move on to Next when its access method
        /// fails.
        /// </summary>
        protected LinkedListNode<BaseDataRetrieveRequestHandler> Handlers { get; private set; }

        /// <summary>
        /// The instance set is shared by reference, so the setters below change what every later
        /// request uses.
        /// </summary>
        public BaseProxy(DataRetrieverInstanceSet instances, LinkedListNode<BaseDataRetrieveRequestHandler> handlers)
        {
            Instances = instances;
            Handlers = handlers;
        }

        /// <summary>
        /// Set the instance for EC RAM access request
        /// </summary>
        protected void SetEcRamAccessInstance(object instance)
        {
            Instances.EcRamAccessInstance = instance;
        }

        /// <summary>
        /// Set the instance for A3 WMI access request
        /// </summary>
        protected void SetA3WmiInstance(object instance)
        {
            Instances.WmiInstance = instance;
        }

        /// <summary>
        /// Set the instance for A3 Software SMI access request
        /// </summary>
        protected void SetA3SwSmiInstance(object instance)
        {
            Instances.SwSmiInstance = instance;
        }

        /// <summary>
        /// Set the instance for OS API access request
        /// </summary>
        protected void SetOsApiInstance(object instance)
        {
            Instances.OsApiInstance = instance;
        }
    }
}
