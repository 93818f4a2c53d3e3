using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;

namespace Torritix.TechHub.Plugins.CommonPlatformServices.Utilities
{
    /// <summary>
    /// EcKbBacklightData class inherits from ScenarioData. Parses the first 2 bytes of EC keyboard backlight data.
    /// </summary>
    public sealed class EcKbBacklightData : ScenarioData
    {
        public ushort HotkeyCounter { get; }

        /// <summary>
        /// Two bytes, read as one little-endian 16-bit counter.
        /// </summary>
        public EcKbBacklightData(byte[] data) : base(data, 2)
        {
            try
            {
                using MemoryStream ms = new MemoryStream(data);
                using BinaryReader br = new BinaryReader(ms);
                HotkeyCounter = br.ReadUInt16();
            }
            catch (Exception e)
            {
                throw new Sdk.Exceptions.DtpException("EcKbBacklightData: Failed to parse EC KB Backlight Data", e);
            }
        }
    }

    /// <summary>
    /// KbBacklight class inherits from BaseEcScenario.
    /// Holds the EcKbBacklightData parsed from the given mmio data.
    /// </summary>
    public class KbBacklight : BaseEcScenario
    {
        private readonly EcKbBacklightData _data;
        public override EcKbBacklightData Data
        {
            get
            {
                return _data;
            }
        }

        public KbBacklight(MmioData mmioData) : base("BIOSIQ_EMBEDDED_CONTROLLER_EVENT", "Action", "EcKbBacklight", "3.4", "EC", BiosIqCategory.Info, BiosIqPriority.High)
        {
            _data = new EcKbBacklightData(mmioData.Data);
        }
    }
}
