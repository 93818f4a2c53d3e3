namespace Torritix.DCF.UA.Bradbury.API.Models
{
    /// <summary>
    /// What the user is doing that an update should not interrupt.
    /// </summary>
    public enum ActivityType
    {
        None,
        FullScreen,
        Presentation,
        Call,
    }
}
