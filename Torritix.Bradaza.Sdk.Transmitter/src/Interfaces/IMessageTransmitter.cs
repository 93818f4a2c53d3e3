using Torritix.Bradaza.Sdk.Transmitter.Common.Entities;
using Torritix.Bradaza.Sdk.Transmitter.Common.Metadata;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Torritix.Bradaza.Sdk.Transmitter.Interfaces
{
    /// <summary>
    /// Transmits messages to the server.
    /// </summary>
    public interface IMessageTransmitter
    {
        /// <summary>
        /// Sends a single event.
        /// </summary>
        /// <param name="token">Client Authentication token.</param>
        /// <param name="AppProfile">Application Profile Object</param>
        /// <param name="eventProfile" >event Profile Object</param>
        /// <param name="proxySettings">Proxy Settings If Agent want to override from Config.</param>
        /// <param name="schemaId">SchemaID of the Oneltime Message event</param>
        /// <param name="schemaVersion">schemaVersion of the Oneltime Message event.</param>
        /// <param name="canToken">Cancellation Token for User</param>
        /// <returns>The Actual upload Result along with details. <see cref="UploadResult"/></returns>
        Task<UploadResult> SendOneTimePingAsync(string token,
                                                ApplicationProfile AppProfile,
                                                EventProfile eventProfile,
                                                ProxySettings proxySettings = null,
                                                int schemaId = 2, int schemaVersion = 1,
                                                CancellationToken canToken = default);

        /// <summary>
        /// Sends a Heart Beat Event.
        /// </summary>
        /// <param name="token">Client Authentication token.</param>
        /// <param name="AppProfile">Application Profile Object</param>
        /// <param name="eventProfile" >event Profile Object</param>
        /// <param name="proxySettings">Proxy Settings If Agent want to override from Config.</param>
        /// <param name="schemaId">SchemaID of the hearbeat event</param>
        /// <param name="schemaVersion">schemaVersion of the heartbeat event.</param>
        /// <param name="canToken">Cancellation Token for User</param>
        /// <returns>The Actual upload Result along with details. <see cref="UploadResult"/></returns>
        Task<UploadResult> SendHeartBeatAsync(string token,
                                                ApplicationProfile AppProfile,
                                                EventProfile eventProfile,
                                                ProxySettings proxySettings = null,
                                                int schemaId = 1, int schemaVersion = 1,
                                                CancellationToken canToken = default);

        /// <summary>
        /// Sends a message.
        /// </summary>
        /// <param name="message">The message to be transmitted.</param>
        /// <param name="eventProfile">Profile object</param>
        /// <param name="AppProfile">Appprofile object</param>
        /// <param name="canToken">Cancellation Token for User</param>
        Task<UploadResult> SendMessageAsync(Message message, ApplicationProfile AppProfile, EventProfile eventProfile, CancellationToken canToken = default);

        /// <summary>
        /// Checks if base serialization is enabled for the given schemaId, schemaVersion and priority.
        /// </summary>
        /// <param name="schemaId">Schema Identifier.</param>
        /// <param name="schemaVersion">Schema Version.</param>
        /// <param name="priority">Priority Level</param>
        /// <returns>True if base serialization is enabled, false otherwise.</returns>
        bool BaseSerConfigEnabled(int schemaId, int schemaVersion, int priority);

        /// <summary>
        /// Gets the Serialization configuration information for the given. schemaId. 
        /// </summary>
        /// <param name="schemaId">Schema Identifier.</param>
        /// <param name="applicationId">Caller Application iD for MTQC.</param>
        /// <returns>The serialization configuration.</returns>
        int GetSerializationConfig(int schemaId, string applicationId);

        /// <summary>
        /// Uploads a file.
        /// </summary>
        /// <param name="message">File upload message containng the required metadata.</param>
        /// <param name="eventProfile">Profile object</param>
        /// <param name="AppProfile">Appprofile object</param>
        /// <param name="canToken">Cancellation Token for User</param>
        Task<UploadResult> UploadFileAsync(FileUploadMessage message, ApplicationProfile AppProfile, EventProfile eventProfile, CancellationToken canToken = default);

        /// <summary>
        /// Refreshes the transmission configuration asynchronous.
        /// </summary>
        /// <param name="token">Client Authentication token.</param>
        /// <param name="AppProfile">client info to register if not already done.</param>
        /// <param name="eventProfile">client info to register if not already done.</param>
        /// <param name="canToken">Cancellation Token</param>
        /// <param name="clientProxy">Proxy Settings If Agent want to override from Config.</param>
        /// <param name="forceRefresh">Set to true if Force Refresh Is Required.</param>
        /// <returns>TransmissionConfigInfoResult</returns>
        Task<TransmissionConfigInfoResult> RefreshTransmissionConfigAsync(string token,
                                                                ApplicationProfile AppProfile,
                                                                EventProfile eventProfile,
                                                                CancellationToken canToken, ProxySettings clientProxy = null, bool forceRefresh = false);

        /// <summary>
        /// Sends the batch of event into serialized batches, compressed if configured and uploaded to the correct topic and endpoints. 
        /// </summary>
        /// <param name="messageBatch">Batch of events complete with agent and device info.</param>
        /// <param name="canToken"> cancell token is user value</param>
        /// <returns>UploadResult</returns>
        Task<UploadResult> SendMessageBatchAsync(IList<MessageUnit> messageBatch, CancellationToken canToken = default);

        /// <summary>
        /// To hold the server offset
        /// </summary>
        /// <returns>return the offset in timespan</returns>
        TimeSpan? GetServerOffset();

        /// <summary>
        /// Perform Finalization Logic if Required
        /// </summary>
        void Dispose();
    }
}
