namespace Torritix.Client.Framework.Common.Annotations
{
    /// <summary>
    /// Where a plugin starts among the others: Internal plugins first, then Any, then None.
    /// </summary>
    public enum PluginOrderGroupType
    {
        Internal,
        Any,
        None,
        Optional,
        Start,
        Fourth,
        MidLow,
        General,
        /// <summary>
        /// No group chosen: the plugin starts with Any.
        /// </summary>
        NotSet = Any,
    }
}
