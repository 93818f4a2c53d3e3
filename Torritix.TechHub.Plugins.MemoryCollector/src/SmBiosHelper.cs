using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
using Torritix.TechHub.Plugins.CommonPlatformServices.Utilities;


namespace Torritix.TechHub.Plugins
{
    /// <summary>
    /// Centralized Error Handling
    /// </summary>
    internal static class SmBiosHelper
    {
        /// <summary>
        /// Returns default, null for these callers, when the field would run past the entry's
        /// formatted length. Older table versions simply lack the later fields.
        /// </summary>
        public static T? GetValueByOffsetEx<T>(this ISmBios smbios, SmBiosStructure entry, byte offset, uint length)
        {
            // In uint arithmetic: offset 0x1C with length 4 needs an entry length of at least
            // 0x20.
            if (offset + length > entry.Length)
                return default;

            return smbios.GetValueByOffset<T>(entry, offset, length);
        }

        /// <summary>
        /// Protect call from uninitialized/unavailable SmBiosInstance
        /// </summary>      
        public static IEnumerable<SmBiosStructure> GetStructsByTypeEx(this ISmBios smbios, SupportedStructureTypes type)
        {
            try
            {
                // Any exception from the lookup is swallowed, so callers see an empty sequence and
                // cannot tell a failure from no entries.
                return smbios.GetStructsByType(type);
            }
            catch
            {
                return Enumerable.Empty<SmBiosStructure>();
            }
        }

        /// <summary>
        /// Gets SmBios Byte
        /// </summary>
        /// <param name="smbios">ISmBios </param>
        /// <param name="entry">SmBiosStructure</param>
        /// <param name="offset"></param>
        public static byte? GetByteByOffset(this ISmBios smbios, SmBiosStructure entry, byte offset)
        {
            byte[]? bytes = smbios.GetValueByOffsetEx<byte[]>(entry, offset, 1);
            return bytes == null ? null : bytes[0];
        }

        /// <summary>
        /// Gets SmBios UInt16
        /// </summary>
        /// <param name="smbios">ISmBios </param>
        /// <param name="entry">SmBiosStructure</param>
        /// <param name="offset"></param>
        public static ushort? GetU16ByOffset(this ISmBios smbios, SmBiosStructure entry, byte offset)
        {
            byte[]? bytes = smbios.GetValueByOffsetEx<byte[]>(entry, offset, sizeof(ushort));
            // BitConverter uses machine byte order, and the table is little-endian, so this
            // matches on little-endian hosts.
            return bytes == null ? null : BitConverter.ToUInt16(bytes);
        }
        /// <summary>
        /// Gets SmBios UInt32
        /// </summary>
        /// <param name="smbios">ISmBios </param>
        /// <param name="entry">SmBiosStructure</param>
        /// <param name="offset"></param>
        public static uint? GetU32ByOffset(this ISmBios smbios, SmBiosStructure entry, byte offset)
        {
            byte[]? bytes = smbios.GetValueByOffsetEx<byte[]>(entry, offset, sizeof(uint));
            return bytes == null ? null : BitConverter.ToUInt32(bytes);
        }

        /// <summary>
        /// Gets SmBios String
        /// </summary>
        /// <param name="entry">SmBiosStructure</param>
        /// <param name="offset"></param>
        public static string? GetStringByOffset(this ISmBios smbios, SmBiosStructure entry, byte offset)
        {
            // The byte at the offset is a string index into the entry's string set; the length of
            // 1 covers only that index byte.
            return smbios.GetValueByOffsetEx<string>(entry, offset, 1);
        }
    }
}
