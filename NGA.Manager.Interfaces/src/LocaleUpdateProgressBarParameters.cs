namespace NGA.Manager.Interfaces;

/// <summary>
/// <see cref="UpdateProgressBarParameters"/> by default and per culture.
/// </summary>
public class LocaleUpdateProgressBarParameters : LocaleParameters<UpdateProgressBarParameters> { }
