namespace Torritix.TechHub.Transmission
{
    /// <summary>
    /// Whether transmitted data is anonymized. It is kept in the registry as a DWORD: 0 for
    /// <see cref="Disabled"/>, 1 for <see cref="Enabled"/>, which the configuration manager names
    /// <see cref="AnonymizeAtTransmission"/>.
    /// </summary>
    public enum TransmissionPrivacyMode
    {
        Disabled = 0,
        Enabled = 1,
        AnonymizeAtTransmission = Enabled,
    }
}
