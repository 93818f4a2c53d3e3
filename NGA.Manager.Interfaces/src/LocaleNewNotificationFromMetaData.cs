using System.Globalization;

namespace NGA.Manager.Interfaces;

/// <summary>
/// A notification made from an XML payload and its bind values, by default and per culture.
/// </summary>
public class LocaleNewNotificationFromMetaData : LocaleUpdateNotificationFromMetaData
{
    public string DefaultXmlPayload { get; set; } = string.Empty;

    public Dictionary<CultureInfo, string> LocalizedXmlPayload { get; set; } = new();
}
