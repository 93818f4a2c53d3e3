namespace NGA.Manager.Interfaces;

/// <summary>
/// <see cref="BodyParameters"/> by default and per culture.
/// </summary>
public class LocaleBodyParameters : LocaleParameters<BodyParameters> { }
