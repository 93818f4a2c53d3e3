/*
 * Wraps one SMBIOS memory device entry and decodes its fields on each read through the
 * SmBiosHelper extensions, which return null when an offset lies past the entry's length. GetAll
 * builds the device list once under a lock and stores it in a static field shared by all
 * instances. The Channel getter depends on that list and throws if GetAll has not run. Year, week
 * and revision code are parsed from two-character slices of the Tag string.
 */
using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
using Torritix.TechHub.Plugins.CommonPlatformServices.Utilities;
using Torritix.TechHub.Datatypes;

namespace Torritix.TechHub.Plugins
{
    internal class MemoryDevice
    {
        /// <summary>
        /// Static, so one lock guards the shared list for every caller.
        /// </summary>
        private static readonly object _sync = new object();
        private readonly ISmBios _smBios;
        private readonly SmBiosStructure _entry;

        internal MemoryDevice(ISmBios smBios, SmBiosStructure entry)
        {
            ArgumentNullException.ThrowIfNull(smBios);

            _smBios = smBios;
            _entry = entry;
        }

        /// <summary>
        /// The list of the Memory devices for all DIMMs
        /// </summary>
        private static List<MemoryDevice>? _allDevices;

        public string GetStringByOffset(byte offset)
        {
            return _smBios.GetStringByOffset(_entry, offset);
        }
        public ulong? ConfiguredSpeed
        {
            get
            {
                // 0 and 0xFFFF both map to null, so only real speeds reach DimmInfo. A field past
                // the entry's end also yields null.
                ushort? v = _smBios.GetU16ByOffset(_entry, 0x20);
                return v == 0 || v == 0xFFFF ? null : v;
            }
        }

        public ulong? Speed
        {
            get
            {
                // Same rule as ConfiguredSpeed, applied to the field at 0x15.
                ushort? v = _smBios.GetU16ByOffset(_entry, 0x15);
                return v == 0 || v == 0xFFFF ? null : v;
            }
        }

        private float? GetVoltage(byte offset)
        {
            ushort? v = _smBios.GetU16ByOffset(_entry, offset);
            // Zero means no value; any other value is divided by 1000, so 1200 gives 1.2. A null
            // read stays null through the lifted division.
            return v == 0 ? null : v / 1000f;
        }

        /// <summary>
        /// Minimum voltage
        /// </summary>
        public float? MinimumVoltage
        {
            get
            {
                return GetVoltage(0x22);
            }
        }

        /// <summary>
        /// Maximum voltage
        /// </summary>
        public float? MaximumVoltage
        {
            get
            {
                return GetVoltage(0x24);
            }
        }

        /// <summary>
        /// Configured voltage
        /// </summary>
        public float? ConfiguredVoltage
        {
            get
            {
                return GetVoltage(0x26);
            }
        }

        public uint? MemoryType
        {
            get
            {
                byte? v = _smBios.GetByteByOffset(_entry, 0x12);
                return v == null ? null : v;
            }
        }

        public ulong? Capacity
        {
            get
            {
                ushort? size_val = _smBios.GetU16ByOffset(_entry, 0xC);
                uint? size_ext = _smBios.GetU32ByOffset(_entry, 0x1C);

                if (size_val == 0 || size_val == 0xFFFF)
                    return null; // not installed or unknown

                // The low 15 bits hold the size, and bit 15 picks the unit: clear means MiB, set
                // means KiB. For example, 0x2000 gives 8192 MiB (8 GiB), and 0x8200 gives 512 KiB.
                // A null read also takes this branch and returns null through lifted arithmetic.
                if (size_val != 0x7FFF)
                    return (ulong)(size_val & 0x7FFF) * ((size_val & 0x8000) == 0 ? (1024UL * 1024UL) : 1024UL);

                // 0x7FFF defers to the 32-bit field at 0x1C, counted in MiB, and a set top bit is
                // rejected.
                if ((size_ext & 0x80000000) != 0)
                    return null; // invalid

                // For example, 32768 becomes 32 GiB expressed in bytes.
                return (ulong)(size_ext & 0x7FFFFFFF) * 1024UL * 1024UL;
            }
        }

