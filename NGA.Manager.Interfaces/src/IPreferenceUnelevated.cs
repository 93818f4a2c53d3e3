namespace NGA.Manager.Interfaces;

/// <summary>
/// The preferences plugin as it is published to unelevated processes. No caller in this tree calls a member of it.
/// </summary>
public interface IPreferenceUnelevated
{
}
