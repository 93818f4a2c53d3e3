namespace Torritix.TechHub.Plugins
{
    using Torritix.TechHub.Datatypes;
    using Torritix.TechHub.Sdk.Common.Identifiers;

    /// <summary>
    /// Camera datatypes extension with extra properties
    /// </summary>
    public class CameraDataEx
    {
        /// <summary>
        /// Gets or sets item ID
        /// </summary>
        public ItemId ItemId
        {
            // Set by CreateCameraDataEx to "Webcam_" followed by the device id, or by the instance
            // id and location when several devices share a PnP id.
            get; set;
        }

        /// <summary>
        /// Gets or sets collection time
        /// </summary>
        public DateTimeOffset CollectionTime
        {
            // Stamped in UTC when the entry is built, not when the caller asks for it.
            get;set;
        }

        /// <summary>
        /// Gets or sets data
        /// </summary>
        public CameraInfo Data
        {
            // Always assigned by CreateCameraDataEx before the entry is returned.
            get;set;
        }
    }
}
