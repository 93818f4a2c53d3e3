using System.Runtime.Versioning;
using System.Security.AccessControl;
using System.Security.Principal;
using Torritix.Client.Framework.Common;
using LocalAccounts = Torritix.Client.Framework.Security.LocalAccounts.Users;
using LocalGroups = Torritix.Client.Framework.Security.LocalAccounts.Groups;

namespace Torritix.Policy.Adapter.RemotePolicy
{
    /// <summary>
    /// Defines the CacheFolderSecurityBuilder class.
    /// </summary>
    [SupportedOSPlatform("windows")]
    public class CacheFolderSecurityBuilder : ICacheFolderSecurityBuilder
    {
        /// <summary>
        /// Creates a DirectorySecurity object based on the running mode.
        /// </summary>
        /// <param name="runningMode">The running mode for which to create the DirectorySecurity.</param>
        /// <returns>A DirectorySecurity object configured for the specified running mode.</returns>
        public DirectorySecurity Build(RunningMode runningMode)
        {
            // Every call builds a new DirectorySecurity, so no ACL state is shared between callers
            // or running modes.
            return CreateDirectorySecurity(runningMode);
        }

        /// <summary>
        /// Creates a DirectorySecurity object based on the running mode.
        /// </summary>
        /// <param name="runningMode">The running mode for which to create the DirectorySecurity.</param>
        /// <returns>A DirectorySecurity object configured for the specified running mode.</returns>
        private DirectorySecurity CreateDirectorySecurity(RunningMode runningMode)
        {
            DirectorySecurity directorySecurity = new DirectorySecurity();

            // Inheritance is blocked and inherited rules are dropped rather than copied, so only
            // the explicit rules added here apply to the folder.
            directorySecurity.SetAccessRuleProtection(true, false);
            // InheritanceFlags.None means these rules cover the folder itself only; files and
            // subfolders created inside do not inherit them.
            directorySecurity.AddAccessRule(new FileSystemAccessRule(LocalAccounts.LocalSystemSid, FileSystemRights.FullControl, InheritanceFlags.None, PropagationFlags.None, AccessControlType.Allow));
            directorySecurity.AddAccessRule(new FileSystemAccessRule(LocalGroups.BuiltinAdminsSid, FileSystemRights.FullControl, InheritanceFlags.None, PropagationFlags.None, AccessControlType.Allow));

            // Only user mode adds the current user; in device mode only system and administrators
            // get access.
            if (runningMode == RunningMode.User)
            {
#pragma warning disable CA1416
                string _CurrentUserName = Torritix.Client.Framework.Common.Platform.Instance.CurrentUserName; // must run on Windows
#pragma warning restore CA1416
                directorySecurity.AddAccessRule(new FileSystemAccessRule(_CurrentUserName, FileSystemRights.FullControl, InheritanceFlags.None, PropagationFlags.None, AccessControlType.Allow));
            }

            // Device mode hands ownership to the built-in Administrators group so the folder does
            // not depend on one account; every other mode uses the owner of the current process
            // token.
            IdentityReference owner = null;

            if (runningMode == RunningMode.Device)
            {
                owner = new SecurityIdentifier(WellKnownSidType.BuiltinAdministratorsSid, null);
            }
            else
            {
                owner = WindowsIdentity.GetCurrent().Owner;
            }

            // SetOwner only changes this in-memory descriptor; nothing reaches disk until it is
            // applied to a folder.
            directorySecurity.SetOwner(owner);

            return directorySecurity;
        }
    }
}
