using System.Security.Principal;

namespace Torritix.Client.Framework.Security.LocalAccounts
{
    /// <summary>
    /// The well-known accounts of the machine.
    /// </summary>
    public static class Users
    {
        public static SecurityIdentifier LocalSystemSid => new SecurityIdentifier(WellKnownSidType.LocalSystemSid, null);
    }
}
