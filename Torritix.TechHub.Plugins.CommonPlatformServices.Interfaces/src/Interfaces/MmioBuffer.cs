/*
 * Builds, parses and checks a message buffer laid out as a 16-byte MmioHeader, an MmioData section
 * of at most 208 bytes, and a 32-byte SHA-256 digest over the header and data bytes. Each
 * constructor fills Header and Data, sets or reads Digest, and ends with ValidateSelf, which
 * recomputes the hash and rejects any mismatch. A buffer whose header or data changes after
 * construction therefore fails validation until Digest is recomputed. GetBytes emits the three
 * sections in that order, and GetTelemetryJson picks a reader type from the command class and
 * first sub-command of a successful response.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using Torritix.TechHub.Plugins.CommonPlatformServices.Utilities;
using Torritix.TechHub.Sdk.Exceptions;

namespace Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces
{
    public struct MmioBuffer
    {
        /// <summary>
        /// 256 = 16 header bytes + 208 data bytes + 32 digest bytes, the largest total ValidateSelf
        /// accepts.
        /// </summary>
        private const int RepresentativeSize = 256;

        public MmioHeader Header; // 16 bytes total
        public MmioData Data;   // up to 208 bytes total
        /// <summary>
        /// GetBytes appends this after the data, and ValidateSelf requires it to equal a fresh
        /// SHA-256 of Header.GetBytes() followed by Data.GetBytes().
        /// </summary>
        public byte[] Digest; // 32 bytes

        /// <summary>
        /// Any exception from either part's ValidateSelf is replaced by a DtpException that does
        /// not carry the inner cause.
        /// </summary>
        public MmioBuffer(MmioHeader header, MmioData data)
        {
            // Make sure the arguments are valid
            try
            {
                header.ValidateSelf();
                data.ValidateSelf();
            }
            catch
            {
                throw new DtpException("Invalid Arguments");
            }

            Header = header;
            Data = data;

            // Set header.DataLength with the data's size to maintain consistency
            Header.DataLength = (ushort)(data.GetBytes().Length);

            // Calculate Digest
            using (var sha256 = SHA256.Create())
            {
                // The hash covers the header after DataLength has been overwritten, so the stored
                // digest matches what ValidateSelf recomputes.
                byte[] hashInput = [.. Header.GetBytes(), .. Data.GetBytes()];
                Digest = [.. sha256.ComputeHash(hashInput)];

                ValidateSelf();
            }
        }

        /// <summary>
        /// Parses header, then DataLength bytes of data, then an optional digest; numSubCmds tells
        /// MmioData how many bytes after the class byte are sub-commands. Every failure, including
        /// a digest mismatch, surfaces as a DtpException wrapping the cause.
        /// </summary>
        public MmioBuffer(byte[] rawData, int numSubCmds, bool forceRehash = false)
        {
            try
            {
                // Minimum is the 16 header bytes plus the class byte plus the sub-commands; e.g.
                // numSubCmds 2 needs at least 19 bytes.
                if (rawData.Length < (numSubCmds + MmioHeader.GetSize() + 1))
                {
                    throw new DtpException($"{nameof(MmioBuffer)}: The provided byte array is not large enough, expected minimum size: {numSubCmds + MmioHeader.GetSize() + 1} bytes");
                }

                using (var ms = new MemoryStream(rawData))
                using (var reader = new BinaryReader(ms))
                {
                    Header = new MmioHeader(reader.ReadBytes(MmioHeader.GetSize()));

                    // Taken from the header as sent, not derived from rawData.Length.
                    ushort dataSize = Header.DataLength;

                    // The data section must hold at least the class byte and the sub-commands;
                    // e.g. numSubCmds 2 with DataLength 2 throws.
                    if (numSubCmds + 1 > dataSize)
                    {
                        throw new DtpException($"{nameof(MmioBuffer)}: Length of data ({dataSize}) section parameter must be smaller than the number of sum commands parameter plus one ({numSubCmds + 1})");
                    }

                    // ReadBytes stops at the end of rawData, so a truncated section reaches
                    // MmioData shorter than DataLength, and MmioData checks only for numSubCmds +
                    // 1 bytes.
                    Data = new MmioData(reader.ReadBytes(dataSize), numSubCmds);

                    // Digest is 256 bit = 32 bytes
                    const int sha256_Length = 32;

                    // A digest is read only when at least 32 bytes follow the data and forceRehash
                    // is false; e.g. 51 bytes with DataLength 3 leave 51 − 16 − 3 = 32, so the
                    // stored digest is used. Otherwise it is computed locally and the check below
                    // always passes.
                    if (rawData.Length - reader.BaseStream.Position >= sha256_Length && !forceRehash)
                    {
                        Digest = reader.ReadBytes(sha256_Length);
                    }
                    else
                    {
                        using (var sha256 = SHA256.Create())
                        {
                            byte[] hashInput = [.. Header.GetBytes(), .. Data.GetBytes()];
                            Digest = [.. sha256.ComputeHash(hashInput)];
                        }
                    }

                    // A stored digest that does not match the parsed header and data throws here.
                    ValidateSelf();
                }
            }
            catch (Exception exception)
            {
                throw new DtpException($"{nameof(MmioBuffer)}: Failed to initialize Mmio Buffer", exception);
            }
        }

        /// <summary>
        /// Builds a host request with version 0, status Success and no payload; DataLength counts
        /// the class byte plus sub-commands, e.g. two sub-commands give DataLength 3 and
        /// PackageLength 16 + 3 + 32 = 51, equal to GetBytes().Length.
        /// </summary>
        public MmioBuffer(byte cmdClass, byte[] subCmds)
        {
            Header = new(0, (ushort)(subCmds.Length + 1), MmioHeader.MmioSource.Host, MmioHeader.MmioStatus.Success);
            Data = new(cmdClass, subCmds);

            // Calculate Digest
            using (var sha256 = SHA256.Create())
            {
                byte[] hashInput = [.. Header.GetBytes(), .. Data.GetBytes()];
                Digest = [.. sha256.ComputeHash(hashInput)];
                ValidateSelf();
            }
        }

        public string GetTelemetryJson()
        {
            // Declared to return string so it can stand as a switch arm; it always throws
            // DtpException.
            string ThrowNotImplementedException(byte cmdClass, byte subCmd)
            {
                throw new DtpException($"{nameof(GetTelemetryJson)}: Not Implemented for cmdClass {cmdClass} and subCmd {subCmd}");
            }

            // Only a Success status is parsed; any other status throws before Data is read.
            if (Header.Status != MmioHeader.MmioStatus.Success)
            {
                // Something went wrong with the EC response, don't bother trying to parse
                throw new InvalidOperationException();
            }

            // Only the first sub-command is matched, and an empty SubCmds throws
            // IndexOutOfRangeException here. The cast accepts any byte; class values outside the
            // enum fall to the default arm.
            var telemetryCommand = new TelemetryCommand((MmioData.MmioCmdClass)Data.CmdClass, Data.SubCmds[0]);

            #region --- Convert to JSON
            // Telemetry sub-commands 0x00–0x05 and diagnostic sub-commands 0x00–0x03 build a type
            // from Data and return its JSON; every other pair, listed or not, throws DtpException.
            return telemetryCommand switch
            {
                { CmdClass: MmioData.MmioCmdClass.MmioEcTelemetry, SubCmd: 0x00 }   => new Prochot(Data).GetJsonString(),
                { CmdClass: MmioData.MmioCmdClass.MmioEcTelemetry, SubCmd: 0x01 }   => new Plx(Data).GetJsonString(),
                { CmdClass: MmioData.MmioCmdClass.MmioEcTelemetry, SubCmd: 0x02 }   => new KbBacklight(Data).GetJsonString(),
                { CmdClass: MmioData.MmioCmdClass.MmioEcTelemetry, SubCmd: 0x03 }   => new NonTorritixBattStatus(Data).GetJsonString(),
                { CmdClass: MmioData.MmioCmdClass.MmioEcTelemetry, SubCmd: 0x04 }   => new BootFlags(Data).GetJsonString(),
                { CmdClass: MmioData.MmioCmdClass.MmioEcTelemetry, SubCmd: 0x05 }   => new AcpiWakeupSource(Data).GetJsonString(),

                { CmdClass: MmioData.MmioCmdClass.MmioEcBattery, SubCmd: 0x00 }     => ThrowNotImplementedException(Data.CmdClass, Data.SubCmds[0]),
                { CmdClass: MmioData.MmioCmdClass.MmioEcBattery, SubCmd: 0x01 }     => ThrowNotImplementedException(Data.CmdClass, Data.SubCmds[0]),
                { CmdClass: MmioData.MmioCmdClass.MmioEcBattery, SubCmd: 0x02 }     => ThrowNotImplementedException(Data.CmdClass, Data.SubCmds[0]),

                { CmdClass: MmioData.MmioCmdClass.MmioEcTorritixDiag, SubCmd: 0x00 }    => new CableOcp(Data).GetJsonString(),
                { CmdClass: MmioData.MmioCmdClass.MmioEcTorritixDiag, SubCmd: 0x01 }    => new TypeCTotalPort(Data).GetJsonString(),
                { CmdClass: MmioData.MmioCmdClass.MmioEcTorritixDiag, SubCmd: 0x02 }    => new TypeCPdModeStatus(Data).GetJsonString(),
                { CmdClass: MmioData.MmioCmdClass.MmioEcTorritixDiag, SubCmd: 0x03 }    => new AcAdapterId(Data).GetJsonString(),

                { CmdClass: MmioData.MmioCmdClass.MmioEcThermal, SubCmd: 0x00 }     => ThrowNotImplementedException(Data.CmdClass, Data.SubCmds[0]),
                { CmdClass: MmioData.MmioCmdClass.MmioEcThermal, SubCmd: 0x01 }     => ThrowNotImplementedException(Data.CmdClass, Data.SubCmds[0]),
                { CmdClass: MmioData.MmioCmdClass.MmioEcThermal, SubCmd: 0x02 }     => ThrowNotImplementedException(Data.CmdClass, Data.SubCmds[0]),
                { CmdClass: MmioData.MmioCmdClass.MmioEcThermal, SubCmd: 0x03 }     => ThrowNotImplementedException(Data.CmdClass, Data.SubCmds[0]),

                { CmdClass: MmioData.MmioCmdClass.MmioEcGetLog, SubCmd: 0x01 }      => ThrowNotImplementedException(Data.CmdClass, Data.SubCmds[0]),
                { CmdClass: MmioData.MmioCmdClass.MmioEcGetLog, SubCmd: 0x03 }      => ThrowNotImplementedException(Data.CmdClass, Data.SubCmds[0]),
                { CmdClass: MmioData.MmioCmdClass.MmioEcGetLog, SubCmd: 0x04 }      => ThrowNotImplementedException(Data.CmdClass, Data.SubCmds[0]),

                _ => ThrowNotImplementedException(Data.CmdClass, Data.SubCmds[0]),
            };
            #endregion
        }

        /// <summary>
        /// Checks in order: total size ≤ 256, digest length ≤ 32, then equality with a fresh
        /// SHA-256 of header and data bytes; a digest shorter than 32 bytes fails the equality
        /// test.
        /// </summary>
        public void ValidateSelf()
        {
            if (GetSize() > RepresentativeSize)
            {
                throw new DtpException($"Size of object is larger than expected. Expected: {RepresentativeSize} | Actual: {GetSize()}");
            }

            const int sha256_Length = 32;

            if (Digest.Length > sha256_Length)
            {
                throw new DtpException($"Instance's Crypto Digest is too large, expected {sha256_Length} bytes (256 bit)");
            }

            using (var sha256 = SHA256.Create())
            {
                byte[] hashInput = [.. Header.GetBytes(), .. Data.GetBytes()];
                var digest = sha256.ComputeHash(hashInput);

                if (!digest.SequenceEqual(Digest))
                {
                    throw new DtpException("recalculated Crypto Digest does not match the instance's Digest.");
                }
            }
        }

        public int GetSize()
        {
            // Header size is the constant 16, not the length of Header.GetBytes().
            return MmioHeader.GetSize() + Data.GetSize() + Digest.Length;
        }

        public byte[] GetBytes()
        {
            // Header Reserved bytes come from the struct, and parsing resets them to zeros rather
            // than copying them from rawData.
            return [.. Header.GetBytes(), .. Data.GetBytes(), .. Digest];
        }

        /// <summary>
        /// Private positional record so the switch can apply property patterns to CmdClass and
        /// SubCmd together.
        /// </summary>
        private record TelemetryCommand(MmioData.MmioCmdClass CmdClass, byte SubCmd);
    }
}
