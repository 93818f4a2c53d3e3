using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
using System.Collections;

namespace Torritix.TechHub.Plugins.CommonPlatformServices.Utilities
{
    /// <summary>
    /// EcAcAdapterIdData class inherits from ScenarioData. Parses the first 3 bytes of EC AC adapter ID data.
    /// </summary>
    public sealed class EcAcAdapterIdData : ScenarioData
    {
        public ushort AcAdapterDesignPower { get; }
        public bool AcIsPresent { get; }
        public bool PsidIsRead { get; }

        /// <summary>
        /// The base is given the expected length of 3 bytes: a 16-bit power value followed by one
        /// flag byte.
        /// </summary>
        public EcAcAdapterIdData(byte[] data) : base(data, 3)
        {
            try
            {
                using MemoryStream ms = new MemoryStream(data);
                using BinaryReader br = new BinaryReader(ms);
                // BinaryReader reads little-endian, so bytes 0x41 0x00 give 65.
                AcAdapterDesignPower = br.ReadUInt16();
                // BitArray index 0 is the least significant bit of the byte.
                BitArray response = new BitArray(br.ReadBytes(1));
                AcIsPresent = response[0];
                PsidIsRead = response[1];
            }
            catch (Exception e)
            {
                // Any read failure, such as too few bytes, is rethrown as DtpException with the
                // original as the inner exception.
                throw new Sdk.Exceptions.DtpException("EcAcAdapterIdData: Failed to parse EC AC Adapter ID data", e);
            }
        }
    }

    /// <summary>
    /// AcAdapterId class inherits from BaseEcScenario.
    /// Holds the EcAcAdapterIdData parsed from the given mmio data.
    /// </summary>
    public class AcAdapterId : BaseEcScenario
    {
        private readonly EcAcAdapterIdData _data;
        public override EcAcAdapterIdData Data
        {
            get
            {
                return _data;
            }
        }

        public AcAdapterId(MmioData mmioData) : base("BIOSIQ_EMBEDDED_CONTROLLER_EVENT", "Action", "EcAcAdapterId", "3.4", "EC", BiosIqCategory.Info, BiosIqPriority.High)
        {
            // Parsing happens in the constructor, so a bad buffer fails construction.
            _data = new EcAcAdapterIdData(mmioData.Data);
        }
    }
}
