using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Torritix.Bradaza.Sdk.Transmitter.Common.DTO;
using Torritix.Bradaza.Sdk.Transmitter.Common.Entities;
using Torritix.Bradaza.Sdk.Transmitter.Common.Metadata;

namespace Torritix.Bradaza.Sdk.Transmitter.Common.Interfaces
{
    public interface IBlobStorage
    {
        Task<BlobUploadResult> UploadLargePayloadToBlobStorageAsync(ClientConfiguration configuration, LargePayloadUploadPolicy policy, Stream data, long originalFileSizeInBytes, string fileName, CancellationToken token, ProxySettings proxySettings);

        BlobUploadResult UploadLargePayloadToBlobStorage(ClientConfiguration configuration, LargePayloadUploadPolicy policy, Stream data, long totalDataLength, string fileName, CancellationToken token, ProxySettings proxySettings);
    }
}
