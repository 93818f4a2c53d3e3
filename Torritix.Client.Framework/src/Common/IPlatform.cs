using System.Security.Principal;

namespace Torritix.Client.Framework.Common
{
    /// <summary>
    /// The platform that this process runs on, as an object that callers can substitute
    /// (<see cref="Security.Platform.Instance"/>).
    /// </summary>
    public interface IPlatform
    {
        /// <summary>
        /// The machine's common application data folder.
        /// </summary>
        string CommonAppDataFolder { get; }

        /// <summary>
        /// The account of this process, as DOMAIN\user.
        /// </summary>
        string CurrentUserName { get; }

        /// <summary>
        /// The SID of an account, or null when no account has the name.
        /// </summary>
        SecurityIdentifier GetLocalAccountSid(string accountName);

        /// <summary>
        /// The session of the user at the console.
        /// </summary>
        uint GetActiveUserSessionId();

        /// <summary>
        /// How many user sessions are active.
        /// </summary>
        int GetActiveUserSessionsCount();

        /// <summary>
        /// Whether this process runs elevated (root off Windows).
        /// </summary>
        bool IsRunningPrivileged() => ProcessSecurityHelperWrapper.IsCurrentProcessRunningElevated();
    }
}
