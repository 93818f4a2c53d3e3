/*
 * Decodes a two-byte EC Type-C PD mode status for one port into mode flags and wraps it in an EC
 * scenario. Unlike the other parsers, the constructor takes the whole MmioData, because the port
 * index comes from SubCmds[1] while the status comes from Data. Two exact 16-bit values are
 * treated as markers for an invalid index and a disconnected port. Any other value is read as a
 * bitfield of modes.
 */
using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
using System.Collections;

namespace Torritix.TechHub.Plugins.CommonPlatformServices.Utilities
{
    /// <summary>
    /// EcTypeCPdModeStatusData class inherits from ScenarioData. Parses the first 2 bytes of EC Type-C PD mode status data for the port given in the sub-commands.
    /// </summary>
    public sealed class EcTypeCPdModeStatusData : ScenarioData
    {
        public byte PortIndex { get; }

        public bool InvalidIndex { get; }

        public bool Disconnected { get; }

        public bool Usb3Mode { get; }

        public bool DisplayPortMode { get; }

        public bool ThunderboltMode { get; }

        public bool Usb4Mode { get; }

        public EcTypeCPdModeStatusData(MmioData mmioData) : base(mmioData.Data, 2)
        {
            // This check runs outside the try, so a short SubCmds throws this DtpException
            // directly instead of a wrapped one. It also keeps SubCmds[1] in range.
            if (mmioData.SubCmds.Length < 2)
            {
                throw new Sdk.Exceptions.DtpException("EcTypeCPdModeStatusData: SubCmds.Length is shorter than expected");
            }
            try
            {
                using MemoryStream ms = new MemoryStream(mmioData.Data);
                using BinaryReader br = new BinaryReader(ms);
                ushort rawValue = br.ReadUInt16();
                // The value is read little-endian from the first two bytes. It is then turned back
                // into bytes so its bits can be indexed, and only bits 0 to 3 are used.
                BitArray response = new BitArray(BitConverter.GetBytes(rawValue));
                PortIndex = mmioData.SubCmds[1];
                // The comparison uses the full 16-bit value, so the marker matches only when the
                // second byte is zero. For example, the bytes FF 00 give 0x00FF, and FE 00 gives
                // 0x00FE for the disconnected case.
                if (rawValue == 0xff)
                {
                    InvalidIndex = true;
                    Disconnected = false;
                    Usb3Mode = false;
                    DisplayPortMode = false;
                    ThunderboltMode = false;
                    Usb4Mode = false;
                }
                else if (rawValue == 0xfe)
                {
                    InvalidIndex = false;
                    Disconnected = true;
                    Usb3Mode = false;
                    DisplayPortMode = false;
                    ThunderboltMode = false;
                    Usb4Mode = false;
                }
                else
                {
                    // InvalidIndex is not assigned here, so it keeps its default of false. For
                    // example, the bytes 05 00 set Usb3Mode and ThunderboltMode.
                    Disconnected = false;
                    Usb3Mode = response[0];
                    DisplayPortMode = response[1];
                    ThunderboltMode = response[2];
                    Usb4Mode = response[3];
                }
            }
            catch (Exception e)
            {
                throw new Sdk.Exceptions.DtpException("EcTypeCPdModeStatusData: Failed to parse EC Type-C PD Mode Status data.", e);
            }
        }
    }
    /// <summary>
    /// TypeCPdModeStatus class inherits from BaseEcScenario.
    /// Holds the EcTypeCPdModeStatusData parsed from the given mmio data.
    /// </summary>
    public class TypeCPdModeStatus : BaseEcScenario
    {
        private readonly EcTypeCPdModeStatusData _data;
        public override EcTypeCPdModeStatusData Data
        {
            get
            {
                return _data;
            }
        }

        public TypeCPdModeStatus(MmioData mmioData) : base("BIOSIQ_EMBEDDED_CONTROLLER_EVENT", "Action", "EcTypeCPdModeStatus", "3.4", "EC", BiosIqCategory.Info, BiosIqPriority.High)
        {
            _data = new EcTypeCPdModeStatusData(mmioData);
        }
    }
}
