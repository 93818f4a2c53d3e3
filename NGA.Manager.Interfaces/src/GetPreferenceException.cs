namespace NGA.Manager.Interfaces;

/// <summary>
/// A preference could not be read.
/// </summary>
public class GetPreferenceException : Exception
{
    public GetPreferenceException(string message) : base(message) { }

    public GetPreferenceException(string message, Exception inner) : base(message, inner) { }
}
