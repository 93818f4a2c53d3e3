using System.Security.AccessControl;
using System.Security.Cryptography.X509Certificates;
using System.Security.Principal;
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Security;
using Torritix.Client.Framework.Security.Interfaces;

namespace Torritix.UnifiedAgent.RemotePlugin.Common
{
    /// <summary>
    /// Checks an executable before an agent starts or trusts it: its path, that only the administrators,
    /// SYSTEM and TrustedInstaller may write it (Windows ACLs), and that its Authenticode signer lies in the
    /// trusted certificate store.
    /// </summary>
    public class ProcessValidationHelper : IProcessValidationHelper
    {
        private static readonly WellKnownSidType[] PrivilegedWriters =
        {
            WellKnownSidType.BuiltinAdministratorsSid,
            WellKnownSidType.LocalSystemSid,
            WellKnownSidType.CreatorOwnerSid,
        };

        private const string TrustedInstallerSid = "S-1-5-80-956008885-3418522649-1831038044-1853292631-2271478464";

        private const FileSystemRights WriteRights = FileSystemRights.WriteData | FileSystemRights.AppendData | FileSystemRights.WriteAttributes
            | FileSystemRights.WriteExtendedAttributes | FileSystemRights.Delete | FileSystemRights.ChangePermissions | FileSystemRights.TakeOwnership;

        private readonly ILog _log;

        public ProcessValidationHelper(ILog log)
        {
            _log = log;
        }

        public bool IsValidFilePath(string path, PathCheckOption pathCheckOption)
        {
            if (string.IsNullOrEmpty(path))
            {
                return false;
            }

            if (pathCheckOption == PathCheckOption.None)
            {
                return true;
            }

            if (!File.Exists(path))
            {
                _log?.Warning($"The file {path} does not exist");
                return false;
            }

            return pathCheckOption != PathCheckOption.AllChecks
                || PathHelper.CheckPathRedirection(path, _log, RedirectionCheckOption.RepearsialRedirectionCheck) == PathRedirectionReturn.NoError;
        }

        public bool AreACLsAndCertsValid(IFileLock fileLock, CertificateStoreSettings certificateStoreSettings)
        {
            ArgumentNullException.ThrowIfNull(fileLock);
            if (!fileLock.Locked)
            {
                fileLock.Lock();
            }

            var security = new FileInfo(fileLock.Filepath).GetAccessControl();
            foreach (FileSystemAccessRule rule in security.GetAccessRules(true, true, typeof(SecurityIdentifier)))
            {
                var sid = (SecurityIdentifier)rule.IdentityReference;
                if (rule.AccessControlType == AccessControlType.Allow && (rule.FileSystemRights & WriteRights) != 0
                    && !PrivilegedWriters.Any(sid.IsWellKnown) && sid.Value != TrustedInstallerSid)
                {
                    _log?.Warning($"{fileLock.Filepath} may be written by {sid.Value}");
                    return false;
                }
            }

#pragma warning disable SYSLIB0057
            using var signer = new X509Certificate2(X509Certificate.CreateFromSignedFile(fileLock.Filepath));
#pragma warning restore SYSLIB0057
            if (certificateStoreSettings == null)
            {
                _log?.Warning($"No trusted certificate store to check the signer of {fileLock.Filepath} against");
                return false;
            }

            using var store = new X509Store(certificateStoreSettings.Name,
                certificateStoreSettings.StoreType == StoreType.CurrentUser ? StoreLocation.CurrentUser : StoreLocation.LocalMachine);
            store.Open(OpenFlags.ReadOnly | OpenFlags.OpenExistingOnly);
            var trusted = store.Certificates.Find(X509FindType.FindByThumbprint, signer.Thumbprint, false).Count > 0;
            if (!trusted)
            {
                _log?.Warning($"The signer {signer.Subject} of {fileLock.Filepath} is not in the store {certificateStoreSettings.Name}");
            }

            return trusted;
        }
    }
}
