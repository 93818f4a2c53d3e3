/*
 * Exposes the LCD through the A3 call path as one LcdProxy built from the shared method set and
 * handler node. No hardware is probed, so enumeration returns exactly one item.
 */
using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using System.Runtime.Versioning;

namespace Torritix.TechHub.Plugins.CommonPlatformServices.Utilities;

[SupportedOSPlatform("windows")]
public class A3LcdRequestHandler : A3RequestHandler
{
    public A3LcdRequestHandler(IDataRetrieverMethodsSet methods, object methodInstance, IDtpLog log,
        SupportedDataRetrievalInterface intf) : base(methods, methodInstance, log, intf)
    {
    }

    public override List<object> GetInstances(LinkedListNode<BaseDataRetrieveRequestHandler> handler)
    {
        return [new LcdProxy(_methodsSet, handler)];
    }
}
