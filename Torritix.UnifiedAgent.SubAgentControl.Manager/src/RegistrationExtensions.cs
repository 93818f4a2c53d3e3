namespace Torritix.UnifiedAgent.SubAgentControl.Manager
{
    using System;
    using System.Linq;

    /// <summary>
    ///   Provides extension methods on string data type for registration purposes.
    /// </summary>
    internal static class RegistrationExtensions
    {
        /// <summary>
        ///   Extracts the last string value after a backslash delimiter and tries to parse into a valid guid and returns the same.
        /// </summary>
        /// <param name="regKey">A registration key path.</param>
        /// <returns>
        ///   An instance of <see cref="Guid" />; throws if its unable to extract a valid Guid.
        /// </returns>
        public static Guid RegKeyToGuidId(this string regKey)
        {
            // Only backslashes split the segments; a forward slash inside the path stays part of
            // the candidate. For example, "A\B\{guid}" gives "{guid}".
            string candidate = regKey.TrimEnd('\\', '/').Split('\\').Last();

            if (!Guid.TryParse(candidate, out Guid registrationId))
            {
                throw new FormatException("Parsed registration ID from registration key did not result in a Guid. " +
                    $"Candidate was: \"{candidate}\"");
            }

            return registrationId;
        }
    }
}
