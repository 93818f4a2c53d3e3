/*
 * Builds the upload description for a cached file that is about to be sent, after checking that
 * the file on disk still matches the checksum recorded in its serialized metadata.
 * GetFileUploadMessageAsync fetches an auth token and builds a generic Message through
 * PayloadHelper.GetMessage to reuse its schema, priority and classification fields. It then hashes
 * the file with GetFileChecksumAsync, and only after the hash matches does it copy everything into
 * a FileUploadMessage.
 */
using System.Security.Cryptography;
using Torritix.Bradaza.Sdk.Transmitter.Common.Entities;
using Torritix.TechHub.Common;
using Torritix.TechHub.Sdk.Exceptions;
using Torritix.TechHub.TransmissionDatatypes;

namespace Torritix.TechHub.Plugins.Helper
{
    internal static class FileUploadHelper
    {
        private const string CachedFilePathKey = "cachedfile_path_1";

        /// <summary>
        /// Only the first content blob of the first payload unit is parsed as the FileUpload
        /// record. The file path comes from the custom metadata entry under CachedFilePathKey, not
        /// from that record.
        /// </summary>
        public static async Task<FileUploadMessage> GetFileUploadMessageAsync(TransmissionData transmissionData, ProxySettings proxy, TimeSpan? serverOffset, int retryCount, CancellationToken ct = default)
        {
            ct.ThrowIfCancellationRequested();
            string token = await AuthHelper.GetTokenAsync(proxy, serverOffset, ct).ConfigureAwait(false);
            Message message = PayloadHelper.GetMessage(transmissionData, false, proxy, retryCount, token, ct);
            PayloadUnit payloadUnit = transmissionData.PayloadUnits.First();
            FileUpload fileUpload = FileUpload.Parser.ParseFrom(payloadUnit.Content.First().SerializedBlob);
            string filePath = transmissionData.CustomPayloadMetadata[CachedFilePathKey];
            string checksum;
            using (FileStream fileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read, 4096, useAsync: true))
            {
                checksum = await GetFileChecksumAsync(fileStream, ct);
            }
            // Convert.ToHexString yields uppercase hex, so the comparison ignores case and accepts
            // a stored lowercase checksum. A mismatch throws before any message is built.
            if (!string.Equals(fileUpload.Checksum, checksum, StringComparison.OrdinalIgnoreCase))
            {
                throw new DtpException("FileUploadHelper: GetFileUploadMessageAsync Checksum validation failed for the file " + fileUpload.Value);
            }
            FileUploadMessage fileUploadJson = new FileUploadMessage();
            fileUploadJson.SchemaId = message.SchemaId;
            fileUploadJson.SchemaVersion = message.SchemaVersion;
            fileUploadJson.Priority = message.Priority;
            fileUploadJson.DataClassification = message.DataClassification;
            // Path.GetExtension keeps only the last extension with its dot, so "logs.tar.gz" gives
            // "gz", and a name without an extension gives an empty string.
            fileUploadJson.FileExtension = Path.GetExtension(filePath).Replace(".", string.Empty);
            fileUploadJson.FilePath = filePath;
            fileUploadJson.OriginalByteSize = (int)fileUpload.UFileSize.Value;
            fileUploadJson.CompressedByteSize = (int)fileUpload.FileSizeInBytes.Value;
            fileUploadJson.FileType = fileUpload.FileType;
            fileUploadJson.CompressionType = fileUpload.CompressionType;
            fileUploadJson.FileName = fileUpload.Value;
            fileUploadJson.Checksum = fileUpload.Checksum;
            fileUploadJson.AppCustomMetaData = new Dictionary<string, string>(fileUpload.AppMetadata);
            fileUploadJson.Token = message.Token;
            fileUploadJson.RequestId = fileUpload.RequestId;
            fileUploadJson.ProxySettings = message.ProxySettings;
            fileUploadJson.RetryCount = message.RetryCount;
            return fileUploadJson;
        }

        /// <summary>
        /// Hashes from the stream's current position to its end in 8 KB chunks with SHA-256 and
        /// returns 64 uppercase hex characters. An empty file still yields the digest of empty
        /// input, because the final block is always closed with zero bytes.
        /// </summary>
        public static async Task<string> GetFileChecksumAsync(FileStream fileStream, CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();
            using (SHA256 sha256 = SHA256.Create())
            {
                byte[] buffer = new byte[8192];
                int bytesRead;
                while ((bytesRead = await fileStream.ReadAsync(buffer, ct)) > 0)
                {
                    sha256.TransformBlock(buffer, 0, bytesRead, null, 0);
                    ct.ThrowIfCancellationRequested();
                }
                sha256.TransformFinalBlock(buffer, 0, 0);
                return Convert.ToHexString(sha256.Hash);
            }
        }
    }
}
