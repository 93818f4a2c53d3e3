/*
 * Holds the data section of an MMIO message: one command-class byte, then the sub-command bytes,
 * then payload bytes, written in that order by GetBytes. Each constructor ends in ValidateSelf,
 * which caps the section at 208 bytes.
 */
using System;
using System.IO;
using Torritix.TechHub.Sdk.Exceptions;

namespace Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces
{
    public struct MmioData
    {
        /// <summary>
        /// 208 leaves room for the 16-byte header and 32-byte digest inside a 256-byte MmioBuffer.
        /// </summary>
        private const int RepresentativeSize = 208;

        public byte CmdClass;
        public byte[] SubCmds;
        public byte[] Data;

        /// <summary>
        /// Values run 0 to 4 in declaration order; MmioBuffer.GetTelemetryJson casts CmdClass to
        /// this type.
        /// </summary>
        public enum MmioCmdClass : byte
        {
            MmioEcTelemetry = 0x00,
            MmioEcBattery,
            MmioEcTorritixDiag,
            MmioEcThermal,
            MmioEcGetLog,
        }

        public MmioData(byte cmdClass, byte[] subCmds, byte[] data)
        {
            CmdClass = cmdClass;
            SubCmds = subCmds;
            Data = data;
            ValidateSelf();
        }

        public MmioData(byte cmdClass, byte[] subCmds)
        {
            CmdClass = cmdClass;
            SubCmds = subCmds;
            Data = [];
            ValidateSelf();
        }

        public MmioData(byte[] rawData, int numSubCmds)
        {
            // Needs the class byte plus numSubCmds bytes; the payload may be empty.
            if (rawData.Length < (numSubCmds + 1))
            {
                throw new DtpException($"{nameof(MmioData)}: The provided byte array is not large enough, expected minimum size: {numSubCmds + 1} bytes");
            }

            try
            {
                using var ms = new MemoryStream(rawData);
                using var reader = new BinaryReader(ms);

                this.CmdClass = reader.ReadByte();
                this.SubCmds = reader.ReadBytes(numSubCmds);
                // Payload is everything after the sub-commands, capped at 208; e.g. 5 bytes with
                // numSubCmds 2 give the class, 2 sub-commands and 2 payload bytes.
                this.Data = reader.ReadBytes(Math.Min(rawData.Length - 1 - numSubCmds, RepresentativeSize));
            }
            catch (Exception exception)
            {
                throw new DtpException($"{nameof(MmioData)}: Failed to deserialize raw data", exception);
            }

            // Runs outside the try, so a size failure throws its own DtpException instead of the
            // wrapped one.
            ValidateSelf();
        }

        public void ValidateSelf()
        {
            if (GetSize() > RepresentativeSize || GetBytes().Length > RepresentativeSize)
            {
                throw new DtpException($"{nameof(ValidateSelf)}: The {nameof(MmioData)} structure is more than {RepresentativeSize} bytes");
            }
        }

        public int GetSize()
        {
            return (1 + SubCmds.Length + Data.Length);
        }

        public byte[] GetBytes()
        {
            return [CmdClass, .. SubCmds, .. Data];
        }
    }
}
