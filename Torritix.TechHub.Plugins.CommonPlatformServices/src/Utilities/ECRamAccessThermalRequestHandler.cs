/*
 * Enumerates thermal sensors from EC RAM by constructing EcRamAccessThermal for index 0, 1, 2 and
 * so on, until one throws NotSupportedException, which ends the list normally.
 * RetrievalMethodNullResultException and any other exception are rethrown, the others after
 * logging.
 */
using Torritix.TechHub.Plugins.CommonPlatformServices.Exceptions;
using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;

namespace Torritix.TechHub.Plugins.CommonPlatformServices.Utilities;
public class ECRamAccessThermalRequestHandler : ECRamAccessRequestHandler
{
    public ECRamAccessThermalRequestHandler(IDataRetrieverMethodsSet methods, IDtpLog log) : base(methods, log)
    {
    }

    public override List<object> GetInstances(LinkedListNode<BaseDataRetrieveRequestHandler> handler)
    {
        List<IThermal>? thermals = null;
        int index = 0;
        try
        {
            thermals = new List<IThermal>();
            // There is no loop condition. Index 0 throwing NotSupportedException gives an empty
            // list, not an error.
            for (index = 0; ; index++)
            {
                EcRamAccessThermal thermal =
                    new EcRamAccessThermal((IEcRamAccess)RetrieverInstance!, index, _log);

                thermals.Add(new ThermalProxy(
                    index,
                    thermal.Type,
                    thermal.Name,
                    _methodsSet, handler, _log));
            }
        }
        catch (NotSupportedException)
        {
            _log?.Debug($"data of index-{index} is not supported, stop enumerating.");
        }
        catch (RetrievalMethodNullResultException)
        {
            throw;
        }
        catch (Exception ex)
        {
            _log?.Error($"Failure during EnumerateThermalsByEcRam().")
                .Debug($"{nameof(GetInstances)} - Unexpected error: \"{ex}\".");
            throw;
        }

        // This line is reached only through the NotSupportedException catch, after thermals was
        // assigned, so it is not null here.
        return [.. thermals.Cast<object>()];
    }

}
