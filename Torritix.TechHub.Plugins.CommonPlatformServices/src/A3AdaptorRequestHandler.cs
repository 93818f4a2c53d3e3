using System.Collections.Generic;
using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
using Torritix.TechHub.Plugins.CommonPlatformServices.Utilities;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;

namespace Torritix.TechHub.Plugins.CommonPlatformServices
{
    /// <summary>
    /// Handles requests to generate instances of the DataRetrieverProxy needed for raw data retrieval.
    /// <remarks>
    /// An instance of this subclass is for instantiating an AdaptorProxy to be used for data retrieval.
    /// </remarks>
    /// </summary>
	public class A3AdaptorRequestHandler : A3RequestHandler
	{

        #region Constructors
        /// <summary>
        /// Initializes an instance
        /// </summary>
        /// <param name="methods">IDataRetrieverMethodsSet object to use within this handler</param>
        /// <param name="methodInstance">Method instance the target proxy will provide</param>
        /// <param name="log">IDtpLog to provide</param>
        /// <param name="intf">Specifies what interface to use to retrieve data.  Valid values: <br />
        ///<c> WMI | PINVOKE | EC_MMIO | OS_API </c></param>
        public A3AdaptorRequestHandler(IDataRetrieverMethodsSet methods
                                     , object methodInstance
                                     , IDtpLog log
                                     , SupportedDataRetrievalInterface intf)
            : base(methods, methodInstance, log, intf) { }
        #endregion

        #region Overridable methods
        /// <summary>
        /// Gets the instances to use for data retrieval
        /// </summary>
        /// <returns>List of 1 AdaptorProxy</returns>
        public override List<object> GetInstances(LinkedListNode<BaseDataRetrieveRequestHandler> handler)
        {
            // Every call hands back exactly one new AdaptorProxy, which shares this handler's
            // methods set and the given list node.
            return new List<object>() { new AdaptorProxy(this._methodsSet, handler) };
        }
        #endregion
	}
}
