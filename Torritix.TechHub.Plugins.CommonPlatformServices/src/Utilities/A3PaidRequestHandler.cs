/*
 * Exposes the paid A3 functions as one PaidProxy built from the shared method set, handler node
 * and log. No hardware is probed, so enumeration returns exactly one item.
 */
using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using System.Runtime.Versioning;

namespace Torritix.TechHub.Plugins.CommonPlatformServices.Utilities;

[SupportedOSPlatform("windows")]
public class A3PaidRequestHandler : A3RequestHandler
{
    public A3PaidRequestHandler(IDataRetrieverMethodsSet methods, object methodInstance, IDtpLog log, SupportedDataRetrievalInterface intf)
        : base(methods, methodInstance, log, intf)
    {
    }

    public override List<object> GetInstances(LinkedListNode<BaseDataRetrieveRequestHandler> handler)
    {
        return [new PaidProxy(_methodsSet, handler, _log)];
    }
}
