namespace Torritix.TechHub.Sdk.Metadata;

/// <summary>
/// Starting state of a data type; starts at 1, so the default value 0 is not a named state.
/// </summary>
public enum DatatypeState
{
    Dormant = 1,

    Enabled,

    Disabled
}
