/*
 * Contract for checking whether a hardware security type is available and for getting key
 * protectors for a security context, either all of them or one by protection type.
 */
using System.Collections.Generic;
using Torritix.Client.Framework.Plugin.SecureStorage.Interfaces;

namespace Torritix.Client.Framework.Plugin.SecureStorage.KeyManagement.KeyProtection
{
    internal interface IKeyProtectorFactory
    {
        bool IsHardwareSecurityTypeAvailable(HardwareSecurityType hwSecType);

        List<IKeyProtector> GetAllKeyProtectors(ISecurityContext context);

        IKeyProtector GetKeyProtector(KeyProtectionType keyProtection, ISecurityContext context);
    }
}
