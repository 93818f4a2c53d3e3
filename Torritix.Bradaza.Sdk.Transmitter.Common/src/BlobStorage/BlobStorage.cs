/*
 * Uploads a stream to Azure Blob Storage through one shared instance, picking a method from the
 * policy's EnabledUploadType. The methods are a single SDK-managed upload, a manual split into
 * staged blocks committed as one list, or the SDK upload followed by split-merge when it fails.
 * Both paths build a new container client from the policy's storage address, SAS token, retry and
 * timeout settings. Both place the blob under a folder path formatted with the current UTC time.
 * Direct-upload failures come back inside BlobUploadResult, while split-merge failures are logged
 * and handed to a BubbleException.
 */
using Azure.Storage;
using Azure.Storage.Blobs;
using Azure.Storage.Blobs.Models;
using Azure.Storage.Blobs.Specialized;
using Torritix.Bradaza.Sdk.Transmitter.Common.DTO;
using Torritix.Bradaza.Sdk.Transmitter.Common.Entities;
using Torritix.Bradaza.Sdk.Transmitter.Common.Exceptions;
using Torritix.Bradaza.Sdk.Transmitter.Common.Helper;
using Torritix.Bradaza.Sdk.Transmitter.Common.Interfaces;
using Torritix.Bradaza.Sdk.Transmitter.Common.Logging;
using System.Diagnostics;

namespace Torritix.Bradaza.Sdk.Transmitter.Common.BlobStorage
{
    /// <summary>
    /// Class to facilitate upload of large payload to azure blob storage using Storage library.
    /// </summary>
    public sealed class BlobStorage : IBlobStorage, IDisposable
    {
        #region Fields

        /// <summary>
        /// The shared instance, created lazily by Instance and cleared by Dispose.
        /// </summary>
        private static BlobStorage? _instance;
        /// <summary>
        /// Guards creation of _instance so that concurrent first reads of Instance build a single
        /// object.
        /// </summary>
        private static readonly object LockObj = new object();
        /// <summary>
        /// Used by the split-merge catch block; it is only assigned in the Instance getter, and the
        /// constructor is private, so it is set once any instance exists.
        /// </summary>
        private static BubbleException? _bubbleException = null;

        #endregion

        #region Constructor
        /// <summary>
        /// Default constructor.
        /// </summary>
        private BlobStorage()
        {
            // Ignores the default constructor.
        }

