/*
 * Enumerates thermal sensors by sending an A3 thermal query for each slot index from 0 through the
 * A3 maximum value. Each slot that answers becomes a ThermalProxy, typed by the returned AX and
 * named by the buffer text before the first null byte. Unlike the A3 fan scan, WMI is not
 * consulted.
 */
using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using System.Text;

namespace Torritix.TechHub.Plugins.CommonPlatformServices.Utilities;

public class A3ThermalRequestHandler : A3RequestHandler
{
    public A3ThermalRequestHandler(IDataRetrieverMethodsSet methods, object methodInstance, IDtpLog log,
        SupportedDataRetrievalInterface intf) : base(methods, methodInstance, log, intf)
    {
    }

    public override List<object> GetInstances(LinkedListNode<BaseDataRetrieveRequestHandler> handler)
    {
        var thermals = new List<IThermal>();

        for (byte i = 0;
             i <= AdvisorConstants.AdvisorCallA3MaxValue;
             i++)
        {
            var regs = new Regs();
            regs.H.Al = (byte)AdvisorFunctionCalls.AdvisorCallAdvisorGlobalFunctions;
            regs.H.Ah = (byte)AdvisorCallFunctions.A3GetTher;
            regs.H.Bl = i;
            regs.W.Cx = AdvisorConstants.A3BufferSize;

            var inAx = regs.W.Ax;
            var data =
                ((IA3Caller)RetrieverInstance).SendA3WithRetBuff(ref regs, AdvisorConstants.A3BufferSize);
            var outAx = regs.W.Ax;

            // An unchanged AX ends the whole scan, and later indices are not tried. By contrast,
            // the error AX below only skips this slot. For example, if slot 2 returns the error
            // value and slot 3 leaves AX unchanged, slots 0 and 1 are kept.
            if (outAx == inAx)
            {
                break;
            }

            if (outAx != AdvisorConstants.A3ErrorAx)
            {
                //Assume the first null byte was the terminator of the name string
                var str = Encoding.UTF8.GetString(data).Split(ZeroByte)[0];

                thermals.Add(new ThermalProxy(
                    i,
                    (ThermalType)regs.W.Ax,
                    str,
                    _methodsSet, handler, _log));
            }
        }

        return [.. thermals.Cast<object>()];
    }
}
