using System.Globalization;

namespace NGA.Manager.Interfaces;

/// <summary>
/// The bind values of a notification made from an XML payload, by default and per culture.
/// </summary>
public class LocaleUpdateNotificationFromMetaData
{
    public Dictionary<string, string> DefaultBindValues { get; set; } = new();

    public Dictionary<CultureInfo, Dictionary<string, string>> LocalizedBindValues { get; set; } = new();
}
