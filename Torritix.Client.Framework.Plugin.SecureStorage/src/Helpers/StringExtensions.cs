using System.Globalization;

namespace Torritix.Client.Framework.Plugin.SecureStorage.Helpers
{
    /// <summary>
    /// Formats log text the same way on every machine culture.
    /// </summary>
    internal static class StringExtensions
    {
        public static string FormatInvariant(this string format, params object[] args)
        {
            return string.Format(CultureInfo.InvariantCulture, format, args);
        }
    }
}
