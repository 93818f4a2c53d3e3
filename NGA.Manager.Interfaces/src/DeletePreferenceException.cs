namespace NGA.Manager.Interfaces;

/// <summary>
/// A preference could not be deleted.
/// </summary>
public class DeletePreferenceException : Exception
{
    public DeletePreferenceException(string message) : base(message) { }

    public DeletePreferenceException(string message, Exception inner) : base(message, inner) { }
}
