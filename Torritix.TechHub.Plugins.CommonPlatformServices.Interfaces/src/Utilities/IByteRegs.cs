namespace Torritix.TechHub.Plugins.CommonPlatformServices.Utilities
{
    /// <summary>
    /// Defines byte regsregisters.
    /// </summary>
    public interface IByteRegs
    {
        /// <summary>
        /// LSB 8 bits of 16 bit data.
        /// </summary>
        public byte Al { get; set; }

        /// <summary>
        /// Gets or sets unsigned byte in AH.
        /// </summary>
        public byte Ah { get; set; }

        /// <summary>
        /// Gets or sets unsigned byte in Bl.
        /// </summary>
        public byte Bl { get; set; }

        /// <summary>
        /// Gets or sets unsigned byte in Bh.
        /// </summary>
        public byte Bh { get; set; }

        /// <summary>
        /// Gets or sets unsigned byte in Cl.
        /// </summary>
        public byte Cl { get; set; }

        /// <summary>
        /// Gets or sets unsigned byte in Ch.
        /// </summary>
        public byte Ch { get; set; }

        /// <summary>
        /// Gets or sets unsigned byte in Dl.
        /// </summary>
        public byte Dl { get; set; }

        /// <summary>
        /// Gets or sets unsigned byte in Dh.
        /// </summary>
        public byte Dh { get; set; }
    }
}
