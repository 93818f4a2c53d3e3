/*
 * Enumerates fans over EC MMIO from a single install-check buffer, from which the helper derives
 * both the fan count and each fan's class. Each class is mapped through
 * EcRamAccessFan.FanDataConfigDict to a type and a name. A NullReferenceException is rethrown as
 * RetrievalMethodNullResultException. Any other failure is logged, and the fans collected so far
 * are returned.
 */
using Torritix.TechHub.Plugins.CommonPlatformServices.Exceptions;
using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;

namespace Torritix.TechHub.Plugins.CommonPlatformServices.Utilities;

public class ECMmioFanRequestHandler : BaseDataRetrieveRequestHandler
{
    public ECMmioFanRequestHandler(IDataRetrieverMethodsSet methods, IDtpLog log) : base(methods, methods.EcMmioCaller, log, SupportedDataRetrievalInterface.EcMmIo)
    {
    }

    /// <summary>
    /// Both arms make the same call on the ECMmio instance, so every function name, GetInstances
    /// included, goes through ExecuteMethod in the same way.
    /// </summary>
    public override List<object>? Execute(LinkedListNode<BaseDataRetrieveRequestHandler> handler, DataRetrieverInstanceSet? retrieverInstances, string functionName, params object[] parameters)
    {
        var _ = functionName switch
        {
            "GetInstances" => ExecuteMethod(handler, retrieverInstances, retrieverInstances?.ECMmioInstance, functionName, parameters),
            _ => ExecuteMethod(handler, retrieverInstances, retrieverInstances?.ECMmioInstance, functionName, parameters)
        };
        return _;
    }

    public override List<object> GetInstances(LinkedListNode<BaseDataRetrieveRequestHandler> handler)
    {
        var mmioCaller = RetrieverInstance as IMmioCaller;
        List<object> fans = [];
        Dictionary<FanType, int> fanTypeDictionary = [];
        try
        {
            //1. Get total installed fans
            var resultData = EcMmioFanRequest.SendFanInstallCheckRequest(mmioCaller!).Data.Data;
            // The same buffer is read again below for each fan's class, so only one request is
            // sent however many fans there are.
            var fansNumber = EcMmioFanHelper.GetNumberOfInstalledFan(resultData);

            for (var i = 0; i < fansNumber; i++)
            {
                //2. Get fan class
                var fanClass = EcMmioFanHelper.GetNthInstalledFanClass(resultData, i);

                //3. Compare OEM con table to get fan type

                var fanTypeConfig = EcRamAccessFan.FanDataConfigDict.GetValueOrDefault(fanClass,
                    new EcRamAccessFan.FanTypeConfig {
                        TypeValue = FanType.Unknown,
                        TypeName = String.Empty
                    });

                // A class that is missing from the dictionary still yields a fan, typed Unknown
                // with an empty name. Its id then follows the Unknown counter, for example
                // Fan_Unknown_0 and then Fan_Unknown_1.
                fans.Add(new FanProxy(
                    i,
                    fanTypeConfig.TypeValue,
                    fanTypeConfig.TypeName,
                    ItemIdCreator.Create(fanTypeDictionary, fanTypeConfig.TypeValue),
                    _methodsSet,
                    handler,
                    _log));
            }

            _log?.Debug($"Got total {fans.Count} fans from EC MMIO.");
        }
        catch (NullReferenceException ex)
        {
            // A null-reference failure is reported as a retrieval failure the caller can tell
            // apart. The broader catch below only logs other errors and returns a partial list.
            throw new RetrievalMethodNullResultException("Error initializing EcMmio", ex);
        }
        catch (Exception ex)
        {
            _log?.Error("Unable to perform fan install check: " + ex.Message);
        }

        return fans;
    }
}
