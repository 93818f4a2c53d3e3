/*
 * Flattens a registry key and everything beneath it into a dictionary whose keys join subkey and
 * value names with colons. An explicit stack replaces recursion: each popped key first adds its
 * values, then opens its subkeys and pushes them with the extended path. Any failure while listing
 * names, reading a value or opening a subkey is logged and skipped, so the result holds whatever
 * could be read.
 */
namespace Torritix.Policy.Adapter.Intune
{
    using Microsoft.Win32;
    using System;
    using System.Collections.Generic;
    using Torritix.Client.Framework.Common;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Versioning;

    /// <summary>
    /// Converts a registry key tree into a flat dictionary of colon-separated
    /// key paths and their string values.
    /// </summary>
    [SupportedOSPlatform("windows")]
    public class RegistryTreeIterator : IRegistryTreeIterator
    {
        ///<inheritdoc/>
        public Dictionary<string, string> Convert(RegistryKey regKey, ILog? log)
        {
            if (regKey is null)
            {
                throw new ArgumentNullException(nameof(regKey));
            }
            Dictionary<string, string> result = new Dictionary<string, string>();
            Stack<(RegistryKey key, string keyPath)> stack = new Stack<(RegistryKey key, string keyPath)>();
            // The root starts with an empty path, so its own values and subkeys get no prefix.
            stack.Push((regKey, ""));

            // Keys are visited depth-first, last pushed first; the order only matters when two
            // entries produce the same dictionary key.
            while (stack.Count > 0)
            {
                var (currentKey, currentKeyPath) = stack.Pop();

                // Iterate over registry values
                try
                {
                    foreach (var valueName in currentKey.GetValueNames())
                    {
                        try
                        {
                            // A value named C under the path A:B yields the key A:B:C, while a
                            // value named C on the root yields just C.
                            string valueKey = string.IsNullOrEmpty(currentKeyPath) ? valueName : $"{currentKeyPath}:{valueName}";
                            // A null value is stored as an empty string, and the indexer
                            // overwrites any earlier entry with the same key instead of throwing.
                            result[valueKey] = currentKey.GetValue(valueName)?.ToString() ?? string.Empty;
                        }
                        catch (Exception ex)
                        {
                            log?.Trace($"Error getting value name: {valueName} with message: {ex.Message}");
                        }
                    }
                }
                catch (Exception ex)
                {
                    log?.Trace($"Error getting value names for key: {currentKey} with message: {ex.Message}");
                }

                // Iterate over subkeys
                try
                {
                    foreach (var subKeyName in currentKey.GetSubKeyNames())
                    {
                        try
                        {
                            // A null result is skipped, so that subkey is neither pushed nor
                            // listed.
                            RegistryKey? subKey = currentKey.OpenSubKey(subKeyName);
                            if (subKey != null)
                            {
                                string subKeyPath = string.IsNullOrEmpty(currentKeyPath) ? subKeyName : $"{currentKeyPath}:{subKeyName}";
                                stack.Push((subKey, subKeyPath));

                                // Add top-level subkeys to the result with an empty value
                                if (currentKeyPath == string.Empty)
                                {
                                    // Root values are added before root subkeys, so a subkey entry
                                    // here replaces a root value with the same name.
                                    result[subKeyPath] = string.Empty;
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            log?.Trace($"Error getting for subkey name: {subKeyName} with message: {ex.Message}"); ;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // A failure to list subkeys is logged at Error level, while the other failures
                    // use Trace.
                    log?.Error($"Error getting subkeys for key: {currentKey} with message: {ex.Message}");
                }
            }

            return result;
        }
    }
}
