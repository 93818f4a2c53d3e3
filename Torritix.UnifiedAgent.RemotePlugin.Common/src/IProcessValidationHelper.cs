using Torritix.Client.Framework.Security;
using Torritix.Client.Framework.Security.Interfaces;

namespace Torritix.UnifiedAgent.RemotePlugin.Common
{
    /// <summary>
    /// Checks an executable before an agent starts or trusts it.
    /// </summary>
    public interface IProcessValidationHelper
    {
        bool IsValidFilePath(string path, PathCheckOption pathCheckOption);

        bool AreACLsAndCertsValid(IFileLock fileLock, CertificateStoreSettings certificateStoreSettings);
    }
}
