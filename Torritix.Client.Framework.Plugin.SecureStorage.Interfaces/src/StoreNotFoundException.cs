using System;

namespace Torritix.Client.Framework.Plugin.SecureStorage.Interfaces
{
    /// <summary>
    /// No store of the name exists.
    /// </summary>
    [Serializable]
    public sealed class StoreNotFoundException : Exception
    {
        public StoreNotFoundException(string message)
            : base(message)
        {
        }
    }
}
