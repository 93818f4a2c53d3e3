/*
 * Enumerates fans by sending one A3 fan query per slot index through the retriever instance, and
 * wraps each slot that answers in a FanProxy. The Win32_Fan count from WMI is read first and only
 * decides when to stop early. Enumeration ends once that many fans have been found, or at once
 * when WMI reports zero fans and slot 0 also fails. Item ids come from ItemIdCreator, using a type
 * counter dictionary that is new for each call.
 */
using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using System.Text;

namespace Torritix.TechHub.Plugins.CommonPlatformServices.Utilities;

public class A3FanRequestHandler : A3RequestHandler
{
    public A3FanRequestHandler(IDataRetrieverMethodsSet methods, object methodInstance, IDtpLog log,
        SupportedDataRetrievalInterface intf) : base(methods, methodInstance, log, intf)
    {
    }

    #region fan enumeration

    /// <summary>
    /// Returns -1 when the WMI query throws, and -1 never equals a positive fan count, so in that
    /// case GetInstances probes every slot.
    /// </summary>
    private int GetTotalAvailableFanCount()
    {
        try
        {
            using var fansQuery = new SmarterWmiHelper2("Win32_Fan").Get();

            if (!fansQuery.Any())
            {
                _log?.Debug("Found 0 fans in Win32_Fan");
            }

            return fansQuery.Count();
        }
        catch (Exception ex)
        {
            _log?.Error($"Failed to get total available fans from Win32_Fan: {ex.Message}");
        }

        return -1;
    }

    public override List<object> GetInstances(LinkedListNode<BaseDataRetrieveRequestHandler> handler)
    {
        var fans = new List<IFan>();
        var fanTypeDictionary = new Dictionary<FanType, int>();

        try
        {
            var totalAvailableFans = GetTotalAvailableFanCount();
            var fanCount = 0;

            for (byte i = 0; i < AdvisorConstants.AdvisorCallFxnArraySize; i++)
            {
                var regs = new Regs();
                regs.H.Al = (byte)AdvisorFunctionCalls.AdvisorCallAdvisorGlobalFunctions;
                regs.H.Ah = (byte)AdvisorCallFunctions.A3GetFan;
                regs.H.Bl = i;
                regs.W.Cx = AdvisorConstants.A3BufferSize;

                var inAx = regs.W.Ax;
                var data = ((IA3Caller)RetrieverInstance).SendA3WithRetBuff(ref regs, AdvisorConstants.A3BufferSize);
                var outAx = regs.W.Ax;

                // An AX left unchanged, or set to the error value, means the slot holds no fan,
                // and the slot is skipped. When WMI found no fans and slot 0 also fails, the scan
                // stops instead of probing the remaining slots.
                if ((outAx == inAx) || outAx == AdvisorConstants.A3ErrorAx)
                {
                    if (totalAvailableFans == 0 && (i == 0)) break;
                    continue;
                }

                //Assume the first null byte was the terminator of the name string
                var str = Encoding.UTF8.GetString(data).Split(ZeroByte)[0];

                // The returned AX doubles as the fan type, so it feeds both the proxy and the
                // per-type id counter.
                fans.Add(new FanProxy(i, (FanType)regs.W.Ax, str, ItemIdCreator.Create(fanTypeDictionary, (FanType)regs.W.Ax), _methodsSet, handler, _log));
                fanCount++;

                // With a WMI count of 0 or -1 this test never matches, because fanCount is at
                // least 1 here, so the loop runs to the array size.
                if (fanCount == totalAvailableFans) break;
            }
        }
        catch (Exception ex)
        {
            _log?.Error("Failure during A3FanRequestHandler:GetInstances")
                .Debug(ex);
            throw;
        }

        return [.. fans.Cast<object>()];
    }

    #endregion //fan enumeration
}
