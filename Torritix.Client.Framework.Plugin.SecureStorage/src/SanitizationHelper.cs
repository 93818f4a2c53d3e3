using Torritix.Client.Framework.Plugin.SecureStorage.Helpers;
using System;
using System.Text.RegularExpressions;

namespace Torritix.Client.Framework.Plugin.SecureStorage
{
    /// <summary>
    /// This module sanitizes the input string to remove any unwanted characters
    /// </summary>
    public static class SanitizationHelper
    {
        /// <summary>
        /// This function sanitizes a character string to only allow the following:
        /// letters uppercase and lowercase (A-Za-z), numbers (0-9), the '$' character, and '_' character.
        /// If a non-allowed char is included, SanitizeInput will strip the char and attempt to log it as a warning.
        /// </summary>
        public static string SanitizeInput(string unsanitizedInput, ILogger log)
        {
            if (string.IsNullOrWhiteSpace(unsanitizedInput))
                throw new ArgumentNullException(nameof(unsanitizedInput), "unsanitizedInput cannot be null or empty.");
            // Anything outside A-Z, a-z, 0-9, '_' and '$' is removed, so spaces are already gone
            // before Replace runs. Example: "my store-1" becomes "mystore1". Input made only of
            // such characters yields an empty string and does not throw.
            var sanitizedInput = Regex.Replace(unsanitizedInput, @"[^a-zA-Z0-9_\$]", "").Replace(" ", "");

            // The warning is logged only when a logger is given and characters were removed. It
            // includes the raw input.
            if (unsanitizedInput.Equals(sanitizedInput) == false && log != null)
                log.LogWarning(unsanitizedInput + " contains invalid characters. After sanitation, the new value is " + sanitizedInput);

            return sanitizedInput;
        }
    }
}
