namespace NGA.Manager.Interfaces;

/// <summary>
/// An installed protocol URI: the name of the application that it opens.
/// </summary>
public class ProtocolInformation
{
    public string DefaultApplicationName { get; set; }
}
