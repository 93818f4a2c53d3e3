/*
 * Manages a single configuration file at a fixed path under the common application data folder.
 * The constructor makes sure the file's folder exists and splits the file name into its parts.
 * Archive renames the current file to a copy stamped with the UTC time. TryRestoreLast moves the
 * highest-sorting stamped copy back into place. GetVerifiedJson passes the file path and embedded
 * certificate data to ConfigVerifier and returns its string. Archive and restore failures are
 * logged at Info and swallowed, while verification and folder-creation failures are logged and
 * rethrown.
 */
using Torritix.TechHub.DataManager;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;

internal class ConfigurationManager
{
    private IDtpLog _log;

    private readonly string _directoryName;

    private readonly string _fileName;

    private readonly string _fileNameWithoutExtension;

    private readonly string _extension;

    /// <summary>
    /// Field initializers run before the constructor body, so this path is already set when
    /// CreateDirectory reads it.
    /// </summary>
    private readonly string _filePath = Path.Combine(
        Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
        "Torritix",
        "DTP",
        "Config",
        "DTPConfig.dat");

    internal ConfigurationManager(IDtpLog log)
    {
        _log = log;

        // If the folder cannot be created, CreateDirectory rethrows and the constructor fails.
        _directoryName = CreateDirectory();
        // For "DTPConfig.dat", this gives "DTPConfig" here, "DTPConfig" on the next line and
        // ".dat" for the extension. The archive pattern and archive names are built from these
        // parts.
        _fileName = Path.GetFileName(_filePath);
        _fileNameWithoutExtension = Path.GetFileNameWithoutExtension(_fileName);
        _extension = Path.GetExtension(_fileName);
    }

    internal bool Exists()
    {
        return File.Exists(_filePath);
    }

    internal bool TryRestoreLast()
    {
        // Names made by Archive share one prefix and a fixed-width 12-digit stamp. Sorting them in
        // descending ordinal order therefore puts the latest stamp first.
        string[] SortInDescendingOrder(string[] strings)
        {
            Array.Sort(strings, (s1, s2) => -string.CompareOrdinal(s1, s2));
            return strings;
        }

        try
        {
            // The twelve '?' wildcards match the twelve stamp characters, so the pattern looks
            // like "DTPConfig.????????????.dat".
            var files = SortInDescendingOrder(Directory.GetFiles(
                _directoryName,
                _fileNameWithoutExtension + ".????????????" + _extension));

            // An empty folder or no match gives null here, which is reported as nothing to
            // restore.
            var lastArchive = files.FirstOrDefault();

            if (lastArchive is null)
            {
                _log.Info("No previous config file was found.");                
                    
                return false;
            }

            _log.Info($"Renaming \"{lastArchive}\" to \"{_filePath}\"");

            // Overwrite is false, so if a current config file still exists, Move throws. The catch
            // then returns false and the archive stays where it is.
            File.Move(lastArchive, _filePath, false);

            return true;
        }
        catch (Exception exception)
        {
            _log.Info(exception, "Cannot restore the last configuration file.");

            return false;
        }
    }

    internal void Archive()
    {
        try
        {
            // The yyMMddHHmmss stamp is taken in UTC, giving names like "DTPConfig.<12
            // digits>.dat". Two archives made in the same second produce the same name, and the
            // second Move throws.
            var archiveFileName = $"{_fileNameWithoutExtension}.{DateTimeOffset.UtcNow:yyMMddHHmmss}{_extension}";

            _log.Info($"Renaming \"{_fileName}\" to \"{archiveFileName}\"");

            // If the config file is absent or the target name is taken, the exception is only
            // logged. The caller gets no signal that archiving did not happen.
            File.Move(_filePath, Path.Combine(_directoryName, archiveFileName));
        }
        catch (Exception exception)
        {
            _log.Info(exception, "Cannot archive the configuration file.");
        }
    }