        /// <summary>
        /// The additional information about the characteristics of the device
        /// </summary>
        public DimmFormFactor FormFactor
        {
            get
            {
                byte? v = _smBios.GetByteByOffset(_entry, 0xE);
                // Values above 0x10 have no mapping here and fall back to unknown.
                return (v == null || v > 0x10) ? DimmFormFactor.FormFactorUnknown : (DimmFormFactor)v;
            }
        }

        /// <summary>
        /// Configuration of the DIMM relative to other DIMMs
        /// </summary>
        public string Channel
        {
            get
            {
                // Only the first structure of each type is used. A missing structure counts as 0,
                // and a byte read past a structure's end gives null, which fails every comparison
                // below.
                SmBiosStructure? mem_info = _smBios.GetStructsByTypeEx(SupportedStructureTypes.MemoryChannel).FirstOrDefault();
                SmBiosStructure? mb_info = _smBios.GetStructsByTypeEx(SupportedStructureTypes.MemoryArrayMappedAddress).FirstOrDefault();
                if (_allDevices == null)
                    throw new InvalidOperationException("The collection of devices should have been initialized!");
                // A device counts as populated when its Capacity is not null.
                int populated_count = _allDevices.Where(dev => dev.Capacity != null).Count();
                byte? num_ports = (mem_info == null) ? 0 : _smBios.GetByteByOffset(mem_info, 0x6);

                byte? memory_channel = (mb_info == null) ? 0 : _smBios.GetByteByOffset(mb_info, 14);

                // Two populated DIMMs with memory_channel 4 give "Quad". Two DIMMs with two ports
                // but memory_channel 0 give "Dual". One DIMM gives "Single", and none gives "N/A".
                if (populated_count >= 2 && (num_ports >= 2 || memory_channel >= 2))
                {
                    return (memory_channel >= 4) ? "Quad" : "Dual";
                }
                else if (populated_count > 0)
                    return "Single";
                else
                    return "N/A";
            }
        }

        public string Tag
        {
            get
            {
                // Read afresh on every access, so Year, WeekofYear and RevisionCode each query the
                // SMBIOS instance several times.
                return _smBios.GetStringByOffset(_entry, 0x19);
            }
        }

        /// <summary>
        /// The year of manufacture (but never after the current year)
        /// </summary>
        public uint? Year
        {
            get
            {
                // Characters 2–3 are the year and are accepted only if not later than the current
                // year's last two digits, so "23" passes from 2023 on. The length check keeps the
                // slice in range.
                if (!string.IsNullOrEmpty(Tag)
                    && Tag.Length > 3
                    && uint.TryParse(Tag.AsSpan(2, 2), out uint year)
                    && (uint)DateTime.Now.Year % 100 >= year)
                {
                    return year;
                }
                return null;
            }
        }

        /// <summary>
        /// Manufacturing Date
        /// </summary>
        public uint? WeekofYear
        {
            get
            {
                // Characters 4–5 are the week, accepted from 0 to 53.
                if (!string.IsNullOrEmpty(Tag)
                    && Tag.Length > 5
                    && uint.TryParse(Tag.AsSpan(4, 2), out uint week)
                    && week <= 53)
                {
                    return week;
                }
                return null;
            }
        }

        /// <summary>
        /// iBASE DIMM Revision Code
        /// </summary>
        public uint? RevisionCode
        {
            get
            {
                // Characters 6–7 are accepted if they parse as any unsigned number.
                if (!string.IsNullOrEmpty(Tag)
                    && Tag.Length > 7
                    && uint.TryParse(Tag.AsSpan(6, 2), out uint revisionCode))
                {
                    return revisionCode;
                }
                return null;
            }
        }

        /// <summary>
        /// Gets or init all memory devices
        /// </summary>
        /// <param name="smBios">Instance of SmBios to query to get all devices</param>
        internal static List<MemoryDevice> GetAll(ISmBios? smBios)
        {
            // The first call fixes the list for the rest of the process, and later calls ignore
            // their argument. A first call with a null instance, or one whose lookup throws,
            // caches an empty list.
            lock (_sync)
            {
                _allDevices ??= (smBios?.GetStructsByTypeEx(SupportedStructureTypes.MemoryDeviceStructure)?.Select((entry) => new MemoryDevice(smBios, entry)) ?? Enumerable.Empty<MemoryDevice>()).ToList();
            }

            // The shared static list itself is returned, outside the lock.
            return _allDevices;
        }
    }
}
