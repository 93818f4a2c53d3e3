/*
 * Gathers system board details into one SystemboardInfo. GetAllSystemboardData creates the result
 * with a fixed instance id and hands its Data to PopulateSystemboardInfo. That method reads the
 * Secure Boot registry state, the first WMI Win32_BaseBoard object, and SMBIOS baseboard values
 * through the retriever built in the constructor. Every exception on that path is logged and
 * swallowed, so the returned object can be partly filled, with the rest left at defaults.
 */
using Torritix.Client.Framework.Common;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
using Torritix.TechHub.Sdk.Common.Utilities.Extensions;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Microsoft.Win32;
using System;
using System.Linq;
using System.Management;

namespace Torritix.TechHub.Plugins
{
    public class SystemboardRetriever : DebugExProperty, ISystemboardRetriever
    {
        private readonly IDtpLog _log;
        private readonly ISystemInformationBiosDataRetriever _smBiosData;
        public SystemboardRetriever(IDtpLog log, ICommonPlatformServices cps) : base(log)
        {
            _log = log;
            // This retriever, built from cps, supplies the PPID, product name and revision used
            // for the EPPID.
            _smBiosData = new SystemInformationBiosDataRetriever(cps);
        }
        /// <summary>
        ///  Computes the EPPID of the Systemboard
        /// </summary>
        private string GetBaseboardEppid()
        {
            var ppId = _smBiosData.GetBaseboardPpid();
            var productName = _smBiosData.GetBaseboardProductName();
            var version = _smBiosData.GetBaseboardVersion();

            _log.Trace($"parts for compiling 'BaseboardEPPID' - PPID: '{ppId}', Product Name: '{productName}', Revision: '{version}'");

            // Parts are checked in order: PPID (14 characters), product name (6), then revision
            // (3). Only the first failing part is named in the log, and any failure gives a null
            // EPPID.
            var invalidPart = string.IsNullOrWhiteSpace(ppId) || ppId.Length != 14 ? "PPID" :
                 string.IsNullOrWhiteSpace(productName) || productName.Length != 6 ? "Product Name" :
                 string.IsNullOrWhiteSpace(version) || version.Length != 3 ? "Revision" : null;

            if (invalidPart != null)
            {
                _log.Error("Failure during the collection of Operating System information.")
                    .Debug($"GetBaseboardEppid: {invalidPart} is either in a wrong size, blank or null");
                return null;
            }

            // The PPID is cut into pieces of 2, 5, 3 and 4 characters, with the product name
            // inserted after the first two and the revision appended, 23 characters in all. For
            // example, PPID "AABBBBBCCCDDDD", product "PPPPPP" and revision "VVV" give
            // "AAPPPPPPBBBBBCCCDDDDVVV".
            return $"{ppId.Substring(0, 2)}{productName}{ppId.Substring(2, 5)}{ppId.Substring(7, 3)}{ppId.Substring(10, 4)}{version}";
        }

