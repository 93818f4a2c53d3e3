namespace Torritix.TechHub.Commodity.Audio
{
    /// <summary>
    /// Origin of a value change
    /// </summary>
    public enum ChangeSource
    {
        /// <summary>
        /// Zero is ExternalSetCall, so an unassigned ChangeSource reads as an external set call.
        /// </summary>
        ExternalSetCall = 0,
        InternalState = 1,
    }
}
