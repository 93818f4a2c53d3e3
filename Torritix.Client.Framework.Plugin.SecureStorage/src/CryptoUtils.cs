/*
 * Converts byte arrays to and from uppercase hex text with no separators, which the crypto
 * provider uses to write and read salt values. Parsing upper-cases the input, then combines each
 * pair of digits into one byte.
 */
namespace Torritix.Client.Framework.Plugin.SecureStorage
{
    using System;
    using System.Globalization;

    public static class CryptoUtils
    {
        public static string BytesToHexString(byte[] bytes)
        {
            // BitConverter gives "0A-FF"; removing the dashes gives "0AFF".
            return BitConverter.ToString(bytes).Replace("-", string.Empty);
        }
        public static byte[] HexStringToBytes(string hex)
        {
            if (string.IsNullOrWhiteSpace(hex))
            {
                throw new ArgumentNullException("hex");
            }
            if (hex.Length % 2 == 1)
            {
                throw new Exception("Hex string must have an even number of digits");
            }

            var upperHex = hex.ToUpper(CultureInfo.InvariantCulture);
            byte[] bytes = new byte[upperHex.Length >> 1];
            for (int i = 0; i < upperHex.Length >> 1; ++i)
            {
                // High digit shifted by four plus low digit, e.g. "1F" gives 1*16+15 = 31.
                bytes[i] = (byte)((GetHexVal(upperHex[i << 1]) << 4)
                                  + (GetHexVal(upperHex[(i << 1) + 1])));
            }

            return bytes;
        }

        public static int GetHexVal(char hex)
        {
            // Characters below ':' are digits (subtract 48); others are uppercase letters
            // (subtract 55), so 'A' gives 10.
            return hex - (hex < ':' ? 48 : 55);
        }
    }
}
