namespace NGA.Manager.Interfaces;

/// <summary>
/// A preference could not be stored.
/// </summary>
public class SetPreferenceException : Exception
{
    public SetPreferenceException(string message) : base(message) { }

    public SetPreferenceException(string message, Exception inner) : base(message, inner) { }
}
