using System.Collections;
using Torritix.TechHub.Plugins.CommonPlatformServices;
using Torritix.TechHub.Plugins.CommonPlatformServices.Exceptions;
using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
using Torritix.TechHub.Plugins.CommonPlatformServices.Utilities;
using Torritix.TechHub.Sdk.Exceptions;

namespace Torritix.Tests.PlatformServices;

/// <summary>
/// The plugin answers each commodity call through a chain of request handlers, one per transport, in its order of
/// preference. Here EC MMIO, EC RAM and the A3 transports are not supported (no Torritix platform, no WMI) and the
/// OS API one is; <see cref="LastHandler"/> stands last, where the BIOS interface handler stands in the plugin.
/// </summary>
public class RequestHandlerChainTests
{
    [Fact]
    public void BatteryCallIsPassedOnPastUnsupportedTransportsAndReadersThatDoNotImplementIt()
    {
        var methods = new DataRetrieverMethodsSet { OsApiCaller = new OsApiCaller() };
        var chain = new LinkedList<BaseDataRetrieveRequestHandler>(
        [
            new ECMmioBatteryRequestHandler(methods, Log.Silent),
            new ECRamAccessBatteryRequestHandler(methods, Log.Silent),
            new A3BatteryRequestHandler(methods, methods.WmiCaller!, Log.Silent, SupportedDataRetrievalInterface.A3Wmi),
            new A3BatteryRequestHandler(methods, methods.SwSmiCaller!, Log.Silent, SupportedDataRetrievalInterface.A3SwSmi),
            new OsApiBatteryRequestHandler(methods, Log.Silent),
            new LastHandler(methods, new LastReader()),
        ]);
        var battery = new BatteryProxy(0, BatteryLocation.InvalidLocation, "BAT0", methods, chain.First!, Log.Silent);

        // The OS API reader throws NotImplementedException for the temperature: the last reader answers.
        Assert.Equal(301, battery.GetTemperature());
        // The OS API reader answers the cycle count itself (0 when WMI can't be read): the last one is not asked.
        Assert.Equal(0, battery.GetCycleCount());
        // A reader's own failure is not passed on: the caller gets it as a DtpException.
        var failure = Assert.Throws<DtpException>(() => battery.GetDesignCapacity());
        Assert.IsType<System.Management.ManagementException>(failure.InnerException);
        // "No data" is passed on like "not implemented"; past the last handler the call is not implemented.
        Assert.Throws<NotImplementedException>(() => battery.GetMode());
        Assert.Throws<NotImplementedException>(() => battery.GetEppid());
    }

    /// <summary>
    /// <c>EnumerateBatteries</c>, <c>EnumerateFans</c>, … ask their instance provider, by priority or through one transport.
    /// </summary>
    [Fact]
    public void InstanceProviderTakesTheFirstSupportedTransportsInstancesAndTurnsFailuresIntoNone()
    {
        var methods = new DataRetrieverMethodsSet();
        List<object> Chain(Func<List<object>> instances, bool battery, SupportedDataRetrievalInterface by = SupportedDataRetrievalInterface.ByPriority) =>
            new InstanceProvider(new LinkedList<BaseDataRetrieveRequestHandler>(
            [
                new ECMmioBatteryRequestHandler(methods, Log.Silent),
                new ECRamAccessBatteryRequestHandler(methods, Log.Silent),
                new LastHandler(methods, new LastReader(), instances),
            ]), Log.Silent, battery).GetInstances(by);

        Assert.Equal(["found"], Chain(() => ["found"], battery: false));
        Assert.Equal(["found"], Chain(() => ["found"], battery: false, SupportedDataRetrievalInterface.OsApi));
        // One transport asked for: unsupported here, or not in the chain.
        Assert.Empty(Chain(() => ["found"], battery: false, SupportedDataRetrievalInterface.EcMmIo));
        Assert.Empty(Chain(() => ["found"], battery: false, SupportedDataRetrievalInterface.BiosIntf));
        // "No data" from the last transport: nothing found.
        Assert.Empty(Chain(() => throw new RetrievalMethodNullResultException("none"), battery: false));
        // A transport's failure gives no instances, except for batteries, whose provider lets a DtpException through.
        Assert.Empty(Chain(() => throw new DtpException("EC fault"), battery: false));
        Assert.Throws<DtpException>(() => Chain(() => throw new DtpException("EC fault"), battery: true));
        Assert.Empty(Chain(() => throw new InvalidOperationException(), battery: true));

        // The OS API transport asks WMI for the batteries, which this machine lacks: none are found.
        Assert.Empty(new InstanceProvider(new LinkedList<BaseDataRetrieveRequestHandler>([new OsApiBatteryRequestHandler(new DataRetrieverMethodsSet { OsApiCaller = new OsApiCaller() }, Log.Silent)]), Log.Silent, true).GetInstances());
    }

    private sealed class LastHandler(IDataRetrieverMethodsSet methods, object reader, Func<List<object>>? instances = null)
        : BaseDataRetrieveRequestHandler(methods, reader, Log.Silent, SupportedDataRetrievalInterface.OsApi)
    {
        public override List<object> Execute(LinkedListNode<BaseDataRetrieveRequestHandler> handler, DataRetrieverInstanceSet retrieverInstances, string functionName, params object[] parameters)
        {
            ValidateExecuteParameters(handler, retrieverInstances, functionName, parameters);
            return ExecuteMethod(handler, retrieverInstances, RetrieverInstance, functionName, parameters);
        }

        public override List<object> GetInstances(LinkedListNode<BaseDataRetrieveRequestHandler> handler) => instances!();
    }

    public sealed class LastReader
    {
        public int GetTemperature() => 301;

        public int GetCycleCount() => 99;

        public int GetDesignCapacity(CapacityUnits? units) => 99;

        public BitArray GetMode() => throw new RetrievalMethodNullResultException("no mode");
    }
}
