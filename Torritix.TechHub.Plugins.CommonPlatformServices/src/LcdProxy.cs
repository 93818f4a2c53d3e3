/*
 * Forwards LCD panel, brightness, lid-switch, self-test and inverter operations to the handler at
 * the supplied node, which works with an instance set holding only WMI and SW SMI backends.
 * Getters return the handler's first result item cast to the declared type. Setters and commands
 * pass their arguments along and ignore what comes back. The proxy holds no state of its own
 * beyond what BaseProxy keeps, so ordering between calls such as starting and stopping a self test
 * rests with the caller.
 */
namespace Torritix.TechHub.Plugins.CommonPlatformServices
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.Versioning;
    using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
    using Torritix.TechHub.Plugins.CommonPlatformServices.Utilities;
    using Torritix.TechHub.Sdk.Common.Utilities.Logging;

    /// <summary>
    /// Provides a proxy implementation for interacting with Liquid Crystal Display (LCD) features using
    /// underlying data retrieval mechanisms. Offers various methods to control and retrieve information related to
    /// LCD interactions, including panel details, inverter states, brightness levels, and more. This class is
    /// platform-specific and requires the Windows operating system to function.
    /// </summary>
    [SupportedOSPlatform("windows")]
    public class LcdProxy : BaseProxy, ILcd
    {
        /// <summary>
        /// Unlike the fan proxy, neither backend gets a logger, and the BIOS-interface and EC MMIO
        /// slots are left unassigned.
        /// </summary>
        public LcdProxy(
            IDataRetrieverMethodsSet methodSet,
            LinkedListNode<BaseDataRetrieveRequestHandler> handlers) : base(new DataRetrieverInstanceSet
                                                                            {
                                                                                WmiInstance = new A3CallerLcd(methodSet.WmiCaller),
                                                                                SwSmiInstance = new A3CallerLcd(methodSet.SwSmiCaller),
                                                                            }, handlers)
        {

        }

        public ushort RetrievePanelId()
        {
            // An unboxing cast to ushort is exact, so a boxed int in the first item throws
            // InvalidCastException and a null one throws NullReferenceException rather than being
            // converted.
            return (ushort)Handlers.Value.Execute(Handlers, Instances, nameof(RetrievePanelId)).First();
        }

        public ushort RetrieveMaxLcdBrightnessLevel()
        {
            return (ushort)Handlers.Value.Execute(Handlers, Instances, nameof(RetrieveMaxLcdBrightnessLevel)).First();
        }

        public ushort RetrieveLcdCurrentBrightnessLevel()
        {
            return (ushort)Handlers.Value.Execute(Handlers, Instances, nameof(RetrieveLcdCurrentBrightnessLevel)).First();
        }

        public void SetLcdCurrentBrightnessLevel(ushort brightnessLevel)
        {
            // The level is forwarded as a boxed ushort with no range check against
            // RetrieveMaxLcdBrightnessLevel, and nothing reports success back to the caller.
            Handlers.Value.Execute(Handlers, Instances, nameof(SetLcdCurrentBrightnessLevel), brightnessLevel);
        }

        public LidSwitchState GetLcdLidCurrentState()
        {
            // Unboxing to an enum accepts a boxed LidSwitchState or a boxed value of its
            // underlying type, and throws for anything else.
            return (LidSwitchState)Handlers.Value.Execute(Handlers, Instances, nameof(GetLcdLidCurrentState)).First();
        }

        public void StartPanelSelfTest()
        {
            // No record is kept that a test is running, so a later StopPanelSelfTest call is the
            // caller's responsibility, including on error paths.
            Handlers.Value.Execute(Handlers, Instances, nameof(StartPanelSelfTest));
        }

        public void StopPanelSelfTest()
        {
            Handlers.Value.Execute(Handlers, Instances, nameof(StopPanelSelfTest));
        }

        public InverterLampStatus ReadInverterLampStatus()
        {
            return (InverterLampStatus)Handlers.Value.Execute(Handlers, Instances, nameof(ReadInverterLampStatus)).First();
        }

        public InverterType ReadInverterType()
        {
            return (InverterType)Handlers.Value.Execute(Handlers, Instances, nameof(ReadInverterType)).First();
        }

        public InverterMode RetrieveInverterMode()
        {
            return (InverterMode)Handlers.Value.Execute(Handlers, Instances, nameof(RetrieveInverterMode)).First();
        }

        public void SetInverterMode(InverterMode inverterMode)
        {
            // The mode is forwarded boxed as an InverterMode, matching the type returned by
            // RetrieveInverterMode.
            Handlers.Value.Execute(Handlers, Instances, nameof(SetInverterMode), inverterMode);
        }

        public FaultStatusFlag RetrieveInverterFaultStatus()
        {
            return (FaultStatusFlag)Handlers.Value.Execute(Handlers, Instances, nameof(RetrieveInverterFaultStatus)).First();
        }

        public InverterVendorId RetrieveInverterVendorId()
        {
            return (InverterVendorId)Handlers.Value.Execute(Handlers, Instances, nameof(RetrieveInverterVendorId)).First();
        }

        public ushort RetrieveInverterALSBrightness()
        {
            return (ushort)Handlers.Value.Execute(Handlers, Instances, nameof(RetrieveInverterALSBrightness)).First();
        }

        public InverterALSLimit RetrieveInverterALSLowLimit()
        {
            // The read returns an InverterALSLimit, while SetInverterALSLowLimit takes a raw
            // ushort, so writing back a read value needs the caller to convert it.
            return (InverterALSLimit)Handlers.Value.Execute(Handlers, Instances, nameof(RetrieveInverterALSLowLimit)).First();
        }

        public void SetInverterALSLowLimit(ushort limit)
        {
            Handlers.Value.Execute(Handlers, Instances, nameof(SetInverterALSLowLimit), limit);
        }

        public InverterALSLimit RetrieveInverterALSHighLimit()
        {
            // Same shape as the low-limit pair: the read gives an InverterALSLimit, and the setter
            // below takes a ushort.
            return (InverterALSLimit)Handlers.Value.Execute(Handlers, Instances, nameof(RetrieveInverterALSHighLimit)).First();
        }

        public void SetInverterALSHighLimit(ushort limit)
        {
            Handlers.Value.Execute(Handlers, Instances, nameof(SetInverterALSHighLimit), limit);
        }

        public void LampControl(ushort value)
        {
            // The value goes through unchanged; any meaning or range for it is left to the handler
            // and backend.
            Handlers.Value.Execute(Handlers, Instances, nameof(LampControl), value);
        }
    }
}
