namespace Torritix.TechHub.Plugins.CommonPlatformServices.Utilities
{
    /// <summary>
    /// IPF Propert Type.
    /// </summary>
    public enum IpfPropertyType
    {
        /// <summary>
        /// NotClassified
        /// </summary>
        NotClassified,

        /// <summary>
        /// Null
        /// </summary>
        Null,

        /// <summary>
        /// Object
        /// </summary>
        Object,

        /// <summary>
        /// String
        /// </summary>
        String,

        /// <summary>
        /// Number
        /// </summary>
        Number,

        /// <summary>
        /// Array
        /// </summary>
        Array,

        /// <summary>
        /// Boolean
        /// </summary>
        Boolean,
    }
}
