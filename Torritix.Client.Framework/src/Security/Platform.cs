using System.Security.Principal;
using Torritix.Client.Framework.Common;

namespace Torritix.Client.Framework.Security
{
    /// <summary>
    /// The platform that this process runs on (<see cref="Common.Platform.Instance"/>) as an <see cref="IPlatform"/>.
    /// </summary>
    public static class Platform
    {
        public static IPlatform Instance { get; } = new CurrentPlatform();

        private sealed class CurrentPlatform : IPlatform
        {
            public string CommonAppDataFolder => Common.Platform.Instance.CommonAppDataFolder;

            public string CurrentUserName => Common.Platform.Instance.CurrentUserName;

            public SecurityIdentifier GetLocalAccountSid(string accountName) => Common.Platform.Instance.GetLocalAccountSid(accountName);

            public uint GetActiveUserSessionId() => Common.Platform.Instance.GetActiveUserSessionId();

            public int GetActiveUserSessionsCount() => Common.Platform.Instance.GetActiveUserSessionsCount();
        }
    }
}
