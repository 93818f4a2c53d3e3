using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
using Torritix.TechHub.Plugins.CommonPlatformServices.Proxies;
using Torritix.TechHub.Plugins.CommonPlatformServices.Utilities;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using System.Collections.Generic;
using System.Linq;

namespace Torritix.TechHub.Plugins.CommonPlatformServices.Handlers
{
    /// <summary>
    /// Soc thermal methods handler specific for ipf device
    /// </summary>
    public class IpfSocThermalRequestHandler : BaseSocThermalRequestHandler
    {
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="methods">retriever methods set</param>
        /// <param name="methodInstance">In case the method is non-static one, pass the instance</param>
        /// <param name="log">log service</param>
        /// <param name="intf">supported interface</param>
        public IpfSocThermalRequestHandler(IDataRetrieverMethodsSet methods, object methodInstance, IDtpLog log, SupportedDataRetrievalInterface intf) :
            base(methods, methodInstance, log, intf, instanceSet => instanceSet?.IpfInstance)
        { }
    }
    /// <summary>
    /// Soc thermal methods handler specific for msr device
    /// </summary>
    public class MsrSocThermalRequestHandler : BaseSocThermalRequestHandler
    {
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="methods">retriever methods set</param>
        /// <param name="methodInstance">In case the method is non-static one, pass the instance</param>
        /// <param name="log">log service</param>
        /// <param name="intf">supported interface</param>
        public MsrSocThermalRequestHandler(IDataRetrieverMethodsSet methods, object methodInstance, IDtpLog log, SupportedDataRetrievalInterface intf) :
            base(methods, methodInstance, log, intf, instanceSet => instanceSet?.MsrTappInstance)
        { }
    }
    /// <summary>
    /// Soc thermal methods handler specific for cpu mmio device
    /// </summary>
    public class CpuMmioSocThermalRequestHandler : BaseSocThermalRequestHandler
    {
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="methods">retriever methods set</param>
        /// <param name="methodInstance">In case the method is non-static one, pass the instance</param>
        /// <param name="log">log service</param>
        /// <param name="intf">supported interface</param>
        public CpuMmioSocThermalRequestHandler(IDataRetrieverMethodsSet methods, object methodInstance, IDtpLog log, SupportedDataRetrievalInterface intf) :
            base(methods, methodInstance, log, intf, instanceSet => instanceSet?.CpuMmioTappInstance)
        { }
    }

    /// <summary>
    /// Base class of soc thermal methods handler
    /// </summary>
    public class BaseSocThermalRequestHandler : BaseDataRetrieveRequestHandler
    {
        /// <summary>
        /// Picks the device instance this handler works on from the shared instance set. Each
        /// subclass supplies its own selector.
        /// </summary>
        private readonly System.Func<DataRetrieverInstanceSet, object> _instanceSelector;

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="methods">retriever methods set</param>
        /// <param name="methodInstance">In case the method is non-static one, pass the instance</param>
        /// <param name="log">logging service</param>
        /// <param name="intf">supported retrieval Interface</param>
        /// <param name="instanceSelector">method to select specific instance from the set</param>
        public BaseSocThermalRequestHandler(IDataRetrieverMethodsSet methods, object methodInstance, IDtpLog log, SupportedDataRetrievalInterface intf, System.Func<DataRetrieverInstanceSet, object> instanceSelector) : base(methods, methodInstance, log, intf)
        {
            _instanceSelector = instanceSelector;
        }

        /// <summary>
        /// handle the given request
        /// </summary>
        /// <param name="handler">I'm Requesting Handler</param>
        /// <param name="retrieverInstances">Retriver Instance Set</param>
        /// <param name="functionName">what function I'm asking for</param>
        /// <param name="parameters">parameters</param>
        public override List<object> Execute(System.Collections.Generic.LinkedListNode<BaseDataRetrieveRequestHandler> handler, DataRetrieverInstanceSet retrieverInstances, string functionName, params object[] parameters)
        {
            // Checked before selecting the instance, so bad arguments fail before any device
            // access.
            ValidateExecuteParameters(handler, retrieverInstances, functionName, parameters);
            // The selector returns null when the instance set is null, so ExecuteMethod may get a
            // null device instance.
            return ExecuteMethod(handler, retrieverInstances, _instanceSelector.Invoke(retrieverInstances), functionName, parameters);
        }

        /// <summary>
        /// get all available instances
        /// </summary>
        /// <param name="handler">I'm Requesting Handler</param>
        public override List<object> GetInstances(LinkedListNode<BaseDataRetrieveRequestHandler> handler)
        {
            // Makes one SocThermalProxy per socket id from all processor affinities. Each proxy
            // keeps this chain node, so its calls start from this handler.
            return ProcessorAffinity.GetAllProcessorAffinities(_log).GroupBy(p => p.SocketId).Select(g => new 
									Torritix.TechHub.Plugins.CommonPlatformServices.Proxies.SocThermalProxy(g.Key, _methodsSet, handler, _log, g)).Cast<object>().ToList();
        }
    }
}
