using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Versioning;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Torritix.Client.Framework.Common;
using Newtonsoft.Json;

namespace Torritix.Policy.Persistence.File
{
    /// <summary>
    /// Implements the serialization behavior for an encrypted JSON file.
    /// </summary>
    [SupportedOSPlatform("windows")]
    public class DictionarySerializer : IDictionarySerializer
    {
        private readonly ILog _Log;
        private readonly byte[] _Entropy;

        /// <summary>
        /// Constructor for the DictionarySerializer class.
        /// </summary>
        /// <param name="entropy">The entropy to use for encrypting.</param>
        /// <param name="log">The log to use for logging.</param>
        public DictionarySerializer(byte[] entropy, ILog log)
        {
            _Log = log;
            // The entropy must match the bytes later passed to the deserializer, or the saved file
            // cannot be decrypted.
            _Entropy = entropy ?? throw new ArgumentNullException("entropy");
        }

        /// <summary>
        /// Serializes the provided Dictionary{TKey, TValue} and saves it to the JSON file (encrypted)
        /// pointed to by the provided FilePath.
        /// </summary>
        /// <typeparam name="TKey">The data type of the dictionary key.</typeparam>
        /// <typeparam name="TValue">The data type of the dictionary value.</typeparam>
        /// <param name="dictionary">The Dictionary{TKey, TValue} instance to serialize to the provided JSON file.</param>
        /// <param name="filePath">The full path of the file to save.</param>
        /// <param name="cancellationToken">Used to observe a cancellation request made by the caller.</param>
        /// <returns>A void task.</returns>
        /// <exception cref="ArgumentNullException">Throws if either the dictionary or filePath parameters are null.</exception>
        public async Task SaveToFileAsync<TKey, TValue>(Dictionary<TKey, TValue> dictionary, string filePath, CancellationToken cancellationToken)
        {
            try
            {
                // An empty dictionary is valid and is saved as an empty JSON object, which clears
                // the cache.
                if (dictionary == null)
                {
                    throw new ArgumentNullException(nameof(dictionary));
                }
                if (string.IsNullOrWhiteSpace(filePath))
                {
                    throw new ArgumentNullException(nameof(filePath));
                }

                // Serialize object to JSON string.
                var json = JsonConvert.SerializeObject(dictionary);

                // Cancellation is checked only between steps; once the write has started it is not
                // interrupted partway.
                cancellationToken.ThrowIfCancellationRequested();

                // Encrypt the JSON string.
                var jsonBytes = Encoding.UTF8.GetBytes(json);
                // The output can only be decrypted by the same Windows user with the same entropy
                // bytes, so files are not portable across accounts or machines.
                var encryptedData = ProtectedData.Protect(jsonBytes, _Entropy, DataProtectionScope.CurrentUser);

                cancellationToken.ThrowIfCancellationRequested();

                // Write encrypted data to file.
                await Task.Run(() => { System.IO.File.WriteAllBytes(filePath, encryptedData); }, cancellationToken);
            }
            catch (Exception ex)
            {
                _Log?.Error("An error occurred while saving the dictionary: " + ex.Message);
                throw;
            }
        }
    }
}
