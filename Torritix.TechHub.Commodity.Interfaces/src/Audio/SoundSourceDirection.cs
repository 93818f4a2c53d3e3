namespace Torritix.TechHub.Commodity.Audio
{
    /// <summary>
    /// Direction of the sound focus
    /// </summary>
    public enum SoundSourceDirection
    {
        /// <summary>
        /// Undefined is zero, so a default value means no direction has been chosen.
        /// </summary>
        Undefined = 0,
        Front = 1,
        Right = 2,
        Back = 3,
        Left = 4,
    }
}
