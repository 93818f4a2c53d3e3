namespace Torritix.Obviria.Update
{
    /// <summary>
    /// The client application that asked for an update operation.
    /// </summary>
    public class ApplicationInfo
    {
    }
}