        /// <summary>
        /// Singleton implementation
        /// Gets the storage client object
        /// </summary>
        public static IBlobStorage? Instance
        {
            get
            {
                // The outer check skips the lock once the instance exists; the inner check stops a
                // thread that waited on the lock from building a second object.
                if (_instance == null)
                {
                    lock (LockObj)
                    {
                        if (_instance == null)
                        {
                            _instance = new BlobStorage();
                        }
                        // Runs on each locked pass, so a read after Dispose creates a new
                        // BubbleException together with the new instance.
                        _bubbleException = new BubbleException();
                    }
                }

                return _instance;
            }
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Upload Large Payload To Blob Storage.
        /// </summary>
        /// <param name="configuration">ClientConfiguration</param>
        /// <param name="policy">Large payload upload policy.</param>
        /// <param name="data">stream.</param>
        /// <param name="originalFileSizeInBytes">File size in bytes.</param>
        /// <param name="fileName">file name.</param>
        /// <param name="token">Cancellation token.</param>
        /// <param name="proxySettings">Http properties.</param>
        /// <returns>BlobUploadResult.</returns>
        public async Task<BlobUploadResult> UploadLargePayloadToBlobStorageAsync(ClientConfiguration configuration, LargePayloadUploadPolicy policy, Stream data, long originalFileSizeInBytes, string fileName, CancellationToken token, ProxySettings proxySettings)
        {
            BlobUploadResult uploadResult = new BlobUploadResult();

            // The null-conditional reads make uploadType null when policy or BlobUploadPolicy is
            // null, and null falls to the default branch.
            var uploadType = policy?.BlobUploadPolicy?.EnabledUploadType;
            switch (uploadType)
            {
                // Type 3 uses split-merge only, with no SDK-managed attempt.
                case (int)EnumTypes.EnabledUploadType.SPLITMERGE:
                    uploadResult = await UploadLogFileDirectSplitMerge(configuration, policy, data, fileName, proxySettings);
                    break;
                // Type 4 retries with split-merge only when the SDK upload reports failure;
                // GetFileBlocks rewinds the stream to position 0, so the retry reads from the
                // start even if the first attempt consumed it.
                case (int)EnumTypes.EnabledUploadType.FALLBACK:
                    SDKLogger.Debug("Upload file with FALLBACK method called.", LoggerComponentName.TXSDK);
                    uploadResult = await UploadLogFileDirectAsync(policy, data, fileName, proxySettings, configuration, token);
                    if (!uploadResult.UploadStatus)
                    {
                        uploadResult = await UploadLogFileDirectSplitMerge(configuration, policy, data, fileName, proxySettings);
                    }
                    break;
                // Type 2, any other number and a null type all use the SDK-managed upload.
                default:
                    uploadResult = await UploadLogFileDirectAsync(policy, data, fileName, proxySettings, configuration, token);
                    break;
            }
            SDKLogger.Debug($"Upload type based on Policy is {uploadType}. Uploading file status {uploadResult.UploadStatus}.", LoggerComponentName.TXSDK);
            return uploadResult;
        }

        /// <summary>
        /// UploadLargePayloadToBlobStorage.
        /// </summary>
        /// <param name="configuration">ClientConfiguration.</param>
        /// <param name="policy">Large payload upload policy.</param>
        /// <param name="data">stream.</param>
        /// <param name="totalDataLength">File size in bytes.</param>
        /// <param name="fileName">file name.</param>
        /// <param name="token">Cancellation token.</param>
        /// <param name="proxySettings">Http properties.</param>
        /// <returns>BlobUploadResult.</returns>
        public BlobUploadResult UploadLargePayloadToBlobStorage(ClientConfiguration configuration, LargePayloadUploadPolicy policy, Stream data, long totalDataLength, string fileName, CancellationToken token, ProxySettings proxySettings)
        {
            // Task.Run keeps the awaits off the caller's synchronization context while .Result
            // blocks this thread; any exception arrives wrapped in an AggregateException.
            return Task.Run(() => UploadLargePayloadToBlobStorageAsync(configuration, policy, data, totalDataLength, fileName, token, proxySettings)).Result;
        }

        /// <summary>
        /// Upload log file to blob storage.
        /// </summary>
        /// <param name="policy">policy.</param>
        /// <param name="data">data.</param>
        /// <param name="fileName">filename.</param>
        /// <param name="token">optional cancellation token.</param>
        private async Task<BlobUploadResult> UploadLogFileDirectAsync(LargePayloadUploadPolicy policy, Stream data, string fileName, ProxySettings proxySettings, ClientConfiguration clientConfiguration, CancellationToken token = default)
        {
            BlobUploadResult uploadResult = new BlobUploadResult();
            // Declared outside the try block so the catch handlers can put it in the failure text;
            // it stays empty if resolving the folder throws.
            string folderPath = string.Empty;
            SDKLogger.Debug("Upload file with direct method called.", LoggerComponentName.TXSDK);
            try
            {
                string fileExtension = Path.GetExtension(fileName).Replace(".", string.Empty).ToUpper();
                // The SDK sends a payload up to InitialTransferSize in one request and splits a
                // larger one into pieces of at most MaximumTransferSize, with up to
                // MaximumConcurrency in flight at once.
                BlobUploadOptions options = new BlobUploadOptions
                {
                    TransferOptions = new StorageTransferOptions
                    {
                        InitialTransferSize = policy.BlobUploadPolicy.StorageLibraryOptions.BlobThresholdInBytes,
                        MaximumTransferSize = policy.BlobUploadPolicy.StorageLibraryOptions.ChunkSizeInBytes,
                        MaximumConcurrency = policy.BlobUploadPolicy.StorageLibraryOptions.ParallelThreadCount
                    }
                };
                // A new client is built on every call, so policy values are read again for each
                // upload.
                var blobClient = GetBlockBlob(policy, out folderPath, proxySettings, clientConfiguration, fileName);
                // The timing covers only the upload call, not the client setup.
                Stopwatch watch = Stopwatch.StartNew();
                await blobClient.UploadAsync(data, options, token);
                watch.Stop();
                uploadResult.UploadStatus = true;
                // Keeps the full blob name including the folder prefix, whereas the split-merge
                // path keeps only the last segment.
                uploadResult.FileKey = blobClient.Name;
                uploadResult.FolderPath = folderPath;
                uploadResult.TimeTakenForUpload = watch.Elapsed.TotalMilliseconds;
                SDKLogger.Debug("Upload file with direct method called completed with success.", LoggerComponentName.TXSDK);
            }
            catch (Azure.RequestFailedException rfe)
            {
                uploadResult.UploadStatus = false;
                string errorMessage = $@"Invalid server request, resource not found.";
                SDKLogger.Error("Failed to upload large payload. " + errorMessage, LoggerComponentName.TXSDK);
                uploadResult.ExceptionMessage = errorMessage;
                PayloadForFailedDirectUpload(rfe, rfe.Message, uploadResult, policy, fileName, folderPath, data.Length);
            }
            catch (Exception ex)
            {
                uploadResult.UploadStatus = false;
                string errorMessage = $@"An internal error occured during blob upload.";
                string exceptionMessage = ex.Message.Contains("No such host is known") ? "Network disconnected or No such host is known." : ex.Message;
                SDKLogger.Error("Failed to upload large payload. " + errorMessage, LoggerComponentName.TXSDK);
                uploadResult.ExceptionMessage = exceptionMessage;
                PayloadForFailedDirectUpload(ex, ex.Message, uploadResult, policy, fileName, folderPath, data.Length);
            }
            return uploadResult;
        }

        /// <summary>
        /// Writes the failure text into ExceptionMessage and uses the inner exception's message
        /// when there is one, for example "FileName: app.log, FileSizeInBytes: 2048, BlobPath:
        /// logs/folder/, Retries: 3, Exception: ...". Retries shows the configured count, not the
        /// number of attempts made.
        /// </summary>
        private void PayloadForFailedDirectUpload(Exception ex, string exception, BlobUploadResult uploadResult, LargePayloadUploadPolicy policy, string fileName, string folderPath, Int64 lengthInBytes)
        {
            // Both values are null when BlobUploadPolicy is null, and the formatted text then
            // shows them as empty.
            var retryCount = policy.BlobUploadPolicy?.StorageLibraryOptions.RetryCount;
            var containerName = policy.BlobUploadPolicy?.ContainerName;
            string exceptionMessage = exception;
            if (ex.InnerException != null)
            {
                exceptionMessage = ex.InnerException.Message;
            };
            uploadResult.ExceptionMessage = string.Format("{0}: {1}, {2}: {3}, {4}: {5}/{6}, {7}: {8}, {9}: {10}", "FileName", fileName, "FileSizeInBytes", lengthInBytes, "BlobPath", containerName, folderPath, "Retries", retryCount, "Exception", exceptionMessage);
        }

        /// <summary>
        /// Split the big file into multiple chunks and upload it individually using split and upload method.
        /// </summary>
        /// <param name="configuration">ClientConfiguration.</param>
        /// <param name="policy">Large payload upload policy.</param>
        /// <param name="bytesContent">byte array.</param>
        /// <param name="fileName">file name.</param>
        /// <param name="proxySettings">Http properties.</param>
        /// <returns>BlobUploadResult.</returns>
        private async Task<BlobUploadResult> UploadLogFileDirectSplitMerge(ClientConfiguration configuration, LargePayloadUploadPolicy policy, Stream bytesContent, string fileName, ProxySettings proxySettings)
        {
            BlobUploadResult uploadResult = new BlobUploadResult();
            HashSet<string> blocklist = new HashSet<string>();

            // This check sits outside the try block, so a missing SplitMergeOptions throws
            // ServicePolicyException to the caller instead of returning a failed result.
            if (policy.BlobUploadPolicy.SplitMergeOptions == null)
            {
                throw new ServicePolicyException("Policy returned is null");
            }

            // Only the chunk size comes from SplitMergeOptions; this path still takes its retries
            // and timeouts from StorageLibraryOptions through GetBlobContainerClient.
            int blockSize = (int)policy.BlobUploadPolicy.SplitMergeOptions.ChunkSizeInBytes;
            SDKLogger.Debug("Upload file with UploadLogFileDirectSplitMerge method called.", LoggerComponentName.TXSDK);
            try
            {
                string folderPath = string.Empty;
                var cloudBlockBlob = GetBlockBlobClient(policy, out folderPath, proxySettings, configuration, fileName);
                CommitBlockListOptions blockListOptions = new CommitBlockListOptions();
                Stopwatch watch = Stopwatch.StartNew();
                // The whole stream is read into in-memory blocks before any block is sent.
                var fileBlocks = await GetFileBlocks(bytesContent, blockSize);
                foreach (FileBlock fileBlock in fileBlocks)
                {
                    // Blocks are staged one at a time with synchronous calls, and none become part
                    // of the blob until the commit below.
                    cloudBlockBlob.StageBlock(fileBlock.Id, fileBlock.Content);
                    blocklist.Add(fileBlock.Id);
                }
                // Committing the collected ids makes the staged blocks the blob's content.
                await cloudBlockBlob.CommitBlockListAsync(blocklist);
                watch.Stop();
                uploadResult.TimeTakenForUpload = watch.Elapsed.TotalMilliseconds;
                // Keeps only the text after the last slash, so a blob named logs/folder/app.log
                // gives the key app.log.
                uploadResult.FileKey = cloudBlockBlob.Name.Substring(cloudBlockBlob.Name.LastIndexOf('/') + 1);
                uploadResult.FolderPath = folderPath;
                uploadResult.UploadStatus = true;
            }
            catch (Exception ex)
            {
                // The exception is not rethrown, and the result is returned without UploadStatus
                // ever being set to true.
                SDKLogger.Error("SplitMerge upload failed.", ex, LoggerComponentName.TXSDK);
                _bubbleException.SubscribeBubbleException(ex, configuration);
            }

            return uploadResult;
        }

        /// <summary>
        /// Creates a new service client per call with a pinned service version, exponential retry
        /// and the policy's retry count and timeout.
        /// </summary>
        private static BlobContainerClient GetBlobContainerClient(LargePayloadUploadPolicy policy, ProxySettings proxySettings, ClientConfiguration clientConfiguration)
        {
            BlobClientOptions options = new BlobClientOptions(BlobClientOptions.ServiceVersion.V2023_11_03);
            options.Retry.MaxRetries = policy.BlobUploadPolicy.StorageLibraryOptions.RetryCount;
            options.Retry.Mode = Azure.Core.RetryMode.Exponential;
            options.Retry.NetworkTimeout = TimeSpan.FromSeconds(policy.BlobUploadPolicy.StorageLibraryOptions.TimeOutInSeconds); // Setting the per-try timeout for Network operations.
            // Requests go through the HttpClient from HttpClientHelper, built with the caller's
            // configuration and proxy settings.
            options.Transport = new Azure.Core.Pipeline.HttpClientTransport(HttpClientHelper.GetDefaultHttpClient(clientConfiguration, false, null, proxySettings));
            var blobUri = policy.ServiceRoutingPolicy.StorageBaseAddress;
            var containerName = policy.BlobUploadPolicy.ContainerName;
            var sasToken = policy.ServiceSecurityPolicy.SasToken;
            // The base address and SAS token are joined with nothing between them, so the token
            // must carry its own query separator.
            var serviceClient = new BlobServiceClient(new Uri(blobUri + sasToken), options);
            return serviceClient.GetBlobContainerClient(containerName);
        }

        /// <summary>
        /// Returns a general BlobClient for the SDK-managed upload, while GetBlockBlobClient below
        /// returns a BlockBlobClient for staging blocks; both resolve the folder the same way.
        /// </summary>
        private BlobClient GetBlockBlob(LargePayloadUploadPolicy policy, out string folderPath, ProxySettings proxySettings, ClientConfiguration clientConfiguration, string? fileName = null)
        {
            folderPath = GetFolderName(policy.BlobUploadPolicy.BlobPath);
            // GetFolderName supplies the slash between folder and file; a null fileName adds
            // nothing, so the folder itself becomes the blob name.
            string blobPath = folderPath + fileName;
            var blobContainerClient = GetBlobContainerClient(policy, proxySettings, clientConfiguration);
            return blobContainerClient.GetBlobClient(blobPath);
        }

        private BlockBlobClient GetBlockBlobClient(LargePayloadUploadPolicy policy, out string folderPath, ProxySettings proxySettings, ClientConfiguration clientConfiguration, string? fileName = null)
        {
            folderPath = GetFolderName(policy.BlobUploadPolicy.BlobPath);
            string blobPath = folderPath + fileName;
            var blobContainerClient = GetBlobContainerClient(policy, proxySettings, clientConfiguration);
            return blobContainerClient.GetBlockBlobClient(blobPath);
        }

        /// <summary>
        /// Adds a trailing slash, then treats the configured path as a composite format string
        /// filled with the current UTC time.
        /// </summary>
        private string GetFolderName(string folderName)
        {
            if (!folderName.EndsWith("/"))
            {
                folderName += "/";
            }
            DateTime currentUniversalTime = DateTime.UtcNow;
            // All four arguments are the same instant, so a path such as logs/{0:yyyy}/{1:MM}
            // gives year and month folders; literal braces or an index above 3 make Format throw
            // FormatException.
            return String.Format(folderName, currentUniversalTime, currentUniversalTime, currentUniversalTime, currentUniversalTime);
        }

        /// <summary>
        /// Get files blocks.
        /// </summary>
        private async Task<IEnumerable<FileBlock>> GetFileBlocks(Stream fileContent, int blockSize)
        {
            HashSet<FileBlock> fileBlocks = new HashSet<FileBlock>();
            // Reading Length and Position needs a seekable stream. An empty stream yields no
            // blocks, so the commit receives an empty list.
            if (fileContent.Length == 0)
            {
                return fileBlocks;
            }
            fileContent.Position = 0; // Reset the position.
            int blockId = 0;
            // With 25 bytes and a block size of 10, the loop reads 10, 10 and 5 bytes as blocks 0,
            // 1 and 2, and i ends at 25.
            for (int i = 0; i < fileContent.Length;)
            {
                // A new buffer per block gives each MemoryStream its own bytes rather than a
                // shared, overwritten array.
                byte[] chunk = new byte[blockSize];
                // Setting the position from i makes each read start exactly where the previous
                // block ended.
                fileContent.Position = i;
                int bytesRead = await fileContent.ReadAsync(chunk, 0, blockSize);
                // Stops if the stream ends before the reported Length is reached.
                if (bytesRead == 0)
                {
                    break;
                }

                // The MemoryStream exposes only the bytes actually read. Each id encodes a
                // four-byte int, so all ids have the same length, as the block blob service
                // requires within one blob.
                fileBlocks.Add(new FileBlock
                {
                    Content = new MemoryStream(chunk, 0, bytesRead),
                    Id = Convert.ToBase64String(BitConverter.GetBytes(blockId))
                });
                i = i + bytesRead;
                blockId++;
            }
            return fileBlocks;
        }

        /// <summary>
        /// Dispose.
        /// </summary>
        public void Dispose()
        {
            // Only clears the static reference, so the next Instance read builds a new object;
            // existing references keep working.
            _instance = null;
        }

        #endregion
    }
}
