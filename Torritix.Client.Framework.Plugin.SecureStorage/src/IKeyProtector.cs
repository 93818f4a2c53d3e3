/*
 * Contract for turning protected key bytes into a stored byte form and back, under one protection
 * type.
 */
using System;
using Torritix.Client.Framework.Helper;

namespace Torritix.Client.Framework.Plugin.SecureStorage
{
    internal interface IKeyProtector : IDisposable
    {
        KeyProtectionType Protection { get; }

        Byte[] ProtectKey(ProtectedByteArray unprotectedKey);

        ProtectedByteArray UnprotectKey(Byte[] protectedKey);
    }
}
