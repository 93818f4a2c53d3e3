namespace Torritix.TechHub.Plugins.CommonPlatformServices.Utilities
{
    /// <summary>
    /// Defines real word registers.
    /// </summary>
    public interface IRealWordRegs
    {
        /// <summary>
        /// Gets or sets unsigned 16 bit integer in Ax.
        /// </summary>
        public ushort Ax { get; set; }

        /// <summary>
        /// Gets or sets unsigned 16 bit integer in Bx.
        /// </summary>
        public ushort Bx { get; set; }

        /// <summary>
        /// Gets or sets unsigned 16 bit integer in Cx.
        /// </summary>
        public ushort Cx { get; set; }

        /// <summary>
        /// Gets or sets unsigned 16 bit integer in Dx.
        /// </summary>
        public ushort Dx { get; set; }
    }
}
