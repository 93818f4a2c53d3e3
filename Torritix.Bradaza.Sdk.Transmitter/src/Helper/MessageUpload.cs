/*
 * Sends telemetry messages, files and batches of messages to an intake service, choosing between
 * an event proxy for small payloads and a blob proxy for files, large payloads and zipped batches.
 * Each public upload builds an UploadResult before its try block and then validates the request.
 * It checks per-schema and per-app limits from TransmissionConfigurationFactory before uploading.
 * Any exception is turned into a TransmissionAction and error type by HandleException. A finally
 * block always runs SetResponseUploadStatus, which updates upload counters, decides retry timing
 * and logs the outcome.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Text;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Linq;
using System.Net.Sockets;
using System.IO.Compression;
using System.Diagnostics;
using Torritix.Bradaza.Sdk.Transmitter.Common.DTO.Transmission;
using Torritix.Bradaza.Sdk.Transmitter.Common.Entities;
using Torritix.Bradaza.Sdk.Transmitter.Common.Exceptions;
using Torritix.Bradaza.Sdk.Transmitter.Common.Helper;
using Torritix.Bradaza.Sdk.Transmitter.Interfaces;
using Torritix.Bradaza.Sdk.Transmitter.Common.Metadata;
using Torritix.Bradaza.Sdk.Transmitter.Common.Metadata.EventHub;
using Torritix.Bradaza.Sdk.Transmitter.Common.Logging;
using Torritix.Bradaza.Sdk.Transmitter.Common.RetryLogic;
using Torritix.Bradaza.Sdk.Transmitter.Common.Interfaces;

namespace Torritix.Bradaza.Sdk.Transmitter.Helper
{
    /// <inheritdoc/>
    public class MessageUpload : IMessageUpload
    {
        #region Class parameters
        /// <summary>
        /// Per-message allowance added to the batch's original-size figure before any payload bytes
        /// are counted; it only affects the logged OrgSize.
        /// </summary>
        private const long MetadataSizeInBytes = 200;
        /// <summary>
        /// Used only for small telemetry payloads sent through EventIntakeUploadAsync.
        /// </summary>
        readonly IEventIntakeProxy _eventInTake;
        /// <summary>
        /// Shared by file uploads, large telemetry payloads and zipped batches.
        /// </summary>
        readonly IBlobIntakeProxy _blobIntake;
        /// <summary>
        /// AppMetadata key whose comma-separated value AddCustomMetadataForAppIds reads and
        /// removes, possibly replacing it with an "SAAppId" entry.
        /// </summary>
        public const string ClientAppIdsKey = "ClientAppIds";

        #endregion

        /// <summary>
        /// Custom Constructor
        /// </summary>
        /// <param name="inTake"></param>
        /// <param name="blobIntake"></param>
        public MessageUpload(IEventIntakeProxy inTake, IBlobIntakeProxy blobIntake)
        {
            // Both proxies are stored as given, with no checks; every upload after construction
            // goes through one of them.
            _eventInTake = inTake;
            _blobIntake = blobIntake;
        }

        /// <summary>
        /// Upload file/file batch into the Unified Data Pipeline
        /// </summary>
        /// <param name="payloadType">telemetry, event or batch </param>
        /// <param name="message">File/File batch content to uploaded</param>
        /// <param name="configuration">Client configuration properties</param>
        /// <param name="appProfile">Specify the app profile for SA Checkin</param>
        /// <param name="eventProfile">Specify the event profile such as event time</param>
        /// <param name="token">Specify cancellation token</param>
        /// <returns></returns>
        public async Task<UploadResult> UploadFileAsync(PayloadType payloadType,
            FileUploadMessage message, ClientConfiguration configuration, ApplicationProfile appProfile, EventProfile eventProfile, CancellationToken token)
        {
            // Created before the try so that the catch and finally blocks always have a result to
            // fill, even when validation throws at once.
            UploadResult uploadResult = new UploadResult { EUID = Guid.NewGuid() };
            try
            {
                // A cancellation here raises OperationCanceledException, which HandleException's
                // default case records as RetryNeeded with a Network error type.
                token.ThrowIfCancellationRequested();
                // Null and empty checks on the shared fields come first, because
                // ValidateRequestFileUpload and later steps dereference appProfile, eventProfile
                // and configuration.
                ValidateMessageContent(message, configuration, appProfile, eventProfile);
                ValidateRequestFileUpload(message);

                string correlationId = Guid.NewGuid().ToString();

                PayloadUploadHelper.LogPayloadRequestMessage(payloadType, message, eventProfile, appProfile,
                    correlationId);
                // Throws RetryAttemptExceeded, UploadLimitExceeded or UploadFailedLimitExd
                // exceptions before any bytes are read from disk.
                ValidateRequestLimits(message, appProfile, eventProfile, correlationId, PayloadType.File);
                // The file path is passed as the data argument and the declared OriginalByteSize
                // as the stream length. The returned result is the same object, now carrying the
                // blob outcome.
                uploadResult = await UploadFileStreamBlobIntakeAsync(payloadType, configuration, message.FilePath, message, appProfile, eventProfile, uploadResult, message.OriginalByteSize, correlationId, token);
            }
            catch (Exception ex)
            {
                // Exceptions never escape; they only set the action, error type and message on
                // uploadResult.
                HandleException(ex, configuration, uploadResult);
            }
            finally { SetResponseUploadStatus(payloadType, uploadResult, message, appProfile, eventProfile);  }
            return uploadResult;
        }

        /// <summary>
        /// Upload telemetry payload into the Unified Data Pipeline
        /// </summary>
        /// <param name="message">Telemetry message content </param>
        /// <param name="configuration">Client configuration properties</param>
        /// <param name="appProfile">Specify the app profile for SA Checkin</param>
        /// <param name="eventProfile">Specify the event profile such as event time</param>
        /// <param name="token">Specify cancellation token</param>
        /// <returns></returns>
        public async Task<UploadResult> UploadMessageAsync(PayloadType payloadType, Message message, ClientConfiguration configuration, ApplicationProfile appProfile, EventProfile eventProfile, CancellationToken token)
        {
            // EUID is generated here and also written into the event metadata at the
            // GetPayloadWithMetadata call below.
            UploadResult uploadResult = new UploadResult { EUID = Guid.NewGuid() };
            try
            {
                var correlationId = Guid.NewGuid().ToString();

                // Unlike the file path, there is no cancellation check before validation; the
                // token is first checked only after the payload has been serialized.
                ValidateMessageContent(message, configuration, appProfile, eventProfile);

                PayloadUploadHelper.LogPayloadRequestMessage(payloadType, message, eventProfile, appProfile,
                    correlationId);

                // A null payload is rejected after the request is logged, so rejected messages
                // still show up in the request log.
                if (message.Payload == null)
                {
                    throw new PreconditionException("Payload can not be empty.");
                }

                // Limits are checked before any serialization work, so a message over its limits
                // never has its payload converted.
                ValidateRequestLimits(message, appProfile, eventProfile, correlationId, PayloadType.Telemetry);

                // Runs before the metadata string is built from appProfile, so any
                // ClientAppIds-to-SAAppId rewrite of AppMetadata is already in place by then.
                AddCustomMetadataForAppIds(appProfile, message.SchemaId);

                // Necessary JsonConvert.SerializeObject is required for JSON content deserialization issue on event depot side
                byte[] payloadBytes = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(message.Payload, Formatting.None));
                // The size passed in is the length of the bare serialized payload, before it is
                // wrapped with metadata.
                var metadata = (GetPayloadWithMetadata(message, configuration.DeviceProfile, appProfile, eventProfile, payloadBytes.Length, uploadResult.EUID));

                // From here payloadBytes holds the whole metadata-wrapped string, so the size
                // limits below measure the wrapped form, not the bare payload.
                payloadBytes = Encoding.UTF8.GetBytes(metadata);

                token.ThrowIfCancellationRequested();

                // The per-schema and per-app upload type decides the route: LargePayload goes to
                // blob intake, and anything else goes to the event proxy.
                if (TransmissionConfigurationFactory.Instance.GetUploadTypeID(message.SchemaId, appProfile.ApplicationId) == UploadTypeID.LargePayload)
                {
                    // Random names keep concurrent large uploads from colliding in blob storage.
                    string fileName = $"{Guid.NewGuid()}-contents.json";
                    // Captured before compression so the log can show both the original and the
                    // compressed size.
                    int originalBytesize = payloadBytes.Length;
                    bool enableCompression = TransmissionConfigurationFactory.Instance.IsLargePayloadCompressionEnabled(message.SchemaId, appProfile.ApplicationId);

                    // With compression on, the size check and the upload both use the gzip bytes,
                    // and the name gains ".gz", e.g. "<guid>-contents.json.gz".
                    if (enableCompression)
                    {
                        payloadBytes = StreamHelper.CompressByteArray(payloadBytes);
                        fileName += ".gz";
                    }

                    SDKLogger.Info($"Act:Uploading, Type:{payloadType}, OrgSize:{originalBytesize}(bytes), " +
                        $"CompSize:{payloadBytes.Length}(bytes), TID:{eventProfile.TelemetryID}");
                    
                    //Dynamic based on the app id  payload-policy based validation
                    var policy = TransmissionConfigurationFactory.Instance.GetBlobIntakePayloadPolicy(message.SchemaId, appProfile.ApplicationId);
                    var maxAllowedSize = policy.MaxFileSizeInBytes;

                    // A policy limit of zero rejects every payload. Otherwise the compressed
                    // length is compared: a limit of 1,000,000 with 1,000,001 bytes after
                    // compression throws PreconditionException, which ends as Failed with a Local
                    // error type.
                    if (maxAllowedSize==0 || payloadBytes.Length > maxAllowedSize)
                    {
                        throw new PreconditionException($"Large payload size {payloadBytes.Length} exceeded the max allowed limit.");
                    }

                    // TotalDataLength is the length of the bytes actually sent, so it is the
                    // compressed length when compression is on.
                    var request = new UploadBlobRequest
                    {
                        Message = message,
                        Configuration = configuration,
                        Data = new MemoryStream(payloadBytes),
                        TotalDataLength = payloadBytes.Length,
                        FileName = fileName,
                        AppProfile = appProfile,
                        EventProfile = eventProfile,
                        CorrelationId = correlationId
                    };
                    // The blob helper updates and returns this same result object, so the EUID set
                    // at the start stays on it.
                    uploadResult = await UploadLargePayloadToBlobIntakeAsync(request, uploadResult, token);
                }
                else 
                {
                    //Dynamic based on app id  api-service-policy validation
                    // max event Hub message size validation
                    var maxEventSize = TransmissionConfigurationFactory.Instance.GetMaxEventSizeInBytes(message.SchemaId, appProfile.ApplicationId);

                    // As with the blob policy, a configured maximum of zero blocks every small
                    // payload. The length checked is the UTF-8 length of the metadata-wrapped
                    // string.
                    if (maxEventSize==0 || payloadBytes.Length > maxEventSize)
                    {
                        throw new PreconditionException($"Small payload size {payloadBytes.Length} bytes exceeded the max allowed limit.");
                    }

                    SDKLogger.Info($"Act:Uploading, Type:{payloadType}, OrgSize:{payloadBytes.Length}(bytes), TID:{eventProfile.TelemetryID}");

                    // The event proxy receives the metadata string itself rather than
                    // payloadBytes.
                    var messagePayload = new PayloadRequest
                    {
                        Message = message,
                        Configuration = configuration,
                        AppProfile = appProfile,
                        EventProfile = eventProfile,
                        CorrelationId = correlationId,
                        MessageMetadata = metadata
                    };
                    // EventIntakeUploadAsync builds its own UploadResult rather than updating the
                    // one created at the start of this method.
                    uploadResult = await EventIntakeUploadAsync(messagePayload, token);
                }
            }
            catch (Exception ex)
            {
                HandleException(ex, configuration, uploadResult);
            }
            finally { SetResponseUploadStatus(payloadType, uploadResult, message, appProfile, eventProfile); }
            return uploadResult;
        }

        /// <summary>
        /// Upload messages in form of batches into the Unified Data Pipeline
        /// </summary>
        /// <param name="payloadType">Payload type such as batch</param>
        /// <param name="messageUnits">Batch of messages</param>
        /// <param name="configuration">Client configuration properties</param>
        /// <param name="token">Specify cancellation token</param>
        /// <returns></returns>
        public async Task<UploadResult> UploadMessageBatchAsync(PayloadType payloadType, IList<MessageUnit> messageUnits, ClientConfiguration configuration, CancellationToken token)
        {
            // Built before the try so that the finally block can copy its final TransmissionAction
            // onto the batched units.
            UploadResult uploadResult = new UploadResult { EUID = Guid.NewGuid() };
            // Stays null if validation fails before a valid unit is found. The finally block uses
            // this to skip status reporting, because it has no message or profiles to report
            // against.
            MessageUnit firstMessageInGroup = null;
            try
            {
                // Only units whose message has this schema ID go into the batch; units with any
                // other schema are ignored and their TransmissionAction is left as it was.
                const int batchSchemaID = 1013;
                string correlationId = Guid.NewGuid().ToString();

                token.ThrowIfCancellationRequested();

                // A null list is rejected here; null entries inside the list are skipped by the
                // filter below.
                if (messageUnits == null || messageUnits.Count == 0)
                {
                    throw new PreconditionException("Message batch cannot be empty.");
                }

                // A unit is kept only if its unit, message and event date are all present and the
                // date parses. Kept units are ordered newest event time first.
                var validMessages = messageUnits
                    .Where(x => x?.Message?.SchemaId == batchSchemaID &&
                                !string.IsNullOrWhiteSpace(x.EventProfile?.EventDateTime) &&
                                DateTime.TryParse(x.EventProfile.EventDateTime, out _))
                    .OrderByDescending(x => DateTime.Parse(x.EventProfile.EventDateTime))
                    .ToList();

                // Reached when every unit was filtered out, for example when all of them have a
                // different schema or an unparsable EventDateTime.
                if (validMessages?.Count == 0)
                {
                    throw new PreconditionException($"Message batch cannot be empty for {batchSchemaID}.");
                }

                // The newest unit stands in for the whole batch: its profiles drive the limit
                // checks, the policy lookup, the logging and the blob request.
                firstMessageInGroup = validMessages.First();

                // Validate retry attempts and upload limits
                ValidateRequestLimits(firstMessageInGroup.Message, firstMessageInGroup.AppProfile,
                    firstMessageInGroup.EventProfile, correlationId, PayloadType.Batch);

                // Build TIDs list string
                var tids = validMessages.Select(m => m.EventProfile.TelemetryID).Aggregate((a, b) => a + "," + b);
                var tidsInfo = $",TIDs:{tids}";
                PayloadUploadHelper.LogPayloadRequestMessage(payloadType, firstMessageInGroup.Message, firstMessageInGroup.EventProfile, firstMessageInGroup.AppProfile,
                    correlationId, tidsInfo);

                // The policy supplies both the maximum entry count and the maximum zipped size for
                // the batch.
                var policy = TransmissionConfigurationFactory.Instance.GetBlobIntakePayloadPolicy(firstMessageInGroup.Message.SchemaId, firstMessageInGroup.AppProfile.ApplicationId);

                // This throws a plain Exception, which HandleException treats as RetryNeeded with
                // a Network error type, not as a local precondition failure. For example, 51 valid
                // units against a limit of 50 ends as RetryNeeded.
                if (validMessages.Count > policy.MaxFileCountPerBatch)
                {
                    throw new Exception($"Max allowed number of messages per batch {policy.MaxFileCountPerBatch} exceeded.");
                }

                // The using block disposes the in-memory zip once the upload has finished.
                // CreateCompressedBatchStream marks each unit it adds as Batched, or as Failed
                // when it cannot add it.
                using (var compressedBatchStream = CreateCompressedBatchStream(payloadType,
                           validMessages, policy.MaxFileSizeInBytes, configuration, correlationId, out var processedMetadata, out var originalTotalSize))
                {
                    // Upload the compressed batch
                    uploadResult = await UploadCompressedBatchAsync(configuration, firstMessageInGroup, compressedBatchStream,
                                   compressedBatchStream.Length, correlationId, token);
                }
            }
            catch (Exception ex)
            {
                HandleException(ex, configuration, uploadResult);
            }
            finally { 
                // Runs even after a failure, so units already marked Batched take the batch's
                // final action, including an action set by HandleException.
                UpdateMessageUnitTxStatus(uploadResult, messageUnits);

                // Without a valid unit there are no profiles to report against, so counters and
                // the response log are skipped.
                if (firstMessageInGroup != null)
                {
                    SetResponseUploadStatus(payloadType, uploadResult, firstMessageInGroup.Message, firstMessageInGroup.AppProfile, firstMessageInGroup.EventProfile);
                }                
            }
            return uploadResult;
        }

        /// <summary>
        /// Copies the batch outcome onto units that CreateCompressedBatchStream marked Batched.
        /// Units in any other state are left alone. If the outcome is something other than Success,
        /// RetryNeeded or Failed (for example AuthTokenRefresh), Batched units stay Batched.
        /// </summary>
        private void UpdateMessageUnitTxStatus(UploadResult uploadResult, IList<MessageUnit> messageUnits)
        {
            const TransmissionActionResult batchedAction = TransmissionActionResult.Batched;

            if (messageUnits != null)
            {
                foreach (var s in messageUnits)
                {
                    if (s.TransmissionAction == batchedAction)
                    {
                        if (uploadResult.TransmissionAction == TransmissionActionResult.Success)
                        {
                            s.TransmissionAction = TransmissionActionResult.Success;
                        }
                        else if (uploadResult.TransmissionAction == TransmissionActionResult.RetryNeeded)
                        {
                            s.TransmissionAction = TransmissionActionResult.RetryNeeded;
                        }
                        else if (uploadResult.TransmissionAction == TransmissionActionResult.Failed)
                        {
                            s.TransmissionAction = TransmissionActionResult.Failed;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Validation of File Upload Request
        /// </summary>
        /// <param name="fileUploadMessage"></param>
        private void ValidateRequestFileUpload(FileUploadMessage fileUploadMessage)
        {
            // Only null and "" are rejected here; a whitespace-only FileName passes.
            if (fileUploadMessage.FileName == null || fileUploadMessage.FileName == "")
            {
                throw new PreconditionException("FileName can not be empty.");
            }
            // Only null is rejected; an empty extension passes this check.
            if (fileUploadMessage.FileExtension == null)
            {
                throw new PreconditionException("File Extension can not be empty.");
            }
            if (string.IsNullOrWhiteSpace(fileUploadMessage.FilePath))
            {
                throw new PreconditionException("File content can not be empty.");
            }
            else
            {
                // Checks the path string itself, which is separate from the FileExtension property
                // that is later used for the type check and the blob name.
                if(!Path.HasExtension(fileUploadMessage.FilePath))
                {
                    throw new PreconditionException("File extension is invalid");
                }
                // A relative path is resolved against the process's current directory before the
                // existence check.
                var fileFullPath = Path.GetFullPath(fileUploadMessage.FilePath);

                if (!File.Exists(fileFullPath))
                {
                    throw new PreconditionException("File path is invalid.");
                }
            }
           if (fileUploadMessage.FileType == null)
            {
                throw new PreconditionException("FileType can not be empty.");
            }
            // A zero byte size is rejected. OriginalByteSize later becomes the stream length, and
            // CompressedByteSize is compared with the policy limit.
            if (fileUploadMessage.OriginalByteSize == 0)
            {
                throw new PreconditionException("OriginalByteSize can not be empty.");
            }
            if (fileUploadMessage.CompressedByteSize == 0)
            {
                throw new PreconditionException("CompressedByteSize can not be empty.");
            }
        }

        /// <summary>
        /// Validation of message content
        /// </summary>
        /// <param name="message"></param>
        /// <param name="configuration"></param>
        /// <param name="appProfile"></param>
        private void ValidateMessageContent(MessageBase message, ClientConfiguration configuration, ApplicationProfile appProfile, EventProfile eventProfile)
        {
            // The order of these checks matters: each null check comes before the first
            // dereference of the same object, for example appProfile before
            // appProfile.ApplicationId and configuration before DeviceProfile and ServerURL.
            if (message == null)
            {
                throw new PreconditionException("Message can not be empty.");
            }
            if (configuration == null)
            {
                throw new PreconditionException("Configuration can not be empty.");
            }
            if (string.IsNullOrWhiteSpace(message.Token))
            {
                throw new PreconditionException("Authorization token can not be empty.");
            }
            if (appProfile == null)
            {
                throw new PreconditionException("Application profile can not be empty.");
            }
            if (eventProfile == null)
            {
                throw new PreconditionException("Event profile can not be empty.");
            }
            if (string.IsNullOrWhiteSpace(appProfile.ApplicationId))
            {
                throw new PreconditionException("App Id can not be empty.");
            }
            if (configuration.DeviceProfile == null)
            {
                throw new PreconditionException("Device profile can not be empty.");
            }
            if (HttpClientHelper.IsValidUrl(configuration.ServerURL) == false)
            {
                throw new PreconditionException("Empty or Invalid Server URL.");
            }
        }

        /// <summary>
        /// Upload large payload into event depot blob service
        /// </summary>
        /// <param name="configuration"></param>
        /// <param name="data"></param>
        /// <param name="fileUploadMessage"></param>
        /// <param name="appProfile"></param>
        /// <param name="eventProfile"></param>
        /// <param name="uploadResult"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        private async Task<UploadResult> UploadFileStreamBlobIntakeAsync(PayloadType payloadType,
            ClientConfiguration configuration, string data, FileUploadMessage fileUploadMessage, ApplicationProfile appProfile, EventProfile eventProfile, UploadResult uploadResult, long totalDataLength, string correlationId, CancellationToken token)
        {
            // Wraps the file message so the blob request and the AppIds step can treat it like any
            // other Message.
            var message = new Message(fileUploadMessage);
            // Validate dynamically the allowed files types with max size per batch based on the app id
            var supportedFileTypes = TransmissionConfigurationFactory.Instance.GetBlobIntakePayloadPolicy(fileUploadMessage.SchemaId, appProfile.ApplicationId).SupportedFileTypes;
            var maxAllowedSize = TransmissionConfigurationFactory.Instance.GetBlobIntakePayloadPolicy(fileUploadMessage.SchemaId, appProfile.ApplicationId).MaxFileSizeInBytes;

            // The list is split on commas with no trimming and compared in lower case. With
            // "zip,json", the extension "JSON" matches, but with "zip, json" the entry " json"
            // never matches "json".
            if (string.IsNullOrEmpty(supportedFileTypes) || !supportedFileTypes.Split(",").Any(x => x.ToLower() == fileUploadMessage.FileExtension.ToLower()))
            {
                throw new PreconditionException($"The requested file type '{fileUploadMessage.FileType}' is not supported, TID:{eventProfile.TelemetryID}");
            }        

            // Only the declared CompressedByteSize is compared with the limit; the actual file
            // length on disk is not measured.
            if (maxAllowedSize==0 ||  fileUploadMessage.CompressedByteSize > maxAllowedSize)
            {
                throw new PreconditionException($"Compressed file size {fileUploadMessage.CompressedByteSize} bytes exceeded the max allowed limit, TID:{eventProfile.TelemetryID}");
            }
            // The extension is lower-cased, so FileName "report" with extension "ZIP" becomes
            // "report.zip".
            var fileName = fileUploadMessage.FileName + "." + fileUploadMessage.FileExtension.ToLower();

            SDKLogger.Info($"Act:Uploading, Type:{payloadType}, CompSize:{fileUploadMessage.CompressedByteSize}(bytes), TID:{eventProfile.TelemetryID}");

            AddCustomMetadataForAppIds(appProfile, message.SchemaId);

            // The file is opened for reading while allowing other readers, and it stays open until
            // the awaited upload completes.
            using (var stream = new FileStream(data, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                var request = new UploadBlobRequest
                {
                    Message = message,
                    Configuration = configuration,
                    Data = stream,
                    TotalDataLength = totalDataLength,
                    FileName = fileName,
                    AppProfile = appProfile,
                    EventProfile = eventProfile,
                    CorrelationId = correlationId
                };
                // The await inside the using block matters: returning the task without awaiting it
                // would close the file stream while the upload is still reading it.
                return await UploadLargePayloadToBlobIntakeAsync(request, uploadResult, token);
            }
        }

        /// <summary>
        /// Upload telemetry payload to event intake proxy
        /// </summary>
        /// <param name="payloadRequest">payload request with telemetry message content  </param>
        /// <param name="token">Specify cancellation token</param>
        /// <returns></returns>
        private async Task<UploadResult> EventIntakeUploadAsync(PayloadRequest payloadRequest, CancellationToken token)
        {
            UploadResult uploadResult = new UploadResult();
            // The timing covers only the proxy call.
            var watch = System.Diagnostics.Stopwatch.StartNew();
            var result = await _eventInTake?.SendEventAsync(payloadRequest, token);
            // Success and ForceConfigRefresh are copied from the proxy result whether or not the
            // call succeeded.
            uploadResult.Success = result.IsSuccess;
            uploadResult.ForceConfigRefresh = result.ForceConfigRefresh;
            watch.Stop();
            if (result.IsSuccess)
            {
                // Response time is recorded only on success; on failure ApiResponseTime keeps its
                // default value.
                uploadResult.ApiResponseTime = watch.ElapsedMilliseconds;
                uploadResult.TransmissionAction = TransmissionActionResult.Success;
                return uploadResult;
            }
            else
            {
                SDKLogger.Error($"Upload payload failed, TID:{payloadRequest.EventProfile.TelemetryID}, CID:{payloadRequest.CorrelationId}.");
                // A failure reported by the proxy is treated as retryable. Exceptions thrown by
                // the proxy go on to the caller's HandleException instead.
                uploadResult.TransmissionAction = TransmissionActionResult.RetryNeeded; 
            }
            return uploadResult;
        }

        /// <summary>
        /// Update common metadata
        /// </summary>
        /// <param name="message"></param>
        /// <param name="deviceProfile"></param>
        /// <param name="profile"></param>
        /// <returns></returns>
        private string GetPayloadWithMetadata(Message message, DeviceProfile deviceProfile, ApplicationProfile appProfile, EventProfile eventProfile, int size, Guid eventId)
        {
            // A fresh EventHubMetadata is made on every call, so no metadata state is shared
            // between messages.
            var data = new EventHubMetadata();
            return EventHubMetadataPayload.GetMetaData(data, appProfile, deviceProfile, eventProfile, message, size, eventId);
        }

        /// <summary>
        /// Upload file/large payload into event depot blob service
        /// </summary>
        /// <param name="configuration"></param>
        /// <param name="message"></param>
        /// <param name="data"></param>
        /// <param name="origenPayloadSize"></param>
        /// <param name="uploadResult"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        private async Task<UploadResult> UploadLargePayloadToBlobIntakeAsync(UploadBlobRequest uploadBlobRequest, UploadResult uploadResult, CancellationToken token)
        {
            // A fallback name is used when the caller gave none; the callers in this class always
            // set one.
            if (String.IsNullOrEmpty(uploadBlobRequest.FileName))
            {
                uploadBlobRequest.FileName = Guid.NewGuid().ToString() + "-contents.json";
            }

            // Marks the result as a blob upload for the response log.
            uploadResult.UploadType = "Blob";

            var watch = System.Diagnostics.Stopwatch.StartNew();

            var result = await _blobIntake?.UploadLargePayloadToBlobIntakeAsync(uploadBlobRequest, token);

            watch.Stop();

            uploadResult.Success = result.IsSuccess;
            uploadResult.ForceConfigRefresh = result.ForceConfigRefresh;
            // On failure this method marks the result passed in as RetryNeeded.
            if (result.IsSuccess)
            {
                uploadResult.ApiResponseTime = watch.ElapsedMilliseconds;
                uploadResult.TransmissionAction = TransmissionActionResult.Success;
            }
            else
            {
                uploadResult.TransmissionAction = TransmissionActionResult.RetryNeeded;
                SDKLogger.Error($"Upload file/large payload failed, TID:{uploadBlobRequest.EventProfile.TelemetryID}," +
                    $"CID:{uploadBlobRequest.CorrelationId}");
            }
            return uploadResult;
        }

        /// <summary>
        /// Overrided Event Hub 
        /// </summary>
        /// <param name="applicationProfile"></param>
        /// <param name="schemaId"></param>
        private static void AddCustomMetadataForAppIds(ApplicationProfile applicationProfile, int schemaId)
        {
            // Any failure here is logged and swallowed, so an AppIds problem never stops an
            // upload.
            try
            {
                // Nothing happens unless AppMetadata exists and holds a non-empty ClientAppIds
                // value.
                if (applicationProfile.AppMetadata!=null && applicationProfile.AppMetadata.TryGetValue(ClientAppIdsKey, out var clientAppIds) && !string.IsNullOrEmpty(clientAppIds))
                {
                    // The key is removed before the expected list is checked, so it disappears
                    // even when nothing matches. A second call on the same profile therefore does
                    // nothing.
                    applicationProfile.AppMetadata.Remove(ClientAppIdsKey);

                    var clientAppIdsExpectedList = TransmissionConfigurationFactory.Instance.GetSAAppIds(schemaId, applicationProfile.ApplicationId);

                    if (clientAppIdsExpectedList!=null && clientAppIdsExpectedList.Any())
                    {
                        // Entries are trimmed only for the case-insensitive comparison, and the
                        // first match is stored as it was written. With "x, Y" and an expected
                        // list of ["y"], the stored SAAppId is " Y", with its leading space.
                        var saAppId = clientAppIds.Split(",").FirstOrDefault(s => clientAppIdsExpectedList.Contains(s.Trim(), StringComparer.OrdinalIgnoreCase));
                        if (!string.IsNullOrEmpty(saAppId))
                        {
                            applicationProfile.AppMetadata["SAAppId"] = saAppId;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SDKLogger.Error($"Failed to add App Id from app metadata: {ex.Message}", ex);
            }
        }

        /// <summary>
        /// Creates a compressed batch as a MemoryStream from a list of messages
        /// </summary>
        private MemoryStream CreateCompressedBatchStream(PayloadType payloadType, IEnumerable<MessageUnit> messages, 
            long maxBatchSizeInBytes, ClientConfiguration configuration, string correlationId, out List<MessageUnitMetadata> processedMetadata, out long originalTotalSize)
        {
            // Not disposed here; the caller owns the returned stream and disposes it after the
            // upload.
            var batchStream = new MemoryStream();
            processedMetadata = new List<MessageUnitMetadata>();
            // Starts from the per-message allowance. For 3 messages this is 600, and each
            // message's wrapped byte count is added below.
            originalTotalSize = MetadataSizeInBytes * messages.Count();
            var batchTids = new List<string>();
            var processedCount = 0;

            // leaveOpen keeps batchStream usable after the archive is disposed. Disposing the
            // archive writes the zip directory, so it must happen before the rewind and return.
            using (var archive = new ZipArchive(batchStream, ZipArchiveMode.Create, leaveOpen: true))
            {
                // Add each message to the ZIP
                foreach (var messageUnit in messages)
                {
                    // A failing unit is marked Failed and skipped, so one bad message does not
                    // abort the whole batch.
                    try
                    {
                        // Validate metadata and eventProfile
                        ValidateMessageContent(messageUnit.Message, configuration, 
                            messageUnit.AppProfile, messageUnit.EventProfile);

                        AddCustomMetadataForAppIds(messageUnit.AppProfile, messageUnit.Message.SchemaId);

                        // Get the compressed bytes
                        var messageBytes = GetPayloadWithMetadata(messageUnit, configuration.DeviceProfile);
                        // Sums the uncompressed sizes for the OrgSize log; it does not affect the
                        // size limit check.
                        originalTotalSize = originalTotalSize + messageBytes.Length;

                        // Create unique filename
                        var fileName = $"{Guid.NewGuid()}-contents.json";

                        // Add to ZIP archive
                        using (var entryStream = archive.CreateEntry(fileName,
                            CompressionLevel.Optimal).Open())
                        {
                            entryStream.Write(messageBytes, 0, messageBytes.Length);
                        }

                        processedMetadata.Add(new MessageUnitMetadata
                        {
                            FNAME = fileName,
                            EDT = messageUnit.EventProfile.EventDateTime,
                            TID = messageUnit.EventProfile.TelemetryID,
                            BID = messageUnit.EventProfile.BundleId
                        });

                        batchTids.Add(messageUnit.EventProfile.TelemetryID);
                        // Batched is a temporary state. UpdateMessageUnitTxStatus later replaces
                        // it with the batch's final outcome.
                        messageUnit.TransmissionAction = TransmissionActionResult.Batched;
                        processedCount++;
                    }
                    catch (Exception ex)
                    {
                        messageUnit.TransmissionAction = TransmissionActionResult.Failed;
                        SDKLogger.Error("Failed to compresss messages in batch: " + ex.Message);
                    }
                }

                if (processedMetadata.Count > 0)
                {
                    // The length is checked after all payload entries are written but before
                    // metadata.json and the zip directory are added, so the file that is finally
                    // sent can be somewhat larger than this figure.
                    if (batchStream.Length > maxBatchSizeInBytes)
                    {
                        // A plain Exception here ends as RetryNeeded through HandleException, and
                        // every unit already marked Batched inherits that outcome.
                        throw new Exception($"Batch size limit reached at {batchStream.Length} bytes");
                    }

                    // Add batch payload file
                    var metadataEntry = archive.CreateEntry("metadata.json", CompressionLevel.Optimal);
                    var metadataJson = JsonConvert.SerializeObject(processedMetadata, Formatting.None);
                    var metadataBytes = Encoding.UTF8.GetBytes(metadataJson);
                    using (var entryStream = metadataEntry.Open())
                    {
                        entryStream.Write(metadataBytes, 0, metadataBytes.Length);
                    }

                    SDKLogger.Info($"Act:Uploading , Type:{payloadType}, Total:{processedCount}(payloads), " +
                        $"OrgSize:{originalTotalSize}(bytes)," + $"CompSize:{batchStream.Length}(bytes), CID:{correlationId}");
                }
                else
                {
                    // Every unit failed, so there is nothing to upload; the units stay Failed and
                    // the batch result becomes RetryNeeded.
                    throw new Exception("No valid messages were processed for batch upload.");
                }
            }

            // Rewinds the stream so the upload reads the zip from its first byte.
            batchStream.Seek(0, SeekOrigin.Begin);
            return batchStream;
        }

        /// <summary>
        /// Gets the payload with metadata as bytes for adding to batch
        /// </summary>
        private byte[] GetPayloadWithMetadata(MessageUnit messageUnit, DeviceProfile deviceProfile)
        {
            // This throw is caught by the per-unit handler in CreateCompressedBatchStream, which
            // marks only that unit as Failed.
            if (messageUnit.Message.Payload == null)
            {
                throw new PreconditionException("Payload cannot be empty");
            }

            var payloadJson = JsonConvert.SerializeObject(messageUnit.Message.Payload, Formatting.None);
            var payloadBytes = Encoding.UTF8.GetBytes(payloadJson);

            // Each batched message gets its own new GUID as its event ID.
            var metadata = GetPayloadWithMetadata(messageUnit.Message, deviceProfile,
                messageUnit.AppProfile, messageUnit.EventProfile, payloadBytes.Length, Guid.NewGuid());

            return Encoding.UTF8.GetBytes(metadata);
        }

        private async Task<UploadResult> UploadCompressedBatchAsync(ClientConfiguration configuration,
            MessageUnit firstMessageInGroup, Stream compressedStream, long compressedSize, string correlationId, CancellationToken token)
        {
            // A new result object, separate from the one created in UploadMessageBatchAsync, is
            // built here and returned to replace it.
            var uploadResult = new UploadResult { UploadType = "Blob" };
            var watch = Stopwatch.StartNew();
            // Random zip names keep separate batches from overwriting each other.
            var fileName = $"{Guid.NewGuid()}-batch.zip";

            var request = new UploadBlobRequest
            {
                Message = firstMessageInGroup.Message,
                Configuration = configuration,
                Data = compressedStream,
                TotalDataLength = compressedSize,
                FileName = fileName,
                AppProfile = firstMessageInGroup.AppProfile,
                EventProfile = firstMessageInGroup.EventProfile,
                CorrelationId = correlationId
            };

            // Exceptions from the proxy propagate to UploadMessageBatchAsync, where
            // HandleException classifies them.
            var result = await _blobIntake.UploadLargePayloadToBlobIntakeAsync(request, token);
            watch.Stop();
            uploadResult.Success = result.IsSuccess;
            uploadResult.ForceConfigRefresh = result.ForceConfigRefresh;
            if (result.IsSuccess)
            {
                uploadResult.TransmissionAction = TransmissionActionResult.Success;
                // Response time is recorded only for a successful upload.
                uploadResult.ApiResponseTime = watch.ElapsedMilliseconds;
            }
            else
            {
                uploadResult.TransmissionAction = TransmissionActionResult.RetryNeeded;
                SDKLogger.Error($"Batch upload failed, TID:{firstMessageInGroup.EventProfile.TelemetryID}," +
                    $"CID:{correlationId}");
            }

            return uploadResult;
        }

        /// <summary>
        /// Handle the known exceptions if any.
        /// </summary>
        /// <param name="ex">Occurred exception</param>
        /// <param name="uploadResult">Transmission result</param>
        /// <param name="configuration">Client configuration details</param>
        private void HandleException(Exception ex, ClientConfiguration configuration, UploadResult uploadResult)
        {
            // Only the first matching case applies. Local precondition and limit errors end as
            // Failed or with the exception's own action, while network, socket and unknown errors
            // are retryable. UnAuthorizedDeviceReg asks for a token refresh.
            switch (ex)
            {
                case PreconditionException preCondEx:
                    SDKLogger.Error(preCondEx.Message);
                    uploadResult.TransmissionAction = TransmissionActionResult.Failed;
                    uploadResult.TransmissionErrorType = TransmissionErrorType.Local;
                    uploadResult.Message = preCondEx.Message;
                    break;

                case PreConditionServerException preCondSvrEx:
                    SDKLogger.Error(preCondSvrEx.Message);
                    uploadResult.TransmissionErrorType = TransmissionErrorType.Network;
                    uploadResult.TransmissionAction = TransmissionActionResult.Failed;
                    uploadResult.Message = preCondSvrEx.Message;
                    break;

                case HttpRetryException hre:
                    SDKLogger.Error(hre.Message);
                    uploadResult.TransmissionAction = TransmissionActionResult.RetryNeeded;
                    uploadResult.TransmissionErrorType = TransmissionErrorType.Network;
                    uploadResult.Message = hre.Message;
                    break;

                case UnAuthorizedDeviceRegException urdEx:
                    SDKLogger.Error(urdEx.Message);
                    uploadResult.TransmissionAction = TransmissionActionResult.AuthTokenRefresh;
                    uploadResult.TransmissionErrorType = TransmissionErrorType.Network;
                    uploadResult.Message = urdEx.Message;
                    break;

                case ProxySettingException pse:
                    SDKLogger.Error(pse.Message);
                    // Only this case sets RefreshPolicy, which asks the caller to reload its
                    // settings before retrying.
                    uploadResult.RefreshPolicy = true;
                    uploadResult.TransmissionAction = TransmissionActionResult.RetryNeeded;
                    uploadResult.TransmissionErrorType = TransmissionErrorType.Client;
                    uploadResult.Message = pse.Message;
                    break;

                case NoInternetException noIntExp:
                    SDKLogger.Error(noIntExp.Message);
                    uploadResult.TransmissionAction = TransmissionActionResult.RetryNeeded;
                    uploadResult.TransmissionErrorType = TransmissionErrorType.Client;
                    uploadResult.Message = noIntExp.Message;
                    break;

                case SocketException se:
                    SDKLogger.Error($"Socket exception: Network connection failed");
                    uploadResult.TransmissionAction = TransmissionActionResult.RetryNeeded;
                    uploadResult.TransmissionErrorType = TransmissionErrorType.Client;
                    uploadResult.Message = se.Message;
                    break;

                case InvalidResponseException re:
                    SDKLogger.Error(re.Message);
                    uploadResult.TransmissionAction = TransmissionActionResult.RetryNeeded;
                    uploadResult.TransmissionErrorType = TransmissionErrorType.Network;
                    uploadResult.Message = re.Message;
                    break;

                case RetryAttemptExceededException traExd:
                    SDKLogger.Error(traExd.Message);
                    uploadResult.TransmissionAction = TransmissionActionResult.Failed;
                    uploadResult.TransmissionErrorType = TransmissionErrorType.Local;
                    uploadResult.Message = traExd.Message;
                    break;

                case UploadLimitExceededException telExd:
                    SDKLogger.Error(telExd.Message);
                    // The action comes from the exception itself, as set from the retry hours when
                    // ValidateRequestLimits threw it.
                    uploadResult.TransmissionAction = telExd.TransmissionActionResult;
                    uploadResult.TransmissionErrorType = TransmissionErrorType.Local;
                    uploadResult.Message = telExd.Message;
                    break;
                case UploadFailedLimitExdException tflExd:
                    SDKLogger.Error(tflExd.Message);
                    uploadResult.TransmissionAction = tflExd.TransmissionActionResult;
                    uploadResult.TransmissionErrorType = TransmissionErrorType.Local;
                    uploadResult.Message = tflExd.Message;
                    break;

                case DisableTelemetryException dted:
                    SDKLogger.Error(dted.Message);
                    uploadResult.TransmissionAction = TransmissionActionResult.Failed;
                    uploadResult.TransmissionErrorType = TransmissionErrorType.Network;
                    uploadResult.Message = dted.Message;
                    break;

                default:
                    SDKLogger.Error(ex.Message);
                    // Unclassified errors, including cancellation and batch limit breaches, are
                    // treated as retryable network problems.
                    uploadResult.TransmissionAction = TransmissionActionResult.RetryNeeded;
                    uploadResult.TransmissionErrorType = TransmissionErrorType.Network;
                    uploadResult.Message = ex.Message;
                    break;
            }
        }

        private static void SetResponseUploadStatus(PayloadType payloadType, UploadResult uploadResult, MessageBase message,
            ApplicationProfile appProfile, EventProfile eventProfile)
        {
            // Any failure here is logged and swallowed, because this runs inside finally blocks
            // and must not hide the upload result.
            try {                 
                int totalUploadCount = 0;
                int totalFailedUploadCount = 0;
                // When an on-demand upload is requested for this schema and app, any non-success
                // outcome becomes Failed, which also skips the retry timing below.
                if (uploadResult?.TransmissionAction != TransmissionActionResult.Success)
                {
                    if (TransmissionConfigurationFactory.Instance.SAOndemandUploadRequested(message.SchemaId, appProfile?.ApplicationId))
                    {
                        uploadResult.TransmissionAction = TransmissionActionResult.Failed;
                    }
                }

                // Counters change only when limit validation is enabled. Successes raise the
                // upload count, and Network-type errors raise the failed count. Local and Client
                // errors only read the failed count, so they never push toward the failed-upload
                // limit.
                if (!TransmissionConfigurationFactory.Instance.DisableRequestLimitValidation(message.SchemaId, appProfile.ApplicationId))
                {
                    if (uploadResult.TransmissionAction == TransmissionActionResult.Success)
                    {
                        totalUploadCount = TransmissioUploadLimitHelper.IncrementUploadCount(message.SchemaId, appProfile.ApplicationId, message.Priority);
                    }
                    else if (uploadResult.TransmissionErrorType == TransmissionErrorType.Network)
                    {
                        totalFailedUploadCount = TransmissioUploadLimitHelper.IncrementFailedUploadCount(message.SchemaId, appProfile.ApplicationId, message.Priority);
                    }
                    else{
                        totalFailedUploadCount = TransmissioUploadLimitHelper.GetFailedUploadCount(message.SchemaId, appProfile.ApplicationId, message.Priority);                            
                    }
                }
                
                // Schema IDs 1 and 2 always wait HBOTPRetryInterval minutes. Other schemas get a
                // randomized duration from the factory, based on priority and the message's
                // RetryCount.
                if (uploadResult.TransmissionAction == TransmissionActionResult.RetryNeeded)
                {
                    uploadResult.RetryDurationInMinutes = 
                        (message.SchemaId == 1) || (message.SchemaId == 2) ? HBOTPRetryInterval : TransmissionConfigurationFactory.Instance.GetRandomizedRetryDurationInMinutes(message.SchemaId, appProfile.ApplicationId, message.Priority, message.RetryCount);
                }
                // Both counts stay 0 when limit validation is disabled or when the branch taken
                // leaves one of them unset.
                PayloadUploadHelper.LogPayloadResponseMessage(payloadType.ToString(), message,
                            eventProfile, appProfile, uploadResult, totalUploadCount, totalFailedUploadCount);
            }
            catch (Exception ex)
            {
                SDKLogger.Error("Failed to set response upload status", ex);
            }
        }

        /// <summary>
        /// General Validations For Upload API
        /// </summary>
        /// <param name="configuration"></param>
        /// <exception cref="PreconditionException"></exception>
        private static void ValidateRequestLimits(MessageBase message, ApplicationProfile appProfile, EventProfile eventProfile, string correlationId, PayloadType payloadType)
        {
            //if Disable the validation ,then  no retry/TotalRequestlimits validation

            if (!TransmissionConfigurationFactory.Instance.DisableRequestLimitValidation(message.SchemaId,
                    appProfile.ApplicationId))
            {
                // The checks run in a fixed order: retry attempts, then the daily upload limit,
                // then the failed-upload limit. The first limit exceeded throws, and the rest are
                // not checked.
                var (retryAttemptExceeded, retryCount) = TransmissioUploadLimitHelper.RetryAttemptExceeded(
                    message, message.SchemaId, appProfile.ApplicationId, message.Priority);

                if (retryAttemptExceeded)
                {
                    throw new RetryAttemptExceededException(
                        $"Failed to upload {payloadType.ToString()} {message.ToRouteInfo()}, " +
                        $"TID:'{eventProfile.TelemetryID}',CID:'{correlationId}',Total retry attempt exceeded.," +
                        $"Retry count:{retryCount}");
                }

                // Upload limit for specified number of requests per day/message, optional:priority
                var (limitExceeded, retryHours, totalUploadAttempts) = TransmissioUploadLimitHelper.UploadLimitExceeded(
                    message.SchemaId, appProfile.ApplicationId, message.Priority);
                
                if (limitExceeded)
                {
                    // The retry hours travel inside the exception, and HandleException copies its
                    // TransmissionActionResult onto the result.
                    throw new UploadLimitExceededException(
                        $"Failed to upload {payloadType.ToString()} {message.ToRouteInfo()}, " +
                        $"TID:'{eventProfile.TelemetryID}',CID:'{correlationId}',Upload limit exceeded.," +
                        $"Total count:{totalUploadAttempts}", retryHours);
                }

                var (failed_limitExceeded, failedRetryHours, totalFailedUploadAttempts) = TransmissioUploadLimitHelper.UploadFailedLimitExceeded(
                    message.SchemaId, appProfile.ApplicationId, message.Priority);
                
                if (failed_limitExceeded)
                {
                    throw new UploadFailedLimitExdException(
                        $"Failed to upload {payloadType.ToString()} {message.ToRouteInfo()}, " +
                        $"TID:'{eventProfile.TelemetryID}',CID:'{correlationId}',Upload failed limit exceeded.," +
                        $"Total count:{totalFailedUploadAttempts}", failedRetryHours);
                }
            }
            
            // Payload request validation against the profile policy containing response code
            DisableAPIErrorCodesMapper.ValidateForDisableTransmission(message,
                appProfile.ApplicationId);
        }

        /// <summary>
        /// The retry wait, in minutes, for schema IDs 1 and 2 in SetResponseUploadStatus. It is
        /// static and not readonly, so it applies to every instance.
        /// </summary>
        private static int HBOTPRetryInterval = 60; 
    }
}
