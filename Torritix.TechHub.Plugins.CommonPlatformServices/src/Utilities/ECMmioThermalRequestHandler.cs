/*
 * Enumerates thermistors over EC MMIO. One request returns the installed count, then one request
 * per index returns a temperature and class pair, of which only the class is used. The class is
 * mapped through EcRamAccessThermal.SensorClassConfigDict to a type and a name, and falls back to
 * Undefined with an empty name when it is not found. A NullReferenceException is rethrown as
 * RetrievalMethodNullResultException. Other errors are logged, and the thermistors collected so
 * far are returned.
 */
using Torritix.TechHub.Plugins.CommonPlatformServices.Exceptions;
using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;

namespace Torritix.TechHub.Plugins.CommonPlatformServices.Utilities;
public class ECMmioThermalRequestHandler : BaseDataRetrieveRequestHandler
{
    public ECMmioThermalRequestHandler(IDataRetrieverMethodsSet methods, IDtpLog log) : base(methods, methods.EcMmioCaller, log, SupportedDataRetrievalInterface.EcMmIo)
    {
    }

    /// <summary>
    /// Both arms call ExecuteMethod on the ECMmio instance in the same way, so the function name
    /// does not change the routing.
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
        IMmioCaller? mmioCaller = RetrieverInstance as IMmioCaller;
        List<object> thermals = [];

        try
        {
            //1. Get total installed thermals
            var numberOfInstalledBuffer = EcMmioThermalRequest.SendThermalNumberOfInstallRequest(mmioCaller!);
            int thermalsNumber = EcMmioThermalHelper.GetNumbersOfInstalledThermistors(numberOfInstalledBuffer.Data.Data);

            // The index is a byte because it is sent to the EC as the single payload byte of the
            // class request.
            for (byte thermalIndex = 0; thermalIndex < thermalsNumber; thermalIndex++)
            {
                //2. Get thermals class
                var classBuffer = EcMmioThermalRequest.SendThermalTemperatureAndClassRequest(mmioCaller!, [thermalIndex]);
                // Item2 of the helper's tuple is the class. The temperature in Item1 is discarded
                // here, since the proxies read temperatures later through the method set.
                byte thermalClass = EcMmioThermalHelper.GetThermalTemperatureAndClass(classBuffer.Data.Data).Item2;

                //3. Get config table from ini file
                EcRamAccessThermal.SensorClassConfig classConfig = EcRamAccessThermal.SensorClassConfigDict.GetValueOrDefault(thermalClass,
                    new EcRamAccessThermal.SensorClassConfig {
                        ClassType = ThermalType.Undefined,
                        ClassName = String.Empty
                    });

                // Unlike fans, thermal proxies get no ItemId. They are identified by the index and
                // by the type and name from the config.
                thermals.Add(
                new ThermalProxy(
                    thermalIndex,
                    classConfig.ClassType,
                    classConfig.ClassName,
                    _methodsSet,
                    handler,
                    _log));
            }

            _log?.Debug($"Got total {thermals.Count} thermistors from EC MMIO.");
        }
        catch (NullReferenceException ex)
        {
            // A null reference anywhere in the sequence is surfaced as a retrieval failure. Every
            // other exception is swallowed after logging.
            throw new RetrievalMethodNullResultException("Error initializing EcMmio", ex);
        }
        catch (Exception ex)
        {
            _log?.Error($"Unable to perform thermal enumeration: {ex.Message}");
        }

        return thermals;
    }
}
