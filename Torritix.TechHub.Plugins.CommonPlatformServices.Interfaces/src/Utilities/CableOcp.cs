/*
 * Parses five bytes of EC cable OCP data and wraps them in an EC scenario. The data holds three
 * single-byte bitfields (supported, currently detected, previously detected), each using bits 0
 * and 1 for cable 1 and cable 2, followed by a 16-bit total count. CableOcp only passes the
 * MmioData bytes through and exposes the result as Data.
 */
using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
using System.Collections;

namespace Torritix.TechHub.Plugins.CommonPlatformServices.Utilities
{
    /// <summary>
    /// EcCableOcpData class inherits from ScenarioData. Parses the first 5 bytes of EC cable OCP data.
    /// </summary>
    public sealed class EcCableOcpData : ScenarioData
    {
        public bool Cable1Support { get; }
        public bool Cable2Support { get; }

        public bool Cable1CurrentlyDetected { get; }
        public bool Cable2CurrentlyDetected { get; }

        public bool Cable1PreviouslyDetected { get; }
        public bool Cable2PreviouslyDetected { get; }

        public ushort TotalCount { get; }

        public EcCableOcpData(byte[] data) : base(data, 5)
        {
            try
            {
                using MemoryStream ms = new MemoryStream(data);
                using BinaryReader br = new BinaryReader(ms);
                // Each flag byte is read in turn, so the order of the three ReadBytes calls sets
                // which byte means support, current detection or previous detection. Bits 2 to 7
                // of each byte are ignored.
                BitArray supportBits = new BitArray(br.ReadBytes(1));
                Cable1Support = supportBits[0];
                Cable2Support = supportBits[1];
                BitArray currentlyDetectedBits = new BitArray(br.ReadBytes(1));
                Cable1CurrentlyDetected = currentlyDetectedBits[0];
                Cable2CurrentlyDetected = currentlyDetectedBits[1];
                BitArray previouslyDetectedBits = new BitArray(br.ReadBytes(1));
                Cable1PreviouslyDetected = previouslyDetectedBits[0];
                Cable2PreviouslyDetected = previouslyDetectedBits[1];
                // ReadUInt16 reads little-endian from offsets 3 and 4. For example, the bytes 03
                // 01 02 05 00 give both cables supported, cable 1 currently detected, cable 2
                // previously detected, and TotalCount 5. If fewer than five bytes are present,
                // this read throws EndOfStreamException, which is wrapped.
                TotalCount = br.ReadUInt16();
            }
            catch (Exception e)
            {
                throw new Sdk.Exceptions.DtpException("EcCableOcpData: Failed to parse EC Cable OCP data", e);
            }
        }
    }

    /// <summary>
    /// CableOcp class inherits from BaseEcScenario.
    /// Holds the EcCableOcpData parsed from the given mmio data.
    /// </summary>
    public class CableOcp : BaseEcScenario
    {
        private readonly EcCableOcpData _data;
        public override EcCableOcpData Data
        {
            get
            {
                return _data;
            }
        }

        public CableOcp(MmioData mmioData) : base("BIOSIQ_EMBEDDED_CONTROLLER_EVENT", "Action", "EcCableOcp", "3.4", "EC", BiosIqCategory.Info, BiosIqPriority.High)
        {
            _data = new EcCableOcpData(mmioData.Data);
        }
    }
}
