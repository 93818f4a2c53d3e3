namespace Torritix.Obviria.Update
{
    /// <summary>
    /// What the user is doing that an update should not interrupt.
    /// </summary>
    public enum UserActivityType
    {
        None,
        FullScreen,
        Presentation,
        Call,
    }
}
