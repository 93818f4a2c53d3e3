/*
 * Declares the service surface a platform plugin offers, and inherits both plugin contracts.
 * Properties hand out one object per hardware area. Enumerate methods return collections of fans,
 * batteries, thermals, DIMMs, CPUs and SoC blocks, and the CallDaci family issues DACI calls.
 * Several enumerators take a SupportedDataRetrievalInterface that defaults to ByPriority, so a
 * caller can leave the source open or pin one such as A3Wmi or Msr. GetTapp and GetIntelIpfClient
 * return lower-level accessors declared beside this interface.
 */
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.Plugins.CommonPlatformServices.Utilities;
using DaciFunctions = Torritix.TechHub.Plugins.CommonPlatformServices.Utilities.DaciFunctions;
using Torritix.TechHub.Sdk.Common.Identifiers;
using System;
using System.Collections.Generic;

namespace Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces
{
    public interface ICommonPlatformServices : IAgentPlugin, IFrameworkPlugin
    {
        IPaid PaidInstance { get; }
        ISmBios SmBiosInstance { get; }
        IBiosConfigAPI BiosConfigInstance { get; }
        ICharger ChargerInstance { get; }
        IAdaptor AdaptorInstance { get; }
        ISEeprom SEepromInstance { get; }
        ILcd LcdInstance { get; }
        IBiosLog BiosLogInstance { get; }
        IMisc MiscInstance { get; }

        IControlVaultTelemetry ControlVaultTelemetry { get; }
        /// <summary>
        /// Takes an explicit source, whereas MiscInstance takes none.
        /// </summary>
        IMisc MiscInstanceByInterface(SupportedDataRetrievalInterface designatedInterface);

        /// <summary>
        /// Leaving the argument out passes ByPriority, whose value is 0.
        /// </summary>
        List<IFan> EnumerateFans(SupportedDataRetrievalInterface retrievalInterface = SupportedDataRetrievalInterface.ByPriority);

        /// <summary>
        /// itemId is compared against the ItemId property that each IFan exposes.
        /// </summary>
        IFan GetFan(ItemId itemId, SupportedDataRetrievalInterface retrievalInterface = SupportedDataRetrievalInterface.ByPriority);

        List<IBattery> EnumerateBatteries(SupportedDataRetrievalInterface retrievalInterface = SupportedDataRetrievalInterface.ByPriority);

        List<IThermal> EnumerateThermals(SupportedDataRetrievalInterface retrievalInterface = SupportedDataRetrievalInterface.ByPriority);

        List<ISpd> EnumerateDimms();

        IEnumerable<SupportedDataRetrievalInterface> GetSupportedInterfaces();

        /// <summary>
        /// The service keeps a reference to each handler, so subscribers should detach when they
        /// are done.
        /// </summary>
        event EventHandler<SmiEventArgs> SmiOccurred;

        List<IPrebootBiosIqSource> EnumeratePrebootBiosIqSources();

        byte[] GetMmioBiosIqEvents(byte commandClass, byte subCommand);

        //biosConfig API
        DaCallStandardInterface CallDaci(DaCallStandardInterface standardInterface, string password = null);


        // Dip down
        (bool isSupported, uint eDiagsVersion) IsVIDipdownTestSupported(DaciFunctions.DipDown.SupportedDeviceFlag deviceType);
        /// <summary>
        /// eDiagsVersion has the same uint type as the value IsVIDipdownTestSupported reports in
        /// its tuple.
        /// </summary>
        bool RequestVIDipDownTest(DaciFunctions.DipDown.SupportedDeviceFlag deviceType,
                                     DaciFunctions.DipDown.RequestDipDownTest.TestRunLevel runLevel,
                                     DaciFunctions.DipDown.RequestDipDownTest.RequestReason requestReason,
                                     uint eDiagsVersion);

        /// <summary>
        /// Returns bool?, so callers must handle null separately from false.
        /// </summary>
        bool? IsDipDownRequestPending(DaciFunctions.DipDown.SupportedDeviceFlag deviceType, uint eDiagsVersion);




        /// <summary>
        /// The in modifier on an array only stops the callee from reassigning the caller's
        /// variable, and the array's bytes can still change. isReturnBufferRequired defaults to
        /// true; IDaciCaller.BuildBuffer takes the same flag.
        /// </summary>
        DaCallStandardInterface CallDaci(DaCallStandardInterface standardInterface, out byte[] outputDataBuffer, in byte[] inputDataBuffer = null,
                                         string password = null, bool isReturnBufferRequired = true);
        /// <summary>
        /// Both type arguments must be written out, because neither appears among the parameters.
        /// The new() constraint lets the implementation construct TFunction itself.
        /// </summary>
        TResult CallDaciFunction<TFunction, TResult>(IBaseDaciParameters parameters, out byte[] outputBuffer, in byte[] inputDataBuffer = null,
                                                     string password = null) where TFunction : class, IBaseDaciFunction, new()
                                                                       where TResult : class, IBaseDaciResult;
        TResult CallDaciFunction<TFunction, TResult>(string password = null) where TFunction : class, IBaseDaciFunction, new()
                                                                            where TResult : class, IBaseDaciResult;
        TResult CallDaciFunction<TFunction, TResult>(IBaseDaciParameters parameters, string password = null) where TFunction : class, IBaseDaciFunction, new()
                                                                                                             where TResult : class, IBaseDaciResult;

        /// <summary>
        /// The reply arrives as object through biosDataBuffer, so callers must cast it.
        /// </summary>
        DaCallStandardInterface CallDaciBiosIntfLib(DaCallStandardInterface standardInterface, out object biosDataBuffer, string password = null);

        /// <summary>
        /// T must implement ITappMarker, as IMsrTapp and ICpuMmioTapp both do.
        /// </summary>
        T GetTapp<T>() where T : class, ITappMarker;

        IIntelIpfClient GetIntelIpfClient(string config);
        IIntelIpfClient GetIntelIpfClient();
        List<ICpu> EnumerateCpus();
        ISoc IpfSocInstance {  get; }
        IIGpu IpfIGpuInstance { get; }
        INpu IpfNpuInstance { get; }
        IProcessor  ProcessorInstance { get; }
        /// <summary>
        /// Tests a single source, whereas GetSupportedInterfaces lists the supported ones.
        /// </summary>
        bool IsSupported(SupportedDataRetrievalInterface intf);
        List<ISocPower> EnumerateSocPowers(SupportedDataRetrievalInterface retrievalInterface = SupportedDataRetrievalInterface.ByPriority);
        List<ISocThermal> EnumerateSocThermals(SupportedDataRetrievalInterface retrievalInterface = SupportedDataRetrievalInterface.ByPriority);
        List<IProcessorAffinity> GetAllProcessorAffinities();
        IEspBiosTelemetry EspBiosTelemetry { get; }
    }
}
