namespace NGA.Manager.Interfaces;

/// <summary>
/// <see cref="NewNotificationWithButtonsParameters"/> by default and per culture.
/// </summary>
public class LocaleNewNotificationWithButtonsParameters : LocaleParameters<NewNotificationWithButtonsParameters> { }
