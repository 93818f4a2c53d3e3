/*
 * Writes a chosen startup type into the local machine registry under one fixed key, creating that
 * key when it does not already exist.
 */
using System.Diagnostics.CodeAnalysis;
using Microsoft.Win32;
using System.Runtime.Versioning;

namespace Torritix.MMF.BraveLix.Plugin;

public class RegistryStartupPolicy
{
    private const string RootRegistryKey = @"SOFTWARE\Torritix\Torritix TechHub\AgentRegistration\9D34898C-B460-4001-BDE5-B6A68F2E82E4";

    public enum StartupType
    {
        Delayed = 1,
        Automatic = 3
    }

   
    [SupportedOSPlatform("windows")]
    [ExcludeFromCodeCoverage]
    public static void SetStartupType(StartupType startupType)
    {
        // Opens the key for writing, so the process needs write access to the local machine hive.
        var key = Registry.LocalMachine.CreateSubKey(RootRegistryKey);
        key.SetValue("StartupType", startupType);
        key.Close();
    }
}
