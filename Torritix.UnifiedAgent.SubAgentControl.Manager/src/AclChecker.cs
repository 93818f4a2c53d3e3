/*
 * Decides whether a file's or directory's access list lets anyone outside the local administrators
 * write to it or change its permissions or owner. Each public overload resolves its target to a
 * FileSystemSecurity and a full path. The core method then finds the local Administrators group
 * through the WinNT directory provider and scans every allow rule in parallel. A rule counts only
 * if it carries a restricted specific or generic right and its SID is neither ignored nor a member
 * of that group. The group's member SIDs are read lazily.
 */
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Security.Interfaces;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.DirectoryServices;
using System.IO;
using System.Linq;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Threading.Tasks;

namespace Torritix.UnifiedAgent.SubAgentControl.Manager
{
    internal static class AclChecker
    {
        #region Private Constant Fields

        /// <summary>
        /// Specific rights treated as write access. A rule with any one of these bits set is
        /// examined further, while a rule granting only ReadData has none of them and is skipped.
        /// </summary>
        private const FileSystemRights RestrictedAccessRightsMask = FileSystemRights.CreateFiles |
                                                            FileSystemRights.AppendData |
                                                            FileSystemRights.WriteExtendedAttributes |
                                                            FileSystemRights.WriteAttributes |
                                                            FileSystemRights.ChangePermissions |
                                                            FileSystemRights.TakeOwnership;

        private const GenericAccessRights RestrictedGenericAccessRightsMask = GenericAccessRights.GenericAll |
                                                             GenericAccessRights.GenericWrite;

        /// <summary>
        /// Keeps the low 24 bits of a rule's rights, so generic bits never take part in the
        /// specific-rights test.
        /// </summary>
        private const FileSystemRights AccessRightsMask = (FileSystemRights)0x00FFFFFF;

        /// <summary>
        /// Keeps only the top four bits, which line up with the four GenericAccessRights values
        /// below.
        /// </summary>
        private const GenericAccessRights GenericAccessRightsMask = (GenericAccessRights)0xF0000000;

        /// <summary>
        /// SID string compared case-insensitively with the SID of each write-granting rule; a match
        /// is ignored like the well-known accounts.
        /// </summary>
        private const string TrustedInstallerSidValue = "S-1-5-80-956008885-3418522649-1831038044-1853292631-2271478464";

        #endregion

        #region Internal Properties

        internal static bool OverrideDebugMode { get; set; } = true;

        internal static bool DebugReturnValue { get; set; } = false;
        #endregion

        #region Nested Types

        [Flags]
        private enum GenericAccessRights : uint
        {
            GenericAll = 0x10000000,

            GenericExecute = 0x20000000,

            GenericWrite = 0x40000000,

            GenericRead = 0x80000000
        }

        #endregion

        #region Public Methods
        /// <summary>
        /// Returns true when an identity outside the exempt set has a write-type allow rule on the
        /// directory. A null directory throws ArgumentNullException.
        /// </summary>
        public static bool ContainsUnprivilegedWriteAccess(DirectoryInfo directoryInfo, ILog log)
        {
            if (directoryInfo == null)
            {
                throw new ArgumentNullException(nameof(directoryInfo));
            }
            return ContainsUnprivilegedWriteAccess(directoryInfo.GetAccessControl(), directoryInfo.FullName, log);
        }

        public static bool ContainsUnprivilegedWriteAccess(FileInfo fileInfo, ILog log)
        {
            if (fileInfo == null)
            {
                throw new ArgumentNullException(nameof(fileInfo));
            }
            return ContainsUnprivilegedWriteAccess(fileInfo.GetAccessControl(), fileInfo.FullName, log);
        }

        /// <summary>
        /// Takes the lock first if it is not already held, then checks the ACL of the file at the
        /// lock's path. The lock is still held on return, so releasing it stays with the caller.
        /// </summary>
        public static bool ContainsUnprivilegedWriteAccess(IFileLock fileLock, ILog log)
        {
            if (fileLock == null)
            {
                throw new ArgumentNullException(nameof(fileLock));
            }
            if (!fileLock.Locked)
            {
                fileLock.Lock();
            }
            return ContainsUnprivilegedWriteAccess(new FileInfo(fileLock.Filepath), log);
        }

        #endregion

