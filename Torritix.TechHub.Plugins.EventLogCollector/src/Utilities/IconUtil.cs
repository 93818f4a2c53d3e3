/*
 * Turns a file's associated icon into a Base64 string by extracting it with System.Drawing, saving
 * it into a memory stream and encoding the bytes. A null icon or empty output logs a warning and
 * gives null, and any exception is logged and also gives null, so callers only ever check for
 * null.
 */
using System;
using System.Drawing;
using System.IO;
using Torritix.TechHub.Plugins.EventLog.Common;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;

namespace Torritix.TechHub.Plugins.Utilities;

public static class IconUtil
{
    /// <summary>
    /// Returns the file's associated icon as Base64 image bytes, or null on failure or empty
    /// output; exceptions are logged, not rethrown.
    /// </summary>
    public static string? GetIcon(string filename, IDtpLog log)
    {
        try
        {
            var icon = Icon.ExtractAssociatedIcon(filename);

            if (icon == null)
            {
                log.Warning("Icon.ExtractAssociatedIcon returns null result for extracting " + filename, nameof(IconUtil), nameof(GetIcon));
                return null;
            }

            using MemoryStream memoryStream = new();
            // Save writes the icon in .ico format, so the Base64 text decodes to a complete icon
            // file.
            icon.Save(memoryStream);
            var byteArray = memoryStream.ToArray();

            if (byteArray.Length == 0)
            {
                log.Warning("byteArray contains empty value after saving icon from " + filename, nameof(IconUtil), nameof(GetIcon));
                return null;
            }

            return Convert.ToBase64String(byteArray);
        }
        catch (ArgumentException ex)
        {
            // ArgumentException gets its own handler only to log a different debug message; both
            // handlers fall through to the null return below.
            log.Error(ConstStr.EventFailureMessage, nameof(IconUtil), nameof(GetIcon)).Debug(ex, "Unable to collect icon for \"" + filename + "\"", nameof(IconUtil), nameof(GetIcon));
        }
        catch (Exception e)
        {
            log.Error(ConstStr.EventFailureMessage, nameof(IconUtil), nameof(GetIcon)).Debug(e, " while obtaining icon info for \"" + filename + "\"", nameof(IconUtil), nameof(GetIcon));
        }

        return null;
    }
}
