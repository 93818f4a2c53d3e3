/*
 * Enumerates fans from EC RAM by constructing EcRamAccessFan for index 0, 1, 2 and so on, with no
 * upper bound. A NotSupportedException from the constructor is the normal end of the list.
 * RetrievalMethodNullResultException and all other errors are rethrown, the others after logging,
 * so a list is returned only through the NotSupportedException path.
 */
using Torritix.TechHub.Plugins.CommonPlatformServices.Exceptions;
using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using System.Runtime.Versioning;

namespace Torritix.TechHub.Plugins.CommonPlatformServices.Utilities;

[SupportedOSPlatform("windows")]
public class ECRamAccessFanRequestHandler : ECRamAccessRequestHandler
{
    public ECRamAccessFanRequestHandler(IDataRetrieverMethodsSet methods, IDtpLog log) : base(methods, log)
    {
    }

    #region fan enumeration
    public override List<object> GetInstances(LinkedListNode<BaseDataRetrieveRequestHandler> handler)
    {
        var fans = new List<IFan>();
        var fanTypeDictionary = new Dictionary<FanType, int>();
        var index = 0;
        try
        {
            // The loop has no exit condition and ends only through an exception. For example, if
            // fans exist at indices 0 and 1, index 2 throws NotSupportedException and two proxies
            // are returned.
            for (index = 0;; index++)
            {
                var fan = new EcRamAccessFan((IEcRamAccess)RetrieverInstance!, index, _log);
                fans.Add(new FanProxy(index, fan.Type, fan.Name, ItemIdCreator.Create(fanTypeDictionary, fan.Type), _methodsSet, handler, _log));
            }
        }
        catch (NotSupportedException)
        {
            _log?.Debug($"Data at index-{index} is not supported");
        }
        catch (RetrievalMethodNullResultException)
        {
            throw;
        }
        catch (Exception ex)
        {
            _log?.Error("Failure during ECRamAccessFanRequestHandler:GetInstances")
                .Debug(ex);
            throw;
        }

        return [.. fans.Cast<object>()];
    }
    #endregion //fan enumeration
}
