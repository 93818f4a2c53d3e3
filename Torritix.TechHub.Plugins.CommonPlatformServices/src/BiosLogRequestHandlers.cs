using System.Collections.Generic;
using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
using Torritix.TechHub.Plugins.CommonPlatformServices.Utilities;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;

namespace Torritix.TechHub.Plugins.CommonPlatformServices
{
    /// <summary>
    /// Implements A3RequestHandler to retrieve BIOS log instances.
    /// <remarks>
    /// An instance of Esif_a3_CplusPlus.A3 is required for A3Caller, so that is the instance
    /// the handler will provide.
    /// </remarks>
    /// </summary>
    public class A3BiosLogRequestHandler : A3RequestHandler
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
        public A3BiosLogRequestHandler(IDataRetrieverMethodsSet methods
                                     , object methodInstance
                                     , IDtpLog log
                                     , SupportedDataRetrievalInterface intf)
            : base(methods, methodInstance, log, intf) { }
        #endregion

        #region Overridable methods
        //? "<summary>
        //? Creates an instance of BiosLogProxy
        //? </summary>
        //? <returns>List of one BiosLogProxy</returns>"
        public override List<object> GetInstances(LinkedListNode<BaseDataRetrieveRequestHandler> handler)
        {
            // Always exactly one proxy; no probe is made to check that a BIOS log exists.
            return new List<object> { new BiosLogProxy(this._methodsSet, handler, _log) };
        }
        #endregion Overridable methods
    }

    /// <summary>
    /// Handles BIOS log requests over the EC MMIO interface, whatever interface value is passed to
    /// the constructor.
    /// </summary>
    public class EcMmioBiosLogRequestHandler : BaseDataRetrieveRequestHandler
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
        public EcMmioBiosLogRequestHandler(IDataRetrieverMethodsSet methods
                                     , object methodInstance
                                     , IDtpLog log
                                     , SupportedDataRetrievalInterface intf)
            : base(methods, methodInstance, log, intf) { }
        #endregion

        #region Overridable methods
        /// <summary>
        /// <inheritdoc/>
        /// </summary>
        /// <returns></returns>
        public override List<object> Execute(LinkedListNode<BaseDataRetrieveRequestHandler> handler, DataRetrieverInstanceSet retrieverInstances, string functionName, params object[] parameters)
        {
            ValidateExecuteParameters(handler, retrieverInstances, functionName, parameters);

            // Always routes to the EC MMIO instance, whatever interface was given.
            return ExecuteMethod(handler, retrieverInstances, retrieverInstances?.ECMmioInstance, functionName, parameters);
        }

        /// <summary>
        /// Creates an instance of BiosLogProxy
        /// </summary>
        /// <returns>List of one BiosLogProxy</returns>
        public override List<object> GetInstances(LinkedListNode<BaseDataRetrieveRequestHandler> handler)
        {
            // Builds the same single BiosLogProxy as the A3 handler; only Execute's instance
            // choice differs.
            return new List<object> { new BiosLogProxy(this._methodsSet, handler, _log) };
        }
        #endregion
    }
}
