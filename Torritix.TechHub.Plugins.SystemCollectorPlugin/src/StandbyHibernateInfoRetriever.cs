/*
 * Collects a snapshot of the machine's standby and hibernate setup, wrapped with a fixed instance
 * id and a UTC collection time. GetStandbyHibernateInfo first fills the capability flags from
 * GetPwrCapabilities. It then takes the display and system sleep times from
 * GetSystemDisplaySleepData, and finally reads the friendly name of the active power scheme. Each
 * stage logs its own failure and lets the next one run, so the result can be partly empty. After a
 * capability failure, sInfo stays a bare StandbyHibernateInfo without Name or Capability, yet the
 * sleep times and plan name are still set on it.
 */
using Torritix.TechHub.Common.Utilities.Helpers;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using PInvoke;
using System;
using System.Linq;
using System.Management;
using System.Runtime.InteropServices;
using System.Text;

using static PInvoke.PowerProfile;

namespace Torritix.TechHub.Plugins
{
    public class StandbyHibernateInfoRetriever : DebugExProperty, IStandbyHibernateInfoRetriever
    {
        private const string CurrentVersionKeyPath = @"HKLM\SOFTWARE\Microsoft\Windows NT\CurrentVersion";

        private readonly IDtpLog _log;

        // In many files and settings "Never" is represented by the signed 32-bit maximum (Int32.MaxValue).
        private const uint MaxTimeReferenceValue = 2147483647;

        public StandbyHibernateInfoRetriever(IDtpLog log) : base(log)
        {
            _log = log;
        }


        /// <summary>
        /// Stages run in a fixed order: capabilities, then sleep times, then plan name. sInfo
        /// starts as an empty object so the later stages have somewhere to write even when the
        /// capability call fails.
        /// </summary>
        public StandbyHibernateInfoEx GetStandbyHibernateInfo()
        {
            StandbyHibernateInfoEx hibernatePlan = new StandbyHibernateInfoEx();
            hibernatePlan.CollectionTime = DateTimeOffset.UtcNow;
            hibernatePlan.InstanceId = "StandbyHibernate";
            // Receives a pointer to the active scheme GUID from PowerGetActiveScheme, which both
            // friendly-name reads then use.
            nint schemeGuid = IntPtr.Zero;
            StringBuilder scheme = new StringBuilder();

            StandbyHibernateInfo sInfo = new StandbyHibernateInfo();

            if (!GetPwrCapabilities(out var powerCapability))
            {
                _log.Error("Failure during the collection of Operating System information.")
                     .Debug($"GetStandbyHibernateInfo: Failed to get the Power Capabilities from {nameof(GetPwrCapabilities)}");
            }
            else
            {
                // StandbyAllowed is derived rather than read: it is true only when AoAc is false
                // and a sleep button exists, so AoAc true with a sleep button still gives false.
                // ModernStandbyAllowed and SleepStateS0 both mirror AoAc, and HibernateAllowed and
                // SleepStateS4 both mirror SystemS4.
                sInfo = new StandbyHibernateInfo
                {
                    HibernateAllowed = powerCapability.SystemS4,
                    HibernateFilePresent = powerCapability.HiberFilePresent,
                    APMBIOSPresent = powerCapability.ApmPresent,
                    VideoDimmingSupported = powerCapability.VideoDimPresent,
                    ThermalZonesSupported = powerCapability.ThermalControl,
                    ProcessorThrottlingSupported = powerCapability.ProcessorThrottle,
                    UPSPresent = powerCapability.UpsPresent,
                    ShutdownAllowed = powerCapability.SystemS5,
                    ModernStandbyAllowed = powerCapability.AoAc,
                    StandbyAllowed = !powerCapability.AoAc && powerCapability.SleepButtonPresent,
                    SleepButtonPresent = powerCapability.SleepButtonPresent,
                    SleepStateS0 = powerCapability.AoAc,
                    SleepStateS1 = powerCapability.SystemS1,
                    SleepStateS2 = powerCapability.SystemS2,
                    SleepStateS3 = powerCapability.SystemS3,
                    SleepStateS4 = powerCapability.SystemS4,
                    SleepStateS5 = powerCapability.SystemS5,
                    PowerButtonPresent = powerCapability.PowerButtonPresent,
                    WakeupAllowed = powerCapability.FullWake,
                    Capability = { "StandbyHibernate" },
                    Name = "Standby/Hibernate",
                    Description = "Gets the details of the  Standby/Hibernate"
                };
            }

            (sInfo.DisplaySleepTime, sInfo.SystemSleepTime) = GetSystemDisplaySleepData();

            // Active power scheme and its Name
            try
            {
                // The sleep times were already read whether or not the capability call succeeded.
                // A nonzero return here skips both friendly-name reads.
                if (PowerGetActiveScheme(IntPtr.Zero, ref schemeGuid) != 0)
                {
                    _log.Error("Failure during the collection of Operating System information.")
                        .Debug("GetStandbyHibernateInfo: Failed to get the Power Active Scheme");
                }
                else
                {
                    // Starts at zero so that the first call only reports the size the name needs.
                    uint buffSize = 0;
                    const uint ERROR_MORE_DATA = 234; // 0x000000EA

                    // Two-call pattern: the first call is expected to return ERROR_MORE_DATA and
                    // set buffSize. Any other result, success included, leaves PowerPlan unset
                    // with no log entry.
                    if (PowerReadFriendlyName(IntPtr.Zero, schemeGuid, nint.Zero, nint.Zero, scheme, ref buffSize) == ERROR_MORE_DATA)
                    {
                        // Grows the builder to the reported size before the second call fills it.
                        scheme.Capacity = (int)buffSize;
                        if (PowerReadFriendlyName(IntPtr.Zero, schemeGuid, nint.Zero, nint.Zero, scheme, ref buffSize) != 0)
                        {
                            _log.Error("Failure during the collection of Operating System information.")
                                .Debug("GetStandbyHibernateInfo: Failed to get the Power Friendly Name");
                        }
                        else
                        {
                            sInfo.PowerPlan = scheme?.ToString();
                        }
                    }
                }

            }
            catch (Exception e)
            {
                // Any exception in the scheme lookup leaves PowerPlan unset, but the capability
                // and sleep-time data already in sInfo are still returned.
                _log.Error("Failure during the collection of Operating System information.")
                   .Debug(e, $"GetStandbyHibernateInfo: Failed to get the Power Scheme and Friendly Name");
            }

            hibernatePlan.Info = sInfo;

            return hibernatePlan;
        }

