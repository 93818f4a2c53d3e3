using System;

namespace Torritix.Client.Framework.Plugin.SecureStorage.Interfaces
{
    /// <summary>
    /// Which per-store failures a batch migration skips instead of aborting: none, a target store
    /// that already exists, a source store that is not found, or both.
    /// </summary>
    [Flags]
    public enum BatchExceptionHandling
    {
        None = 0,
        ContinueOnStoreAlreadyExists = 1,
        ContinueOnStoreNotFound = 2,
    }
}
