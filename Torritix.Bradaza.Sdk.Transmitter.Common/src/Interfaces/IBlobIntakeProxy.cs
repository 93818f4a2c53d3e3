using System.Threading;
using System.Threading.Tasks;
using Torritix.Bradaza.Sdk.Transmitter.Common.DTO.Transmission;

namespace Torritix.Bradaza.Sdk.Transmitter.Common.Interfaces
{
    /// <summary>
    /// Sends a file, a large payload or a batch archive to the blob intake service.
    /// </summary>
    public interface IBlobIntakeProxy
    {
        Task<IntakeResult> UploadLargePayloadToBlobIntakeAsync(UploadBlobRequest request, CancellationToken token);
    }
}