        private void PopulateSystemboardInfo(SystemboardInfo info)
        {
            // These defaults hold when the Secure Boot state key is absent: boot mode Legacy and
            // Secure Boot off.
            bool IsUEFISecureBootEnabled = false;
            string BootMode = "Legacy";

            try
            {
                using (RegistryKey rKey = RegistryHelper.OpenRegistryKeyFromFullName(@"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Control\SecureBoot\State"))
                {
                    if (rKey != null)
                    {
                        // The key's existence alone marks the boot mode as UEFI. Only a value of
                        // exactly 1 counts as Secure Boot on, and a missing value reads as 0.
                        int UEFISecureBootEnabled = (int)rKey.GetValue("UEFISecureBootEnabled", 0);
                        //If UEFISecureBootEnabled Registry is found then system is UEFI
                        BootMode = "UEFI";
                        if (UEFISecureBootEnabled == 1)
                            IsUEFISecureBootEnabled = true;
                    }
                }

                using (WmiHelper baseboard = new WmiHelper(@"ROOT\CIMV2", "win32_baseboard"))
                {
                    // Only the first baseboard object is used. When there is none, the exception
                    // thrown below is caught by this method's own catch, so nothing is written to
                    // info, not even BootMode.
                    ManagementObject baseBoard = baseboard.Collection?.OfType<ManagementObject>().ToList().FirstOrDefault();
                    if (baseBoard == null)
                    {
                        _log.Error("Failure during the collection of Operating System information.")
                            .Debug("Unknown error during WMI query");

                        throw new NotSupportedException("Unknown error during WMI query");
                    }

                    // Boot mode and Secure Boot results are copied into info only here, after a
                    // baseboard is found.
                    info.BootMode = BootMode;
                    info.IsUEFISecureBoot = IsUEFISecureBootEnabled;
                    info.Manufacturer = baseBoard.GetValueOrDefault<string>(nameof(SystemboardInfo.Manufacturer), null);
                    info.Name = baseBoard.GetValueOrDefault<string>("Product", null);
                    info.Version = baseBoard.GetValueOrDefault<string>("Version", null);
                    info.SerialNumber = baseBoard.GetValueOrDefault<string>(nameof(SystemboardInfo.SerialNumber), null);
                    info.IsHostingBoard = baseBoard.GetValueOrDefault<bool>("HostingBoard", false);
                    info.IsHotSwappable = baseBoard.GetValueOrDefault<bool>("HotSwappable", false);
                    info.IsPoweredOn = baseBoard.GetValueOrDefault<bool>("PoweredOn", false);
                    info.IsRemovable = baseBoard.GetValueOrDefault<bool>("Removable", false);
                    info.IsReplaceable = baseBoard.GetValueOrDefault<bool>("Replaceable", false);
                    info.IsRequiresDaughterBoard = baseBoard.GetValueOrDefault<bool>("RequiresDaughterBoard", false);
                    // Each true flag adds its name to FeatureFlags, in this fixed order.
                    if (info.IsHostingBoard == true)
                    {
                        info.FeatureFlags.Add("HostingBoard");
                    }
                    if (info.IsPoweredOn == true)
                    {
                        info.FeatureFlags.Add("PoweredOn");
                    }
                    if (info.IsRemovable == true)
                    {
                        info.FeatureFlags.Add("Removable"); 
                    }
                    if (info.IsReplaceable == true)
                    {
                        info.FeatureFlags.Add("Replaceable"); 
                    }
                    if (info.IsHotSwappable == true)
                    {
                        info.FeatureFlags.Add("HotSwappable"); 
                    }
                    if (info.IsRequiresDaughterBoard == true)
                    {
                        info.FeatureFlags.Add("RequiresDaughterBoard"); 
                    }

                    // BaseboardEPPID is null when the SMBIOS parts fail validation, while
                    // BaseboardPPID is read again and stored as returned.
                    info.BaseboardEPPID = GetBaseboardEppid();
                    info.BaseboardPPID = _smBiosData.GetBaseboardPpid();
                    info.Capability.Add("SystemBoard");
                    info.Description = "Systemboard";
                }
            }
            catch (Exception e)
            {
                _log.Error("Failure during the collection of Operating System information.")
                    .Debug($"{nameof(PopulateSystemboardInfo)}: An exception occurred : {e}");
            }
        }

        /// <summary>
        /// Returns the wrapper even when population fails, because PopulateSystemboardInfo logs and
        /// swallows its exceptions.
        /// </summary>
        public SystemboardDataEx GetAllSystemboardData()
        {
            var systemboardData = new SystemboardDataEx()
            {
                CollectionTime = DateTimeOffset.UtcNow,
                InstanceId = "SystemBoard",
                Data = new SystemboardInfo()
            };
            PopulateSystemboardInfo(systemboardData.Data);
            return systemboardData;
        }

    }
}
