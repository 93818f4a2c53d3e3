using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Versioning;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.Exceptions;
using Torritix.Client.Framework.Security;
using Torritix.Client.Framework.Security.Interfaces;
using Torritix.Policy.Manager.Common;
using Newtonsoft.Json;

namespace Torritix.Policy.Persistence.File
{
    /// <summary>
    /// Implements the Deserialization behavior for a JSON File.
    /// </summary>
    [SupportedOSPlatform("windows")]
    public class DictionaryDeserializer : IDictionaryDeserializer
    {
        private readonly ILog _Log;
        private readonly byte[] _Entropy;

        /// <summary>
        /// Constructor for the DictionaryDeserializer.
        /// </summary>
        /// <param name="entropy">The extra security entropy.</param>
        /// <param name="log">The log to use for logging.</param>
        public DictionaryDeserializer(byte[] entropy, ILog log)
        {
            _Log = log;
            // A null entropy is rejected here so that a missing value surfaces at construction
            // rather than as a decrypt failure later.
            _Entropy = entropy ?? throw new ArgumentNullException("entropy");
        }

        /// <summary>
        /// Load a JSON file and deserialize it.
        /// </summary>
        /// <typeparam name="TKey">The type of the key.</typeparam>
        /// <typeparam name="TValue">The type of the value.</typeparam>
        /// <param name="filePath">The full path of the filename to access.</param>
        /// <param name="cancellationToken">Used to cancel the operation.</param>
        /// <returns>The deserialized dictionary.</returns>
        /// <exception cref="ArgumentNullException">Throws if filePath is null.</exception>
        /// <exception cref="InvalidOperationException">Throws if unable to deserialize the requested file.</exception>
        /// <exception cref="FileNotFoundException">Throws if the file does not exist.</exception>
        public async Task<Dictionary<TKey, TValue>> LoadFromFileAsync<TKey, TValue>(string filePath, CancellationToken cancellationToken)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(filePath))
                {
                    throw new ArgumentNullException(nameof(filePath));
                }

                // A missing file is reported as FileNotFoundException so that callers can treat it
                // as an empty cache instead of an error.
                if (!System.IO.File.Exists(filePath))
                {
                    throw new FileNotFoundException($"The file '{filePath}' was not found.");
                }

                cancellationToken.ThrowIfCancellationRequested();
                var encryptedData = await Task.Run(() => System.IO.File.ReadAllBytes(filePath), cancellationToken);
                // Unprotect only succeeds for the same Windows user and the same entropy bytes
                // used by Protect; otherwise it throws CryptographicException, which is logged and
                // rethrown.
                var decryptedData = ProtectedData.Unprotect(encryptedData, _Entropy, DataProtectionScope.CurrentUser);

                cancellationToken.ThrowIfCancellationRequested();
                var json = Encoding.UTF8.GetString(decryptedData);

                cancellationToken.ThrowIfCancellationRequested();
                // A file holding the JSON literal null deserializes to null, which is turned into
                // InvalidOperationException so callers never receive a null dictionary.
                return JsonConvert.DeserializeObject<Dictionary<TKey, TValue>>(json) ?? throw new InvalidOperationException("Unable to deserialize the requested file: " + filePath);
            }
            catch (Exception ex)
            {
                // The error is logged here and the same exception is rethrown with its stack
                // intact, so callers that also log will record it twice.
                _Log?.Error("An error occurred while loading the dictionary: " + ex.Message);
                throw;
            }
        }
    }
}
