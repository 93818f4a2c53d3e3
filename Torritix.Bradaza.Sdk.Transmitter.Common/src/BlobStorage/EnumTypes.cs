namespace Torritix.Bradaza.Sdk.Transmitter.Common.BlobStorage
{
    /// <summary>
    /// Holds the upload modes chosen by UploadPolicy.EnabledUploadType.
    /// </summary>
    internal class EnumTypes
    {
        #region Enums

        /// <summary>
        /// Enabled Upload Type Enum
        /// </summary>
        public enum EnabledUploadType : int
        {
            /// <summary>
            /// Default value is 2. This will use the Stocage library to upload.
            /// </summary>
            DIRECT = 2,
            /// <summary>
            /// Uses the split and upload methodology to upload.
            /// Use this option when default direct fails.
            /// </summary>
            SPLITMERGE = 3,
            /// <summary>
            /// First try using the Storage Library to upload and 
            /// if that fails then try using using the Split and Merge methodology.
            /// </summary>
            FALLBACK = 4
        }
        #endregion Enums
    }
}
