/*
 * Routes a named data-retrieval call along a linked list of handlers, each holding one retrieval
 * interface and a retriever object. ExecuteMethod holds the routing shared by handlers: when the
 * handler's interface is supported it runs the named method by reflection on the given instance,
 * and otherwise it hands the request to the next node's Execute. Support is probed lazily through
 * a helper kept in a static field, which every constructor replaces, so the probe uses the SwSmi
 * caller of the most recently built handler. GetInstances skips reflection and goes to the
 * abstract override instead.
 */
namespace Torritix.TechHub.Plugins.CommonPlatformServices.Utilities
{
    using System;
    using System.Collections.Generic;
    using System.Reflection;
    using System.Runtime.Versioning;
    using Torritix.TechHub.Plugins.CommonPlatformServices.Exceptions;
    using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
    using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
    using Torritix.TechHub.Sdk.Common.Utilities.Logging;
    using Torritix.TechHub.Sdk.Exceptions;

    /// <summary>
    /// The attribute marks the class as Windows-only for platform-compatibility analysis, so
    /// callers on other platforms get analyzer warnings.
    /// </summary>
    [SupportedOSPlatform("windows")]
    public abstract class BaseDataRetrieveRequestHandler
    {
        private const string ErrorMessage = "Failure during BaseDataRetrieveRequestHandler";
        /// <summary>
        /// This field is static but reassigned by every constructor, so all handlers share
        /// whichever SwSmi caller was built last.
        /// </summary>
        private static SupportedInterfaceHelper? _interfaceHelper;

        protected readonly object RetrieverInstance;
        protected readonly IDataRetrieverMethodsSet _methodsSet;
        protected readonly IDtpLog _log;
        /// <summary>
        /// The field is internal and not readonly, so code in the same assembly can swap the cached
        /// answer. With the default Lazy mode, concurrent first reads run the probe only once.
        /// </summary>
        internal Lazy<bool> _isSupported;
        protected readonly DebugEx _debugEx;

        /// <summary>
        /// This is the interface value handed to the support probe. It is also exposed through
        /// RetrievalInterface.
        /// </summary>
        internal readonly SupportedDataRetrievalInterface _intf;

        public SupportedDataRetrievalInterface RetrievalInterface
        {
            get { return _intf; }
        }

        /// <summary>
        /// methods.SwSmiCaller is read without a null check, so a null methods set fails here
        /// rather than later.
        /// </summary>
        public BaseDataRetrieveRequestHandler(IDataRetrieverMethodsSet methods, object methodInstance, IDtpLog log, SupportedDataRetrievalInterface intf)
        {
            _log = log;
            _debugEx = new DebugEx(_log);
            RetrieverInstance = methodInstance;
            _methodsSet = methods;
            _intf = intf;
            // The lambda below reads the static helper only when it is first evaluated, not now. A
            // handler built earlier can therefore probe through a caller that was assigned
            // afterwards.
            _interfaceHelper = new SupportedInterfaceHelper(methods.SwSmiCaller, log);
            // Lazy delays the support probe until first use, because the probe itself issues an
            // SMI.
            _isSupported = new Lazy<bool>(() => this.IsSupported(intf));
        }

        /// <summary>
        /// Implementations get their own node so that they can forward the request to handler.Next.
        /// </summary>
        public abstract List<object> Execute(LinkedListNode<BaseDataRetrieveRequestHandler> handler, DataRetrieverInstanceSet retrieverInstances, string functionName, params object[] parameters);

        public abstract List<object> GetInstances(LinkedListNode<BaseDataRetrieveRequestHandler> handler);

