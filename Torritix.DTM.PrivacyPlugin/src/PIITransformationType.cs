namespace Torritix.DTM.PrivacyPlugin
{
    /// <summary>
    /// How <see cref="PIITransformations"/> transforms a personal value.
    /// </summary>
    public enum PIITransformationType
    {
        /// <summary>
        /// A keyed hash that cannot be turned back into the value; equal values give equal hashes.
        /// </summary>
        OneWay,
    }
}
