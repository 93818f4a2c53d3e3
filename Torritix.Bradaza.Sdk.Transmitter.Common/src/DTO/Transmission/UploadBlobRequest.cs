using System.IO;
using Torritix.Bradaza.Sdk.Transmitter.Common.Entities;
using Torritix.Bradaza.Sdk.Transmitter.Common.Metadata;

namespace Torritix.Bradaza.Sdk.Transmitter.Common.DTO.Transmission
{
    /// <summary>
    /// A stream for the blob intake, under the file name it is stored as.
    /// </summary>
    public class UploadBlobRequest
    {
        public Message Message { get; set; }
        public ClientConfiguration Configuration { get; set; }
        public Stream Data { get; set; }
        public long TotalDataLength { get; set; }
        public string FileName { get; set; }
        public ApplicationProfile AppProfile { get; set; }
        public EventProfile EventProfile { get; set; }
        public string CorrelationId { get; set; }
    }
}