        #region Private Methods
        /// <summary>
        /// Shared core of the public overloads; obj appears only in log messages. Throws
        /// InvalidOperationException when the Administrators group is not found.
        /// </summary>
        private static bool ContainsUnprivilegedWriteAccess(FileSystemSecurity security, string obj, ILog log)
        {
            var foundUnprivilegedWriteAccess = false;
            string machineName = Environment.MachineName;
            var administratorsAccount = (NTAccount)new SecurityIdentifier(WellKnownSidType.BuiltinAdministratorsSid, null).Translate(typeof(NTAccount));
            // The translated account name carries a prefix, e.g. BUILTIN\Administrators. Taking
            // its last path segment leaves Administrators, the bare name the WinNT lookup below
            // needs.
            string administratorsGroupName = new DirectoryInfo(administratorsAccount.Value).Name;

            using (var machineDirectoryEntry = new DirectoryEntry("WinNT://" + machineName + ",Computer"))
            {
                DirectoryEntry administratorsGroupDirectoryEntry = machineDirectoryEntry.Children.Find(administratorsGroupName, "group");
                if (administratorsGroupDirectoryEntry == null)
                {
                    log?.Error($"Failed to find Administrators Group ({administratorsGroupName}) when validating ACLs for '{obj}'");
                    throw new InvalidOperationException($"Failed to find Administrators Group ({administratorsGroupName})");
                }

                // A Lazy built from a plain factory is thread-safe, so even with parallel rule
                // checks the member query runs at most once. It runs only if some rule grants
                // write access to a SID outside the ignored set. A failure here is raised inside
                // Parallel.ForEach and reaches the caller wrapped in an AggregateException.
                var administratorsGroupMemberSids = new Lazy<ConcurrentBag<string>>(() =>
                {
                    var sids = new ConcurrentBag<string>();
                    try
                    {
                        GetTheSidListForAllAdminstrator(administratorsGroupDirectoryEntry, sids);
                    }
                    catch (Exception e)
                    {
                        log?.Error(e, $"Failed to retrieve all administrative group members when validating ACLs for '{obj}'");
                        throw new InvalidOperationException("Failed to retrieve all administrative group members", e);
                    }
                    return sids;
                });

                foundUnprivilegedWriteAccess = FindUnprivilegedWriteAccess(security, administratorsGroupMemberSids);
            }

            return foundUnprivilegedWriteAccess;
        }

        private static bool FindUnprivilegedWriteAccess(FileSystemSecurity security, Lazy<ConcurrentBag<string>> administratorsGroupMemberSids)
        {
            var foundUnprivilegedWriteAccess = false;
            AuthorizationRuleCollection authorizationRules = security.GetAccessRules(includeExplicit: true,
                    includeInherited: true,
                    typeof(SecurityIdentifier));

               Parallel.ForEach(authorizationRules.Cast<FileSystemAccessRule>(), (rule, state) =>
                {
                    // Deny rules are skipped outright: they neither count as write access nor
                    // cancel an allow rule for the same SID.
                    if (rule.AccessControlType != AccessControlType.Deny)
                    {
                        FileSystemRights rights = rule.FileSystemRights;
                        FileSystemRights masked = rights & AccessRightsMask;
                        // Example: raw rights containing 0x40000000 pass the generic test even
                        // with no specific write bit set, because that bit is GenericWrite.
                        GenericAccessRights genericMasked = (GenericAccessRights)rights & GenericAccessRightsMask;

                        bool hasAccessRightsToBeMasked = ((int)masked & (int)RestrictedAccessRightsMask) != 0;
                        bool hasGenericAccessRightsToBeMasked = ((uint)genericMasked & ((uint)RestrictedGenericAccessRightsMask)) != 0;

                        if (hasAccessRightsToBeMasked || hasGenericAccessRightsToBeMasked)
                        {
                            SecurityIdentifier sid = (SecurityIdentifier)rule.IdentityReference.Translate(typeof(SecurityIdentifier));

                            //Ignore well known SIDs & TrustedInstaller given write access.
                            if (sid.IsWellKnown(WellKnownSidType.BuiltinAdministratorsSid) ||
                                sid.IsWellKnown(WellKnownSidType.LocalSystemSid) ||
                                sid.IsWellKnown(WellKnownSidType.CreatorOwnerSid) ||
                                sid.Value.Equals(TrustedInstallerSidValue, StringComparison.InvariantCultureIgnoreCase))
                            {
                                return;
                            }

                            // Any remaining write-granting SID that is not among the group's
                            // member SIDs makes the result true. The flag is only ever set to
                            // true, so concurrent writes from parallel iterations agree.
                            if (!administratorsGroupMemberSids.Value.Contains(sid.Value))
                            {
                                foundUnprivilegedWriteAccess = true;
                                // Stops new iterations from starting once one offending rule is
                                // known; iterations already running may still finish.
                                state.Stop();
                            }
                        }
                    }
                });

            return foundUnprivilegedWriteAccess;
        }

        /// <summary>
        /// Fills the bag with the string form of each member's SID. ConcurrentBag is needed because
        /// members are processed in parallel.
        /// </summary>
        private static void GetTheSidListForAllAdminstrator(DirectoryEntry administratorsGroupDirectoryEntry, ConcurrentBag<string> sids)
        {
            Parallel.ForEach(((System.Collections.IEnumerable)administratorsGroupDirectoryEntry.Invoke("Members")).Cast<object>(), member =>
            {
                using (var memberDirectoryEntry = new DirectoryEntry(member))
                {
                    var sid = new SecurityIdentifier((byte[])memberDirectoryEntry.Properties["objectSid"].Value, 0);
                    sids.Add(sid.Value);
                }
            });
        }
        #endregion
    }
}
