namespace NGA.Manager.Interfaces;

/// <summary>
/// <see cref="NewProgressBarWithButtonsParameters"/> by default and per culture.
/// </summary>
public class LocaleNewProgressBarWithButtonsParameters : LocaleParameters<NewProgressBarWithButtonsParameters> { }
