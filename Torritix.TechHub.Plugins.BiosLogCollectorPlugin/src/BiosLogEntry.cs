/*
 * A 16-byte, explicitly laid out view of one raw BIOS log record: several event-code fields
 * overlay the same leading bytes, so the decoder reads whichever view fits the record's log type.
 */
using System.Runtime.InteropServices;

namespace Torritix.TechHub.Plugins
{
    [StructLayout(LayoutKind.Explicit, Size = 16, Pack = 1)]
    public struct BiosLogEntry
    {
        /// <summary>
        /// EventData spans bytes 0-3. The Power, Thermal and Led codes read byte 0, and
        /// ProgressEventCode reads bytes 0-1, which form a little-endian value on a little-endian
        /// host.
        /// </summary>
        [FieldOffset(0x00)]
        public uint EventData;

        [FieldOffset(0x00)]
        public byte PowerEventCode;

        [FieldOffset(0x00)]
        public ushort ProgressEventCode;

        [FieldOffset(0x02)]
        public byte ProgressPowerCode;

        [FieldOffset(0x03)]
        public byte ProgressLedCode;

        [FieldOffset(0x00)]
        public byte ThermalEventCode;

        [FieldOffset(0x00)]
        public byte LedEventCode;

        /// <summary>
        /// Bytes 4-7 hold a packed date and time. DecodeTimestamp reads them as bits 32-63 of the
        /// raw buffer rather than through this field.
        /// </summary>
        [FieldOffset(0x04)]
        public uint Timestamp;

        [FieldOffset(0x08)]
        public byte Flags;

        [FieldOffset(0x09)]
        public byte Sensor0;

        [FieldOffset(0x0A)]
        public byte Sensor1;

        [FieldOffset(0x0B)]
        public byte Sensor2;

        [FieldOffset(0x0C)]
        public byte Sensor3;

        [FieldOffset(0x0D)]
        public byte Sensor4;

        [FieldOffset(0x0E)]
        public byte Type;

        [FieldOffset(0x0F)]
        public byte Valid;
    }
}
