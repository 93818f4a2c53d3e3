/*
 * Contract for checking, creating, loading and deleting keys by id. Creating and loading take a
 * security context, and the keys returned are disposable.
 */
using System;
using Torritix.Client.Framework.Plugin.SecureStorage.Interfaces;
using Torritix.Client.Framework.Plugin.SecureStorage.KeyManagement.KeyProtection;

namespace Torritix.Client.Framework.Plugin.SecureStorage.KeyManagement
{
    internal interface IKeyManager : IDisposable
    {
        bool KeyExists(string keyId);

        IKey CreateKey(ISecurityContext context);

        IKey LoadKey(string keyId, ISecurityContext context);
        void DeleteKey(string keyId);
    }
}
