namespace Torritix.Client.Framework.Security
{
    /// <summary>
    /// What a path redirection check refuses beside links and junctions (reparse points).
    /// </summary>
    public enum RedirectionCheckOption
    {
        /// <summary>Links and junctions along the path.</summary>
        RepearsialRedirectionCheck,
        /// <summary>Links and junctions, and a path on a removable or network drive.</summary>
        RemovablesAndRemoteRedirection,
    }
}
