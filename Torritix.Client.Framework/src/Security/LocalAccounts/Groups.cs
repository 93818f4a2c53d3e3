using System.Security.Principal;

namespace Torritix.Client.Framework.Security.LocalAccounts
{
    /// <summary>
    /// The well-known groups of the machine.
    /// </summary>
    public static class Groups
    {
        public static SecurityIdentifier BuiltinAdminsSid => new SecurityIdentifier(WellKnownSidType.BuiltinAdministratorsSid, null);
    }
}
