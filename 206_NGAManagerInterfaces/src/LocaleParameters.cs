using System.Globalization;

namespace NGA.Manager.Interfaces;

/// <summary>
/// Parameters of a notification in its default language and per culture.
/// </summary>
public class LocaleParameters<T>
{
    public T DefaultParameters { get; set; } = default!;

    public Dictionary<CultureInfo, T> LocalizedParameters { get; set; } = new();
}

public class LocaleBodyParameters : LocaleParameters<BodyParameters> { }

public class LocaleNewNotificationWithButtonsParameters : LocaleParameters<NewNotificationWithButtonsParameters> { }

public class LocaleNewProgressBarParameters : LocaleParameters<NewProgressBarParameters> { }

public class LocaleNewProgressBarWithButtonsParameters : LocaleParameters<NewProgressBarWithButtonsParameters> { }

public class LocaleUpdateProgressBarParameters : LocaleParameters<UpdateProgressBarParameters> { }

/// <summary>
/// The bind values of a notification made from an XML payload, by default and per culture.
/// </summary>
public class LocaleUpdateNotificationFromMetaData
{
    public Dictionary<string, string> DefaultBindValues { get; set; } = new();

    public Dictionary<CultureInfo, Dictionary<string, string>> LocalizedBindValues { get; set; } = new();
}

/// <summary>
/// A notification made from an XML payload and its bind values, by default and per culture.
/// </summary>
public class LocaleNewNotificationFromMetaData : LocaleUpdateNotificationFromMetaData
{
    public string DefaultXmlPayload { get; set; } = string.Empty;

    public Dictionary<CultureInfo, string> LocalizedXmlPayload { get; set; } = new();
}
