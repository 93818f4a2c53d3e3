/*
 * Extracts a service tag from the baseboard serial number found in raw SMBIOS data supplied by an
 * ISmBiosReader. GetServiceTag walks the structures until the end-of-table type or the first
 * baseboard structure with strings. It collects that structure's strings and takes the one named
 * by its serial-number string number. Apart from a null log, every failure is logged and reported
 * as an empty string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Torritix.Client.Framework.Plugin.DeviceManager.Common.Discovery.Interfaces;

namespace Torritix.Client.Framework.Plugin.DeviceManager.Common.Discovery
{
    public class SmBiosServiceTag
    {
        private readonly ISmBiosReader _reader;

        /// <summary>
        /// Each structure starts with a type byte and a length byte. The length covers only the
        /// formatted area, which is followed by a set of NUL-terminated strings ending in an extra
        /// NUL.
        /// </summary>
        private const int SmBiosTableTypeOffset = 0;
        private const int SmBiosTableLengthOffset = 1;
        private const int SmBiosTableEndOfTableType = 127;
        
        /// <summary>
        /// Byte 7 of a type 2 (baseboard) structure holds the 1-based number of its serial-number
        /// string, where 0 means none.
        /// </summary>
        private const int SmBiosBaseBoardSerialNumberOffset = 7;
        private const int SmBiosBaseBoardIndex = 2;
        
        public SmBiosServiceTag(ISmBiosReader reader)
        {
            _reader = reader ?? throw new ArgumentNullException(nameof(reader));
        }

        /// <summary>
        /// The log is checked before the try, so a null log throws instead of returning empty.
        /// </summary>
        public string GetServiceTag(Torritix.Client.Framework.Common.ILog log)
        {
            if (log == null)
            {
                throw new ArgumentNullException(nameof(log));
            }

            try
            {
                byte[] smBiosData = _reader.GetBytes();
                int position = 0;
                int serviceTagIndex = -1;
                List<string> serialNumbers = new List<string>();

                while (true)
                {
                    byte type = smBiosData[position + SmBiosTableTypeOffset];
                    byte length = smBiosData[position + SmBiosTableLengthOffset];

                    if (type == SmBiosTableEndOfTableType)
                    {
                        break;
                    }

                    if (type == SmBiosBaseBoardIndex)
                    {
                        // Turns the 1-based string number into a 0-based list index; a 0 becomes
                        // -1, which the final check rejects.
                        serviceTagIndex = smBiosData[position + SmBiosBaseBoardSerialNumberOffset] - 1;
                    }

                    // Skips the formatted area; the check below ensures two bytes remain for the
                    // string set or its double-NUL terminator.
                    position += length;

                    if (position + 2 > smBiosData.Length)
                    {
                        log.Error("Failed to retrieve SMBIOS service tag due to string processing that would exceed structure length");
                        return string.Empty;
                    }

                    if (smBiosData[position] != 0)
                    {
                        // Process string for serial number
                        while (true)
                        {
                            int stringEnd = Array.IndexOf(smBiosData, (byte)0, position);
                            // Array.IndexOf returns the lower bound minus one, here -1, when no
                            // NUL follows.
                            if (stringEnd == smBiosData.GetLowerBound(0) - 1)
                            {
                                log.Error("Failed to retrieve SMBIOS service tag due to end of string not found");
                                return string.Empty;
                            }

                            int stringStart = position;
                            position = stringEnd + 1;
                            // An empty string, which is the second NUL of the terminator, ends the
                            // set. Position has already moved past it, so the continue below lands
                            // on the next structure.
                            if (stringEnd == stringStart)
                            {
                                break; // End of string collection
                            }

                            if (type == SmBiosBaseBoardIndex)
                            {
                                serialNumbers.Add(Encoding.ASCII.GetString(smBiosData.Skip(stringStart).Take(stringEnd - stringStart).ToArray()));
                            }
                        }

                        // Check retrieved serial numbers
                        if (!serialNumbers.Any())
                        {
                            // Non-baseboard structures add no strings, so the walk goes on; the
                            // first baseboard that had strings stops it.
                            continue;
                        }

                        break;
                    }

                    // A structure with no strings must end in two NUL bytes; anything else counts
                    // as corrupt.
                    if (smBiosData[position + 1] != 0)
                    {
                        log.Error("Failed to retrieve SMBIOS service tag due to corrupt structure terminator");
                        return string.Empty;
                    }

                    position += 2;
                }
                
                // Check for service tag
                if (serialNumbers != null && serviceTagIndex >= 0 && serialNumbers.Count > serviceTagIndex)
                {
                    // The serial must split into at least two parts at these separators, and the
                    // first part is returned. For example, ABC1234/XYZ/CN gives ABC1234, while a
                    // serial with no separator is reported as not found.
                    char[] separators = { '/', '.', '!', '$', '@' };
                    string[] serialParts = serialNumbers[serviceTagIndex].Split(separators, StringSplitOptions.RemoveEmptyEntries);
                    
                    if (serialParts.Length > 1)
                    {
                        log.Trace("Located SMBIOS service tag: " + serialParts[0]);
                        return serialParts[0];
                    }

                    log.Error("Failed to locate service tag in SMBIOS data: " + serialNumbers[serviceTagIndex]);
                }
                else
                {
                    log.Error("Failed to locate the SMBIOS service tag");
                }
            }
            catch (Exception e)
            {
                // Exceptions, such as an index past the array end in a truncated table or a
                // failure in the reader, are logged and fall through to the empty result.
                log.Error($"Failed to retrieve SMBIOS service tag due to exception: {e}");
            }

            return string.Empty;
        }
    }
}
