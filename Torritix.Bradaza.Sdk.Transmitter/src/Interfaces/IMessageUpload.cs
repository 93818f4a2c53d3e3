using Torritix.Bradaza.Sdk.Transmitter.Common.Entities;
using Torritix.Bradaza.Sdk.Transmitter.Common.Helper;
using Torritix.Bradaza.Sdk.Transmitter.Common.Metadata;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Torritix.Bradaza.Sdk.Transmitter.Interfaces
{
    /// <summary>
    /// Uploads messages and files to the server.
    /// </summary>
    public interface IMessageUpload
    {
        /// <summary>
        /// Uploads a batch of messages asynchronous.
        /// </summary>
        /// <param name="payloadType"> payload type http or axf. </param>
        /// <param name="messageBatch">The message batch.</param>
        /// <param name="configuration">The client configuration.</param>
        /// <param name="token">The cancellation token to cancel operation.</param>
        /// <returns>
        ///   <see cref="UploadResult"/> description.
        /// </returns>
        Task<UploadResult> UploadMessageBatchAsync(PayloadType payloadType,
                                                   IList<MessageUnit> messageBatch,
                                                   ClientConfiguration configuration,
                                                   CancellationToken token);

        /// <summary>
        /// Uploads a single message asynchronous.
        /// </summary>
        /// <param name="payloadType">payload type http or axf.</param>
        /// <param name="message">The message.</param>
        /// <param name="configuration">The client configuration.</param>
        /// <param name="appProfile">The application profile.</param>
        /// <param name="eventProfile">The event profile.</param>
        /// <param name="token">The cancellation token to cancel operation.</param>
        /// <returns> <see cref="UploadResult"/> description.
        /// </returns>
        Task<UploadResult> UploadMessageAsync(PayloadType payloadType,
                                              Message message,
                                              ClientConfiguration configuration,
                                              ApplicationProfile appProfile,
                                              EventProfile eventProfile,
                                              CancellationToken token);

        /// <summary>
        /// Uploads a single file asynchronous.
        /// </summary>
        /// <param name="payloadType">payload type http or axf.</param>
        /// <param name="message">The message.</param>
        /// <param name="configuration">The client configuration.</param>
        /// <param name="appProfile">The application profile.</param>
        /// <param name="eventProfile">The event profile.</param>
        /// <param name="token">The cancellation token to cancel operation.</param>
        /// <returns> <see cref="UploadResult"/> description.
        /// </returns>
        Task<UploadResult> UploadFileAsync(PayloadType payloadType,
                                              FileUploadMessage message,
                                              ClientConfiguration configuration,
                                              ApplicationProfile appProfile,
                                              EventProfile eventProfile,
                                              CancellationToken token);
    }
}
