/*
 * Holds one block of a split upload: its base64 block id and a stream over that block's bytes.
 */
namespace Torritix.Bradaza.Sdk.Transmitter.Common.BlobStorage
{
    internal class FileBlock
    {
        #region Properties

        /// <summary>
        /// Block Id
        /// </summary>
        public string? Id
        {
            set;
            get;
        }

        /// <summary>
        /// Block content
        /// </summary>
        public Stream? Content
        {
            set;
            get;
        }
        #endregion
    }
}