    internal string GetVerifiedJson()
    {
        try
        {
            // The verifier receives the certificate as a base64 string and the full path of the
            // config file. Its return value is passed straight through to the caller.
            return new ConfigVerifier(_log)
            {
                EncodedCertData =
                    "MIIGXjCCBEagAwIBAgIJAN4fwA8dNidwMA0GCSqGSIb3DQEBDQUAMHwx" +
                    "CzAJBgNVBAYTAlVTMQ4wDAYDVQQIEwVUZXhhczETMBEGA1UEBxMKUm91" +
                    "bmQgUm9jazESMBAGA1UEChMJRGVsbCBJbmMuMSAwHgYDVQQLExdEZWxs" +
                    "IFRlbGVtZXRyeSBQbGF0Zm9ybTESMBAGA1UEAxMJRGVsbCBJbmMuMB4X" +
                    "DTIxMTExNTE2MTEwMVoXDTMxMTEyMzE2MTEwMVowfDELMAkGA1UEBhMC" +
                    "VVMxDjAMBgNVBAgTBVRleGFzMRMwEQYDVQQHEwpSb3VuZCBSb2NrMRIw" +
                    "EAYDVQQKEwlEZWxsIEluYy4xIDAeBgNVBAsTF0RlbGwgVGVsZW1ldHJ5" +
                    "IFBsYXRmb3JtMRIwEAYDVQQDEwlEZWxsIEluYy4wggIiMA0GCSqGSIb3" +
                    "DQEBAQUAA4ICDwAwggIKAoICAQDZAwnJhRnVFgmQz8xkLgB0no1cIZ2V" +
                    "1siRpsSIP0bOx5uDZc9jYgPyeH2WFKDw1WJJtClc65QGeeGtfozES+n5" +
                    "Ryuid7FF+utfFLBEsaZY8dCy5Y+P3bcIRhOACgMZM8sNhG43EFQWy4vq" +
                    "MU6Q0iMlfVBopwj6LJQyzHarUULzdibbk1gqCbCbqen+rLS8Xy5y/7EG" +
                    "UGe5uY3f/8AzD4PRhw5G5k0IlhGrLqRainY/j6stUCLYKGJn49WvKydR" +
                    "XE/y7dNxIwPSlfTZUhGjFomBcriyHwH2unEMiuUMl7TLRHM4gfmO3O+A" +
                    "ubEwu5+T36T+hP1n0iiwQcVQ5pRysYhoIZdp+noGJuudsTAhy9JfRksm" +
                    "fQ6vA3URNCVdXDypkbJL4QqyQNbmfwemjtG+7gJh4j/Emm4agyihkJU2" +
                    "Z0D1ARV+/D8ODGpSjHraSNeTBbIGbCKdijJ/6hTruvM6UJWZlYoFaC+6" +
                    "bHNiS8hYoGCPsCayeRJoU/Du6EF+McQJD49wJUCTT6CE7JiG1lPdfVaL" +
                    "22zkASvVpOz/wNEkMG1QXzK2uEk15GFmntk78Ze9kGAkvbJf83CMdM17" +
                    "oO3sQh1553v9IzQMknwvdtLUZ5z9xOzFfd6lgEJtcbZzoM/JI7GgpLn4" +
                    "Wj6l/1v6lgLFv5wPWGYxt47llpTUGQEk6i5ihwIDAQABo4HiMIHfMB0G" +
                    "A1UdDgQWBBR7sytMRWGNqiIPmBcW5FId0BOixTCBrwYDVR0jBIGnMIGk" +
                    "gBR7sytMRWGNqiIPmBcW5FId0BOixaGBgKR+MHwxCzAJBgNVBAYTAlVT" +
                    "MQ4wDAYDVQQIEwVUZXhhczETMBEGA1UEBxMKUm91bmQgUm9jazESMBAG" +
                    "A1UEChMJRGVsbCBJbmMuMSAwHgYDVQQLExdEZWxsIFRlbGVtZXRyeSBQ" +
                    "bGF0Zm9ybTESMBAGA1UEAxMJRGVsbCBJbmMuggkA3h/ADx02J3AwDAYD" +
                    "VR0TBAUwAwEB/zANBgkqhkiG9w0BAQ0FAAOCAgEAsw6A0WPrgrwHjPkx" +
                    "o2SAlpKwA5hgAVnkBb6iWWWkhfgf+GC5vJhlyH4MA+7kh88u6znf5Iri" +
                    "DZ5SNsVw1wwh4ri7vQgIHalCMct/oRVluUVkjp9bJWq83usfjDJImgJW" +
                    "fTLDBLR9GzvHgrtJANf4PFuGbbVh4MXl6h03gYn691vekCiE7lZJdHDs" +
                    "xnQm2dz2ksHrTRkO/DCwn1NN7YCQnUE7QgWXBb1X2SJsLkRviDN5zJQG" +
                    "fupGB6uuKUYNOIU0Ouem9+zERwJCBMm2Sn/dZP4FkEnuD4SbJas2uCVO" +
                    "LOZRzpEERZzr9URUyROKtTvod37YUksHhzqyIlxOJMGAz1VPtWXSG0YT" +
                    "ozIu58qXzsvMgl/qnSO5PadMslTT1qr0gcL3r0p6j0diFHOcCLH3Mwa8" +
                    "2K+G7RUCeYC5j4C9SsT6PfTkCm7u8hq7G47HyWvoRzKbl1dYV+N/DUd8" +
                    "LAWry1ywhNvBf8ps52viX0uMaL+pwcpwPwGmQ5Toosa3TyeQ6xO471Sr" +
                    "5WGeTepXV22Q8K1TRV8UCA+Hrwodq8H5I1vcxdgWYduhDgirwOSRT0h4" +
                    "xjUgtqoiW3sxvwU3tuxb7VIP1stOJWnipQGhL4w0t/F5i+YeIW+6Pva8" +
                    "45gGmN6QCuO+6FjW9PeQ8iem20jnbPPpFK7EJJR1cWBJq2+gfRQ="
            }.VerifyConfig(_filePath);
        }
        catch (Exception exception)
        {
            // The short message is logged at Error and the exception details at Debug. The bare
            // throw rethrows the original exception with its stack trace.
            _log.Error("Failure during decoding of the config file")
                .Debug(exception);
            throw;
        }
    }

    /// <summary>
    ///     Create Configuration Manager's folder
    /// </summary>
    /// <exception cref="Exception"></exception>
    private string CreateDirectory()
    {
        try
        {
            // The fixed path always has a parent folder, so the null-forgiving operator holds
            // here. Directory.CreateDirectory also succeeds when the folder already exists.
            var directoryName = Path.GetDirectoryName(_filePath)!;

            Directory.CreateDirectory(directoryName);

            return directoryName;
        }
        catch (Exception exception)
        {
            _log.Error("The ConfigurationManager's folder could not be created")
                .Debug(exception);
            throw;
        }
    }
}
