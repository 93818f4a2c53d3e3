using System;

namespace Torritix.Client.Framework.Plugin.SecureStorage.Interfaces
{
    /// <summary>
    /// A store of the name already exists.
    /// </summary>
    [Serializable]
    public sealed class StoreAlreadyExistsException : Exception
    {
        public StoreAlreadyExistsException(string message)
            : base(message)
        {
        }
    }
}
