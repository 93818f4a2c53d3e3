/*
 * Reads the raw SMBIOS table bytes from the local root\wmi namespace through
 * MSSMBios_RawSMBiosTables. Returns the SMBiosData property of the first row that has one, matched
 * ignoring case, and throws InvalidOperationException when no row has it.
 */
using System;
using System.Management;
using Torritix.Client.Framework.Plugin.DeviceManager.Common.Discovery.Interfaces;

namespace Torritix.Client.Framework.Plugin.DeviceManager.Common.Discovery
{
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public class SmBiosReader : ISmBiosReader
    {
        public byte[] GetBytes()
        {
            ManagementScope scope = new ManagementScope(@"\\.\root\wmi");
            ObjectQuery query = new ObjectQuery(@"SELECT * from MSSMBios_RawSMBiosTables");
            
            using (var searcher = new ManagementObjectSearcher(scope, query))
            {
                using (var rows = searcher.Get())
                {
                    foreach (var row in rows)
                    {
                        // Each row is disposed once it has been examined, including the row whose
                        // data is returned.
                        using (row)
                        {
                            foreach (var prop in row.Properties)
                            {
                                if (prop.Name.Equals(@"smbiosdata", StringComparison.CurrentCultureIgnoreCase))
                                {
                                    return (byte[])prop.Value;
                                }
                            }

                            continue;
                        }
                    }

                    throw new InvalidOperationException();
                }
            }
        }
    }
}
