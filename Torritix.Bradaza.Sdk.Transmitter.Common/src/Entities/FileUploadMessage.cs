using System.Collections.Generic;

namespace Torritix.Bradaza.Sdk.Transmitter.Common.Entities
{
    /// <summary>
    /// A file on disk to upload, with the sizes and checksum its sender declares.
    /// </summary>
    public class FileUploadMessage : MessageBase
    {
        public string FileName { get; set; }
        public string FileExtension { get; set; }
        public string FilePath { get; set; }
        public string FileType { get; set; }
        public long OriginalByteSize { get; set; }
        public long CompressedByteSize { get; set; }
        public string CompressionType { get; set; }
        public string Checksum { get; set; }
        public string RequestId { get; set; }
        public Dictionary<string, string> AppCustomMetaData { get; set; }
    }
}
