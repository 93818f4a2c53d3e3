using System.Collections.Generic;
using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
using Torritix.TechHub.Plugins.CommonPlatformServices.Utilities;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;

namespace Torritix.TechHub.Plugins.CommonPlatformServices
{

    /// <summary>
    /// Implements A3RequestHandler to retrieve charger instances for both the WMI interface and the BiosInfo interface.
    /// <remarks>
    /// An instance of Esif_a3_CplusPlus.A3 is required for A3Caller, so that is the instance the handler will provide.
    /// </remarks>
    /// </summary>
    public class A3ChargerRequestHandler : A3RequestHandler
    {
        #region Constructors
        /// <summary>
        /// Initializes an instance
        /// </summary>
        /// <param name="methods">IDataRetrieverMethodsSet object to use while creating handlers</param>
        /// <param name="methodInstance">Method instance the target proxy will provide</param>
        /// <param name="log">IDtpLog object to use during logging</param>
        /// <param name="intf">Specifies what interface to use to retrieve data.  Valid values: <br />
        ///<c> WMI | PINVOKE | EC_MMIO | OS_API </c></param>
        public A3ChargerRequestHandler(IDataRetrieverMethodsSet methods
                                       , object methodInstance
                                       , IDtpLog log
                                       , SupportedDataRetrievalInterface intf)
            : base(methods, methodInstance, log, intf) { }
        #endregion

        #region Overridable methods
        /// <summary>
        /// Creates an Instance of ChargerProxy
        /// </summary>
        /// <returns>List of instanced ChargerProxy</returns>
        public override List<object> GetInstances(LinkedListNode<BaseDataRetrieveRequestHandler> handler)
        {
            // Always exactly one charger proxy, with no presence check; unlike the battery
            // proxies, no log is passed.
            return new List<object>() { new ChargerProxy(this._methodsSet, handler) };
        }
        #endregion

    }
}
