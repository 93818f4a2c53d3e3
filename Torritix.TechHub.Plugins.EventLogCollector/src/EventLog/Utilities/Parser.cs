/*
 * Extension methods that turn hex or decimal text into a ulong. Null, empty or whitespace input
 * returns false with a zero result before the framework parser is tried.
 */
using System;
using System.Globalization;

namespace Torritix.TechHub.Plugins.EventLog.Utilities;

public static class Parser
{
    public static bool TryParseHexToUlong(this string hexString, out ulong result)
    {
        if (string.IsNullOrWhiteSpace(hexString))
        {
            result = 0;
            return false;
        }

        // Only one leading "0x" or "0X" is stripped before hex parsing, so "0x1F" becomes "1F" and
        // parses to 31.
        var trimmedString = hexString.StartsWith("0x", StringComparison.OrdinalIgnoreCase) ? hexString.Substring(2) : hexString;
        return ulong.TryParse(trimmedString, NumberStyles.HexNumber, null, out result);
    }

    public static bool TryParseDecimalToUlong(this string decimalString, out ulong result)
    {
        if (string.IsNullOrWhiteSpace(decimalString))
        {
            result = 0;
            return false;
        }

        return ulong.TryParse(decimalString, out result);
    }
}
