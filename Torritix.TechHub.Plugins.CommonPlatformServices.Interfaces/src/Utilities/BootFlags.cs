/*
 * Turns the first byte of EC boot-flag data into eight boolean flags, one per bit, and wraps them
 * in an EC scenario. BootFlags passes the MmioData bytes to EcBootFlagsData, keeps the parsed
 * object in a readonly field and exposes it through a Data override with a narrower type. Parse
 * errors leave the BootFlags constructor as a DtpException.
 */
using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
using System.Collections;

namespace Torritix.TechHub.Plugins.CommonPlatformServices.Utilities
{
    /// <summary>
    /// EcBootFlagsData class inherits from ScenarioData. Parses the first byte of EC boot flags data.
    /// </summary>
    public sealed class EcBootFlagsData : ScenarioData
    {
        public bool QuickbootEnabled { get; }

        public bool EdiagsEnabled { get; }

        public bool SplashEnabled { get; }

        public bool WakeFromDockLan { get; }

        public bool RtcPowerOn { get; }

        public bool BiosFlashed { get; }

        public bool WakeFromLan { get; }

        public bool FlashRecovery { get; }


        public EcBootFlagsData(byte[] data) : base(data, 1)
        {
            try
            {
                using MemoryStream ms = new MemoryStream(data);
                using BinaryReader br = new BinaryReader(ms);
                // Every bit of the byte is used, with the least significant bit first. For
                // example, 0x41 (binary 01000001) sets only QuickbootEnabled (bit 0) and
                // WakeFromLan (bit 6). An empty array gives an empty BitArray, so the first index
                // throws and the catch wraps it.
                BitArray response = new BitArray(br.ReadBytes(1));
                QuickbootEnabled = response[0];
                EdiagsEnabled = response[1];
                SplashEnabled = response[2];
                WakeFromDockLan = response[3];
                RtcPowerOn = response[4];
                BiosFlashed = response[5];
                WakeFromLan = response[6];
                FlashRecovery = response[7];
            }
            catch (Exception e)
            {
                throw new Sdk.Exceptions.DtpException("EcBootFlagsData: Failed to parse EC Boot Flags data", e);
            }
        }
    }

    /// <summary>
    /// BootFlags class inherits from BaseEcScenario.
    /// Holds the EcBootFlagsData parsed from the given mmio data.
    /// </summary>
    public class BootFlags : BaseEcScenario
    {
        private readonly EcBootFlagsData _data;

        public override EcBootFlagsData Data
        {
            get
            {
                return _data;
            }
        }

        /// <summary>
        /// The scenario name is "EcBootFlags", the version is "3.4" and the source is "EC". The
        /// category is Info and the priority is High.
        /// </summary>
        public BootFlags(MmioData mmioData) : base("BIOSIQ_EMBEDDED_CONTROLLER_EVENT", "Action", "EcBootFlags", "3.4", "EC", BiosIqCategory.Info, BiosIqPriority.High)
        {
            _data = new EcBootFlagsData(mmioData.Data);
        }
    }
}
