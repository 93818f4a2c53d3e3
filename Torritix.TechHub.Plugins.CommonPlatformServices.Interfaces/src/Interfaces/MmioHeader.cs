/*
 * Represents the fixed 16-byte MMIO header: package length, version and data length as 16-bit
 * values, then originator and status bytes, then 8 reserved bytes. The field constructor derives
 * PackageLength as header plus data plus a 32-byte digest; the raw constructor reads the first 8
 * bytes and zeroes Reserved. GetBytes writes the layout back, and MmioBuffer hashes those bytes.
 */
using System;
using System.IO;
using Torritix.TechHub.Sdk.Exceptions;

namespace Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces
{
    public struct MmioHeader
    {
        const int RepresentativeSize = 16;

        public ushort PackageLength = default;
        public ushort Version = default;
        public ushort DataLength = default;
        public MmioSource Originator = default;
        public MmioStatus Status = default;
        public byte[] Reserved = new byte[8] { 0, 0, 0, 0, 0, 0, 0, 0 };

        public enum MmioSource : byte
        {
            Host = 1,
            EC
        }

        public enum MmioStatus : byte
        {
            Success = 0x00,
            InvalidRequestVersion = 0x01,
            InvalidOriginator = 0x02,
            InvalidDatalength = 0x03,
            InvalidPackageLength = 0x04,
            InvalidCrypto = 0x10,
            InvalidCommandClass = 0x20,
            InvalidSubcommand = 0x21,
            InvalidCommandArguments = 0x22,
            CommandFailed = 0x23,
            InitialStatus = 0xFF,
        }
        public MmioHeader(ushort version, ushort dataLength, MmioSource originator, MmioStatus status)
        {
            Version = version;
            DataLength = dataLength;
            Originator = originator;
            Status = status;
            // E.g. dataLength 3 gives 16 + 3 + 32 = 51; the ushort cast wraps totals above 65535.
            PackageLength = (ushort)(RepresentativeSize + DataLength + 32 /* from digest */);
            ValidateSelf();
        }

        /// <summary>
        /// Requires at least 16 bytes though only the first 8 are read; any failure, including a
        /// short array, is wrapped in a DtpException.
        /// </summary>
        public MmioHeader(byte[] rawData)
        {
            try
            {
                if (rawData.Length < RepresentativeSize)
                {
                    throw new DtpException($"{nameof(MmioHeader)}: The provided array is not large enough, expected size: {RepresentativeSize} bytes");
                }

                using (var ms = new MemoryStream(rawData))
                using (var reader = new BinaryReader(ms))
                {
                    // BinaryReader reads little-endian, while GetBytes uses BitConverter in host
                    // byte order; the two agree on little-endian hosts.
                    this.PackageLength = reader.ReadUInt16();
                    this.Version = reader.ReadUInt16();
                    this.DataLength = reader.ReadUInt16();
                    // The casts accept any byte, so unknown originator or status values pass
                    // through unchecked.
                    this.Originator = (MmioSource)reader.ReadByte();
                    this.Status = (MmioStatus)reader.ReadByte();
                    // Reserved is reset to zeros rather than read from rawData.
                    this.Reserved = new byte[8] { 0, 0, 0, 0, 0, 0, 0, 0 };
                    this.ValidateSelf();
                }
            }
            catch (Exception exception)
            {
                throw new DtpException($"{nameof(MmioHeader)}: Failed to initialize Mmio Header", exception);
            }
        }

        /// <summary>
        /// Only the serialized length is checked, which exceeds 16 only if Reserved is longer than
        /// 8 bytes.
        /// </summary>
        internal void ValidateSelf()
        {
            if (GetBytes().Length > RepresentativeSize)
            {
                throw new DtpException($"{nameof(ValidateSelf)}: The {nameof(MmioHeader)} structure is more than {RepresentativeSize} bytes");
            }
        }

        public static int GetSize()
        {
            return RepresentativeSize;
        }

        public byte[] GetBytes()
        {
            return [
                .. BitConverter.GetBytes(PackageLength),
                .. BitConverter.GetBytes(Version),
                .. BitConverter.GetBytes(DataLength),
                (byte) Originator,
                (byte) Status,
                .. Reserved,
            ];
        }
    }
}
