using System;
using System.Collections.Generic;
using System.Runtime.Versioning;
using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
using Torritix.TechHub.Plugins.CommonPlatformServices.Utilities;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Torritix.TechHub.Sdk.Exceptions;
using static Torritix.TechHub.Plugins.CommonPlatformServices.BatteryProxy;

namespace Torritix.TechHub.Plugins.CommonPlatformServices
{
    /// <summary>
    /// Handles requests to generate instances of the BaseRetrieverProxy needed for raw data retrieval using the EC RAM access interface.
    /// <remarks>
    /// This class is to be used by implementing classes which will override GetInstances.
    /// </remarks>
    /// </summary>
    [SupportedOSPlatform("windows")]
    public class ECRamAccessRequestHandler : BaseDataRetrieveRequestHandler
    {

        #region Constructors
        /// <summary>
        /// Initializes an instance
        /// </summary>
        /// <param name="methods">IDataRetrieverMethodsSet to use for handlers creation</param>
        /// <param name="log">IDtpLog object to use during logging</param>
        public ECRamAccessRequestHandler(IDataRetrieverMethodsSet methods, IDtpLog log)
            : base(methods, methods.EcRamAccessor, log, SupportedDataRetrievalInterface.EcIo)
        { }
        #endregion


        #region Overridable methods
        /// <summary>
        /// Gets the instances to use for data retrieval
        /// </summary>
        /// <returns></returns>
        /// <exception cref="NotImplementedException">If this is called directly</exception>
        public override List<object> GetInstances(LinkedListNode<BaseDataRetrieveRequestHandler> handler)
        {
            // Subclasses must supply the proxies; calling this directly always throws.
            throw new NotImplementedException("ECRamAccessRequestHandler.GetInstances() : Needs to be overridden by successor");
        }
        #endregion Overridable methods

        #region Public methods
        /// <summary>
        /// <inheritdoc/>
        /// </summary>
        /// <param name="retrieverInstances"><inheritdoc/></param>
        /// <param name="functionName"><inheritdoc/></param>
        /// <param name="parameters"><inheritdoc/></param>
        /// <returns></returns>
        public override List<object> Execute(LinkedListNode<BaseDataRetrieveRequestHandler> handler, DataRetrieverInstanceSet retrieverInstances, string functionName, params object[] parameters)
        {
            ValidateExecuteParameters(handler, retrieverInstances, functionName, parameters);

            // Always routes to the EC RAM access instance, regardless of the interface the
            // subclass names.
            return ExecuteMethod(handler, retrieverInstances, retrieverInstances?.EcRamAccessInstance, functionName, parameters);
        }
        #endregion
    }
}
