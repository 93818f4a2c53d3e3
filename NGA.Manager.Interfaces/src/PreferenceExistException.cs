namespace NGA.Manager.Interfaces;

/// <summary>
/// A preference could not be checked for.
/// </summary>
public class PreferenceExistException : Exception
{
    public PreferenceExistException(string message) : base(message) { }

    public PreferenceExistException(string message, Exception inner) : base(message, inner) { }
}
