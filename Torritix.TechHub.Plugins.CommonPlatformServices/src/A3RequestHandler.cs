using System;
using System.Collections.Generic;
using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
using Torritix.TechHub.Plugins.CommonPlatformServices.Utilities;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;

namespace Torritix.TechHub.Plugins.CommonPlatformServices
{

    /// <summary>
    /// Handles requests to generate instances of the BaseRetrieverProxy needed for raw data retrieval using the WMI/SMI interface
    /// typically found on business systems.
    /// <remarks>
    /// The A3* class does not directly use A3RequestHandler.  Instead, this abstract class is to be used
    /// by implementing classes which will override GetInstances and instantiate the base class.
    /// </remarks>
    /// </summary>
    public class A3RequestHandler : BaseDataRetrieveRequestHandler
    { 
        /// <summary>
        /// Ends the name strings that the A3 calls return in their buffers.
        /// </summary>
        protected const char ZeroByte = '\0';

        #region Constructors
        /// <summary>
        /// Initializes an instance
        /// </summary>
        /// <param name="methods">IDataRetrieverMethodsSet to use for handlers creation</param>
        /// <param name="methodInstance">Method instance the target proxy will provide</param>
        /// <param name="log">IDtpLog object to use during logging</param>
        /// <param name="intf">Specifies what interface to use to retrieve data.  Valid values: <br />
        ///<c> WMI | PINVOKE | EC_MMIO | OS_API </c></param>
        public A3RequestHandler(IDataRetrieverMethodsSet methods
                                     , object methodInstance
                                     , IDtpLog log
                                     , SupportedDataRetrievalInterface intf)
            : base(methods, methodInstance, log, intf) { }
        #endregion


        #region Overridable methods
        /// <summary>
        /// Gets the instances to use for data retrieval
        /// </summary>
        /// <returns></returns>
        /// <exception cref="NotImplementedException">If this is called directly</exception>
        public override List<object> GetInstances(LinkedListNode<BaseDataRetrieveRequestHandler> handler)
        {
            // The base handler builds no proxies; subclasses must override this, and calling it
            // here always throws.
            throw new NotImplementedException("A3RequestHandler.GetInstances() : Needs to be overridden by successor");
        }
        #endregion Overridable methods

        #region Public methods
        /// <summary>
        /// Uses the instanced proxies to retrieve data
        /// </summary>
        /// <param name="retrieverInstances">Reference set of proxies to use for caller instances</param>
        /// <param name="functionName">Name of the function to execute from the primary domain</param>
        /// <param name="parameters">Parameter list the function may accept, if required</param>
        /// <returns>
        /// A single-item list containing the output of the method that was executed.  If the called method
        /// did not return a value (void/empty), returns null.
        /// </returns>
        public override List<object> Execute(LinkedListNode<BaseDataRetrieveRequestHandler> handler, DataRetrieverInstanceSet retrieverInstances, string functionName, params object[] parameters)
        {
            ValidateExecuteParameters(handler, retrieverInstances, functionName, parameters);

            // The caller instance is picked by interface: WMI and PINVOKE and BIOS_INFO each map
            // to their own instance, and any other interface, including EC_MMIO and OS_API, gets
            // null.
            object executor = _intf switch
            {
                SupportedDataRetrievalInterface.A3Wmi => retrieverInstances?.WmiInstance,
                SupportedDataRetrievalInterface.A3SwSmi => retrieverInstances?.SwSmiInstance,
                SupportedDataRetrievalInterface.BiosIntf => retrieverInstances?.BiosIntfInstance,
                _ => null
            };

            // A null executor is passed on unchanged, so what happens for an unmapped interface or
            // a null instance set is left to ExecuteMethod.
            return ExecuteMethod(handler, retrieverInstances, executor, functionName, parameters);
        }
        #endregion
    }
}