        /// <summary>
        /// A chain of responsibility: an unsupported interface, a missing instance, or a method
        /// that throws NotImplementedException or RetrievalMethodNullResultException passes the
        /// request to handler.Next; the end of the chain throws NotImplementedException.
        /// </summary>
        protected List<object> ExecuteMethod(LinkedListNode<BaseDataRetrieveRequestHandler> handler, DataRetrieverInstanceSet retrieverInstances, object retrieverInstance, string functionName, params object[] parameters)
        {
            // The first read of Value runs the probe. A false result forwards the call with its
            // name and parameters unchanged.
            if (!_isSupported.Value)
            {
                if (handler.Next == null)
                {
                    this._log.Error(ErrorMessage).Debug($"{functionName} cannot find a supported request handler");
                    throw new NotImplementedException();
                }

                // The next node itself is passed on, so the receiver can keep walking the list.
                return handler.Next.Value.Execute(handler.Next, retrieverInstances, functionName, parameters);
            }
            else
            {
                // GetInstances is handled by the override and not through reflection, so
                // retrieverInstance may be null on this path.
                if (functionName == "GetInstances")
                {
                    try
                    {
                        // Any exception other than RetrievalMethodNullResultException reaches the
                        // caller without the next handler being tried.
                        return this.GetInstances(handler);
                    }
                    catch (RetrievalMethodNullResultException e)
                    {
                        this._log.Info($"Exception caught {e} for instance {handler.Value}");
                    }

                    // Control reaches this point only after GetInstances threw
                    // RetrievalMethodNullResultException.
                    if (handler.Next == null)
                    {
                        this._log.Error(ErrorMessage).Debug($"{functionName} cannot find a supported request handler");
                        throw new NotImplementedException();
                    }

                    return handler.Next.Value.Execute(handler.Next, retrieverInstances, functionName, parameters);
                }
                else
                {
                    if (retrieverInstance == null)
                    {
                        if (handler.Next != null)
                        {
                            return handler.Next.Value.Execute(handler.Next, retrieverInstances, functionName, parameters);
                        }
                        else
                        {
                            this._log.Error(ErrorMessage).Debug($"{functionName} cannot find a supported request handler");
                            throw new NotImplementedException();
                        }
                    }
                    else
                    {
                        // Reflection uses the runtime type, so public methods declared on a
                        // derived retriever are found.
                        var type = retrieverInstance.GetType();
                        // GetMethod throws AmbiguousMatchException when overloads exist, and it
                        // looks up only public methods.
                        var methodInfo = type.GetMethod(functionName);
                        // A missing method ends the request at once, unlike a missing instance,
                        // which is forwarded.
                        if (methodInfo == null)
                        {
                            this._log.Error(ErrorMessage).Debug($"{functionName} cannot be found.");
                            throw new NotImplementedException();
                        }

                        // If the parameter count or types do not match, Invoke throws
                        // TargetParameterCountException or ArgumentException. These are not
                        // TargetInvocationException, so they escape both catch clauses below.
                        try
                        {
                            // The result is always a single-element list, even when the method
                            // returns null or is void.
                            List<object> rtnList = new List<object>()
                            {
                                methodInfo.Invoke(retrieverInstance, parameters.Length == 0 ? null : parameters),
                            };

                            // The logged names can differ, because the invoked instance comes from
                            // the caller while RetrieverInstance belongs to this handler.
                            this._log.Info($"{nameof(this.ExecuteMethod)} : {type.Name} : {this.RetrieverInstance?.GetType().Name} : {functionName}");
                            return rtnList;
                        }
                        catch (TargetInvocationException e) when (e.InnerException is NotImplementedException or RetrievalMethodNullResultException)
                        {
                            // For example, a retriever method that throws NotImplementedException
                            // is wrapped by Invoke in TargetInvocationException. It matches this
                            // filter, and the next handler is tried.
                            this._log.Debug($"{type.Name} : {this.RetrieverInstance?.GetType().Name} : {functionName} : {e.InnerException.Message}");
                            if (handler.Next == null)
                            {
                                this._log.Error(ErrorMessage).Debug($"{functionName} cannot find a supported request handler");
                                throw new NotImplementedException();
                            }

                            return handler.Next.Value.Execute(handler.Next, retrieverInstances, functionName, parameters);
                        }
                        catch (TargetInvocationException e)
                        {
                            // Any other failure inside the invoked method is unwrapped and
                            // rethrown as DtpException, which keeps the original as its inner
                            // exception.
                            throw new DtpException(e.InnerException.Message, e.InnerException);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Calling this directly bypasses the Lazy cache held in _isSupported.
        /// </summary>
        public bool IsSupported(SupportedDataRetrievalInterface intf)
        {
            return _interfaceHelper.IsSupported(intf);
        }

        protected void ValidateExecuteParameters(LinkedListNode<BaseDataRetrieveRequestHandler> handler, DataRetrieverInstanceSet retrieverInstances, string functionName, params object[] parameters)
        {
            ArgumentNullException.ThrowIfNull(handler, nameof(handler));
            ArgumentNullException.ThrowIfNull(functionName, nameof(functionName));

            // Only GetInstances may omit the instance set, since it never reads it.
            if (functionName != "GetInstances")
            {
                ArgumentNullException.ThrowIfNull(retrieverInstances, nameof(retrieverInstances));
            }
        }
    }
}