        /// <summary>
        /// Returns the display and system idle timeouts of the policy for the current power source,
        /// as whole minutes or "Never". The battery (DC) and charger (AC) policies must both be
        /// read first. If either read fails or anything throws, both strings come back empty.
        /// </summary>
        private Tuple<string, string> GetSystemDisplaySleepData()
        {
            string displaySleep = string.Empty;
            string systemSleep = string.Empty;
            try
            {
                SystemPowerPolicy systemPowerPolicyBattery;
                var callNtPwrStatus = CallNtPowerInformation((int)POWER_INFORMATION_LEVEL.SystemPowerPolicyDc,
                    IntPtr.Zero, 0, out systemPowerPolicyBattery, Marshal.SizeOf(typeof(SystemPowerPolicy)));
                if (callNtPwrStatus != STATUS_SUCCESS)
                {
                    _log.Error("Failure during the collection of Operating System information.")
                        .Debug($"GetSystemDisplaySleepData: Failed to get the systemPowerPolicyBattery from {nameof(CallNtPowerInformation)}");
                    return Tuple.Create(string.Empty, string.Empty);
                }
                SystemPowerPolicy systemPowerPolicyCharger;

                callNtPwrStatus = CallNtPowerInformation((int)POWER_INFORMATION_LEVEL.SystemPowerPolicyAc,
                    IntPtr.Zero, 0, out systemPowerPolicyCharger, Marshal.SizeOf(typeof(SystemPowerPolicy)));
                if (callNtPwrStatus != STATUS_SUCCESS)
                {
                    _log.Error("Failure during the collection of Operating System information.")
                        .Debug($"GetSystemDisplaySleepData: Failed to get the systemPowerPolicyCharger from {nameof(CallNtPowerInformation)}");
                    return Tuple.Create(string.Empty, string.Empty);
                }

                // Timeouts are in seconds and are divided with integer division, so 300 gives "5
                // Minutes" and 90 gives "1 Minutes". Zero and MaxTimeReferenceValue both replace
                // the text with "Never".
                if (PowerStatusHelper.GetCurrentPowerStatus() == PowerStatus.AdapterConnected)
                {
                    displaySleep = $"{systemPowerPolicyCharger.VideoTimeout / 60} Minutes";
                    systemSleep = $"{systemPowerPolicyCharger.IdleTimeout / 60} Minutes";
                    if (systemPowerPolicyCharger.VideoTimeout == 0 || systemPowerPolicyCharger.VideoTimeout == MaxTimeReferenceValue)
                    {
                        displaySleep = "Never";
                    }
                    if (systemPowerPolicyCharger.IdleTimeout == 0 || systemPowerPolicyCharger.IdleTimeout == MaxTimeReferenceValue)
                    {
                        systemSleep = "Never";
                    }
                }
                else if (PowerStatusHelper.GetCurrentPowerStatus() == PowerStatus.OnBattery)
                {
                    // Applies the same conversion to the DC policy. If the status is neither
                    // AdapterConnected nor OnBattery, no branch runs and both strings stay empty
                    // even though both policies were read.
                    displaySleep = $"{systemPowerPolicyBattery.VideoTimeout / 60} Minutes";
                    systemSleep = $"{systemPowerPolicyBattery.IdleTimeout / 60} Minutes";
                    if (systemPowerPolicyBattery.VideoTimeout == 0 || systemPowerPolicyBattery.VideoTimeout == MaxTimeReferenceValue)
                    {
                        displaySleep = "Never";
                    }
                    if (systemPowerPolicyBattery.IdleTimeout == 0 || systemPowerPolicyBattery.IdleTimeout == MaxTimeReferenceValue)
                    {
                        systemSleep = "Never";
                    }
                }

                // Item1 is the display time and Item2 the system time, matching the deconstruction
                // order in GetStandbyHibernateInfo.
                return Tuple.Create(displaySleep, systemSleep);
            }
            catch (Exception ex)
            {
                _log.Error("Failure during the collection of Operating System information.")
                    .Debug(ex, $"GetSystemDisplaySleepData: An exception occurred while getting System and Display Sleep Time Data");
            }

            return Tuple.Create(string.Empty, string.Empty);
        }
    }
}
