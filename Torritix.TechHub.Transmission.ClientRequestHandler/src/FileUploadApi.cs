/*
 * Turns a local file into a single-item upload transmission. The file is validated, then copied
 * as-is (.gz or .zip) or gzipped into a uniquely named file in the secure temp folder. The size
 * and checksum of that staged copy are added to a protobuf FileUpload record, and the checksum and
 * staged path also go into a string dictionary. The record and dictionary are wrapped in one
 * payload unit and passed to the transmission manager, whose TransmissionId is returned. If
 * building or transmitting the payload throws, the staged copy is deleted.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Utilities;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Torritix.TechHub.TransmissionDatatypes;
using Google.Protobuf;

namespace Torritix.TechHub.Transmission
{
    internal class FileUploadApi
    {
        private readonly ITransmissionManager _transmissionManager;
        private readonly IDtpLog _logger;
        private readonly FileSystemUtility _fileSystemUtility;
        private readonly IFileValidator _fileValidator;

        public FileUploadApi(
            ITransmissionManager transmissionManager,
            FileSystemUtility filesystem,            
            IFileValidator fileValidator,
            IDtpLog logger)
        {
            _transmissionManager = transmissionManager;
            _fileSystemUtility = filesystem;            
            _fileValidator = fileValidator;
            _logger = logger;
        }

        /// <summary>
        /// Checks for cancellation before doing any work, and forwards the token to each
        /// asynchronous file operation and to the transmit call.
        /// </summary>
        public virtual async Task<TransmissionId> FileUploadAsync(
            string path,
            ClientInformation clientInformation,
            CollectorPluginInformation collectorPlugin,
            TransmissionConfiguration transmissionConfiguration,
            IEnumerable<KeyValuePair<string, string>> appMetadata,
            string requestId,
            CancellationToken ct = default)
        {
            ct.ThrowIfCancellationRequested();
            _fileValidator.ValidateFile(path);

            var fileExtension = Path.GetExtension(path);
            // This flag decides the record's name, its compression type, the staged file's
            // extension and whether the file is copied or gzipped.
            bool isZip = fileExtension.Equals(".zip", StringComparison.OrdinalIgnoreCase);

            // Normalize optional requestId
            requestId = string.IsNullOrWhiteSpace(requestId) ? null : requestId.Trim();

            // App metadata is optional; avoid nulls
            appMetadata ??= Enumerable.Empty<KeyValuePair<string, string>>();

            // For report.txt this gives Value "report.txt", GZIP and FileType "TXT"; for logs.zip
            // it gives Value "logs", ZIP and "ZIP". Remove(0, 1) strips the leading dot, and a
            // path with no extension gives FileType null. UFileSize is the size of the original
            // file.
            var fileUpload = new FileUpload
            {
                Value = isZip ? Path.GetFileNameWithoutExtension(path) : Path.GetFileName(path),
                CompressionType = isZip ? "ZIP" : "GZIP",
                FileType = !string.IsNullOrWhiteSpace(fileExtension)
                                ? fileExtension.Remove(0, 1).ToUpperInvariant()
                                : null,
                UFileSize = _fileSystemUtility.GetFileSize(path),
                RequestId = requestId
            };

            foreach (var kvp in appMetadata)
            {
                // Uses the indexer, so a repeated key keeps its last value.
                fileUpload.AppMetadata[kvp.Key] = kvp.Value;
            }

            // The "N" format is 32 hex digits with no hyphens, so two uploads of the same file get
            // different staged names.
            var guid = Guid.NewGuid().ToString("N");
            // For C:\data\report.txt this gives FileUpload-<guid>-report.txt.gz in the secure temp
            // folder.
            string cachedfile_path = Path.Combine(KnownFolders.SecureTemp,
                                                  $"FileUpload-{guid}-{Path.GetFileNameWithoutExtension(path)}{Path.GetExtension(path)}.gz");
            if (isZip)
            {
                // Upload zip as a zip file in whatever compression it is already in
                cachedfile_path = Path.ChangeExtension(cachedfile_path, ".zip");
            }
            // These keys carry the staged path and its checksum into the TransmissionData.
            var dictionary = new Dictionary<string, string>();
            dictionary["cachedfile_path_1"] = cachedfile_path;

            if (!_fileSystemUtility.CreateProtectedDirectory(Torritix.TechHub.Common.KnownFolders.SecureTemp))
            {
                // A failure is only logged, and the method goes on to write into the folder
                // anyway.
                _logger.Warning("Failed to create the SecureTemp directory.");
            }

            if (fileExtension.Equals(".gz", StringComparison.OrdinalIgnoreCase)
                || isZip)
            {
                // Already-compressed files are copied byte for byte, overwriting any existing file
                // at the target.
                await _fileSystemUtility.FileCopyAsync(path, cachedfile_path, true, ct)
                    .ConfigureAwait(false);
            }
            else
            {
                await _fileSystemUtility.GZipFileAsync(path, cachedfile_path, ct)
                    .ConfigureAwait(false);
            }

            // Update fields after creating the media
            fileUpload.FileSizeInBytes = _fileSystemUtility.GetFileSize(cachedfile_path);
            // The checksum is taken over the staged copy, so it describes the bytes that are sent
            // rather than the original file.
            fileUpload.Checksum = await _fileSystemUtility.GetFileChecksumAsync(cachedfile_path, ct)
                .ConfigureAwait(false);
            dictionary["cachedfile_checksum_1"] = fileUpload.Checksum;
            try
            {
                // A single item for the request to be served.
                var collectionItems = new CollectionDatatypeItem[] {
                    new CollectionDatatypeItem {
                        // Serialized after the size and checksum are set, so the blob includes
                        // them.
                        SerializedBlob = fileUpload.ToByteArray(),
                        PluginId = collectorPlugin.Id,
                        PluginVersion = collectorPlugin.Version,
                        Timestamp = DateTimeOffset.UtcNow,
                        ItemId = Torritix.TechHub.TransmissionDatatypes.FileUpload.ItemId,
                        CollectionId = Torritix.TechHub.TransmissionDatatypes.FileUpload.CollectionId,
                        Interval = TimeSpan.Zero
                    }
                };

                var payloadUnits = new PayloadUnit(fileUpload.Metadata.DatatypeId, collectionItems)
                {
                    Status = new PayloadUnit.Success()
                };
                var transmissionData = new TransmissionData(clientInformation,
                                                        transmissionConfiguration,
                                                        new PayloadUnit[] { payloadUnits },
                                                        dictionary);

                return await _transmissionManager.TransmitDataAsync(transmissionData, ct)
                    .ConfigureAwait(false);
            }
            catch
            {
                // Only failures inside the try block reach here. The bare throw rethrows the
                // original exception with its stack trace.
                await _fileSystemUtility.FileDeleteAsync(cachedfile_path).ConfigureAwait(false);
                throw;
            }
        }
    }
}
