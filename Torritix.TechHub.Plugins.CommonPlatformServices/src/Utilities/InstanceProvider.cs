/*
 * Runs a chain of data retrieval handlers and collects the objects they return. GetInstances
 * either starts at the first node of the whole handler list (ByPriority) or builds a one-node list
 * around a single matching handler. It then calls Execute on that node, passing the node itself.
 * Any failure is logged and an empty list is returned. The one exception is when the constructor
 * flag is set and the failure is a DtpException: that one is rethrown to the caller.
 */
using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Torritix.TechHub.Sdk.Exceptions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Versioning;

namespace Torritix.TechHub.Plugins.CommonPlatformServices.Utilities
{
    /// <summary>
    /// Contains the instance provider mechanism
    /// </summary>
    [SupportedOSPlatform("windows")]
    public class InstanceProvider
    {
        /// <summary>
        /// Holds the list passed to the constructor as is, not a copy; Handlers returns this same
        /// instance, so changes callers make to it affect later GetInstances calls.
        /// </summary>
        private readonly LinkedList<BaseDataRetrieveRequestHandler> _handlers;

        /// <summary>
        /// Gets the handlers collection from the provider.
        /// </summary>
        public LinkedList<BaseDataRetrieveRequestHandler> Handlers { get => _handlers; }

        /// <summary>
        /// Constructor to hold the specified handlers.
        /// </summary>
        /// <param name="handlers">The handlers to use.</param>
        public InstanceProvider(LinkedList<BaseDataRetrieveRequestHandler> handlers, IDtpLog log, bool throwDtpExWhileGetInstance = false)
        {
            _log = log;
            _debugEx = new DebugEx(_log);
            _handlers = handlers;
            // When true, a DtpException raised during GetInstances propagates instead of being
            // logged and swallowed.
            _throwDtpExWhileGetInstance = throwDtpExWhileGetInstance;
        }

        readonly DebugEx _debugEx;
        readonly IDtpLog _log;
        readonly bool _throwDtpExWhileGetInstance;

        /// <summary>
        /// The friendly mechanism to invoke handlers
        /// </summary>
        /// <remarks>Does everything needed to prepare, instantiate, walk and (optionally) shut down the handlers</remarks>
        public List<object> GetInstances(SupportedDataRetrievalInterface designatedInterface = SupportedDataRetrievalInterface.ByPriority)
        {
            List<object> implementations = [];

            try
            {
                // For any interface other than ByPriority, picks the first handler whose _intf
                // matches. Wrapping it in a one-node list means Execute has no next node to fall
                // back to. If nothing matches, NotImplementedException is thrown and the catch
                // below turns it into an empty result.
                var lst = designatedInterface == SupportedDataRetrievalInterface.ByPriority
                            ? Handlers
                            : new LinkedList<BaseDataRetrieveRequestHandler>([Handlers.Where(h => h._intf == designatedInterface).FirstOrDefault() ?? throw new NotImplementedException($"{designatedInterface} is not in the handler's retrieval method lists")]); // Singleton collection

                // Execute receives its own node so it can walk on to later nodes; an empty handler
                // list makes First null, and the resulting exception is caught below.
                var node = lst.First;
                implementations = node.Value.Execute(node, null, functionName: nameof(GetInstances));
            }
            catch (Exception ex) when (!_throwDtpExWhileGetInstance || ex is not DtpException)
            {
                _log?.Error($"Unable to enumerate instances");
                if (designatedInterface != SupportedDataRetrievalInterface.ByPriority)
                {
                    _log?.Error($"By interface {designatedInterface}");
                }
                _log?.Debug($"{nameof(GetInstances)} - Unexpected error: \"{ex}\".");
            }

            // Empty whenever an exception was caught, since the assignment above never completed.
            return implementations;
        }
    }
}
