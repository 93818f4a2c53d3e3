namespace NGA.Manager.Interfaces;

/// <summary>
/// <see cref="NewProgressBarParameters"/> by default and per culture.
/// </summary>
public class LocaleNewProgressBarParameters : LocaleParameters<NewProgressBarParameters> { }
