/*
 * Builds one locked-down NTFS permission set and lets callers apply it to, or check it on, files
 * and directories. The set is owned by Administrators, blocks inheritance, and grants full control
 * only to Administrators and LocalSystem. The descriptors are built once during type
 * initialization and stored in binary form, and each call rebuilds a fresh security object from
 * those bytes. SetAccessRules writes the descriptor and reads it back, while CheckAccessRules only
 * reads. Both decide the result by comparing the owner, the rule count, and each rule's identity,
 * rights and allow/deny type.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Text;
using System.Runtime.Versioning;
using Torritix.TechHub.Sdk.Common.Utilities.Extensions;

namespace Torritix.TechHub.Sdk.Common;

#nullable enable

/// <summary>
/// Helper class to manage access control rules.
/// </summary>
[SupportedOSPlatform("windows")]
public static class AclHelper 
{
    /// <summary>
    /// Stored as bytes so that each call gets its own mutable DirectorySecurity instead of sharing
    /// one instance.
    /// </summary>
    private static readonly byte[] _directorySecurity = CreateFileSystemSecurity<DirectorySecurity>().GetSecurityDescriptorBinaryForm();

    private static readonly byte[] _fileSecurity = CreateFileSystemSecurity<FileSecurity>().GetSecurityDescriptorBinaryForm();

    /// <summary>
    /// Returns false when the descriptor read back after writing differs from the intended one, for
    /// example when an extra or changed rule is reported. Exceptions from setting or reading access
    /// control propagate to the caller.
    /// </summary>
    public static bool SetAccessRules(DirectoryInfo directoryInfo)
    {
        var expected = new DirectorySecurity();
        expected.SetSecurityDescriptorBinaryForm(AclHelper._directorySecurity);
        
        directoryInfo.SetAccessControl(expected);

        var actual = directoryInfo.GetAccessControl();

        return EqualSecurity(expected, actual);
    }
 
    public static bool SetAccessRules(FileInfo fileInfo)
    {
        var expected = new FileSecurity();
        expected.SetSecurityDescriptorBinaryForm(AclHelper._fileSecurity);
        
        fileInfo.SetAccessControl(expected);

        var actual = fileInfo.GetAccessControl();
        return EqualSecurity(expected, actual);
    }
 
    /// <summary>
    /// Reads only. Inherited rules are included in the comparison, so a directory that still
    /// carries rules from its parent has more than the two expected rules and returns false.
    /// </summary>
    public static bool CheckAccessRules(DirectoryInfo directoryInfo)
    {
        return CheckAccessRules<DirectorySecurity>(directoryInfo.GetAccessControl(), _directorySecurity, null);
    }

    public static bool CheckAccessRules(DirectoryInfo directoryInfo, Action<string>? logCurrentRules)
    {
        return CheckAccessRules<DirectorySecurity>(directoryInfo.GetAccessControl(), _directorySecurity, logCurrentRules);
    }

    public static bool CheckAccessRules(FileInfo fileInfo)
    {
        return CheckAccessRules<FileSecurity>(fileInfo.GetAccessControl(), _fileSecurity, null);
    }

    public static bool CheckAccessRules(FileInfo fileInfo, Action<string>? logCurrentRules)
    {
        return CheckAccessRules<FileSecurity>(fileInfo.GetAccessControl(), _fileSecurity, logCurrentRules);
    }

    /// <summary>
    /// SetAccessRuleProtection(true, false) blocks inheritance from the parent and drops inherited
    /// rules, so only the two rules added below take effect.
    /// </summary>
    private static T CreateFileSystemSecurity<T>() where T : FileSystemSecurity, new()
    {
        var adminSid = new SecurityIdentifier(WellKnownSidType.BuiltinAdministratorsSid, null);
        var systemSid = new SecurityIdentifier(WellKnownSidType.LocalSystemSid, null);
        var fileSystemSecurity = new T();
            
        fileSystemSecurity.SetAccessRuleProtection(true, false);
        fileSystemSecurity.SetOwner(adminSid);

        // ReSharper disable once LoopCanBeConvertedToQuery
        // Need the cast to FileSystemAccessRule
        foreach (FileSystemAccessRule accessRule in fileSystemSecurity.GetAccessRules(true, false, typeof(SecurityIdentifier)))
        {
            fileSystemSecurity.RemoveAccessRule(accessRule);
        }

        fileSystemSecurity.AddAccessRule(new FileSystemAccessRule(adminSid, FileSystemRights.FullControl, AccessControlType.Allow));
        fileSystemSecurity.AddAccessRule(new FileSystemAccessRule(systemSid, FileSystemRights.FullControl, AccessControlType.Allow));
        return fileSystemSecurity;
    }

    /// <summary>
    /// T only selects the security class that parses securityBin; current is used as given. Both
    /// sides translate rules to NTAccount names, so the comparison works on account names rather
    /// than raw SIDs.
    /// </summary>
    private static bool CheckAccessRules<T>(FileSystemSecurity current, byte[] securityBin, Action<string>? logCurrentRules) where T : FileSystemSecurity, new()
    {
        var expected = new T();
        expected.SetSecurityDescriptorBinaryForm(securityBin);

        var currentRules = current.GetAccessRules(true, true, typeof(NTAccount)).OfType<FileSystemAccessRule>();
        var expectedRules = expected.GetAccessRules(true, true, typeof(NTAccount)).OfType<FileSystemAccessRule>();

        if (logCurrentRules != null)
        {
            // Logs each current rule as a block labelled with its index. If formatting a rule
            // throws, the failure is logged and rethrown, which aborts the whole check.
            currentRules.ForEach((r, i) =>
            {
                try
                {
                    var sb = new StringBuilder();

                    sb.AppendLine($"Rule {i}");
                    sb.AppendLine($"\tIdentityReference:    {r.IdentityReference.Value}");
                    sb.AppendLine($"\tFileSystemRights:     {r.FileSystemRights}");
                    sb.AppendLine($"\tAccessControlType:    {r.AccessControlType}");
                    sb.AppendLine($"\tInheritanceFlags:     {r.InheritanceFlags}");
                    sb.AppendLine($"\tIsInherited:          {r.IsInherited}");
                    sb.Append($"\tPropagationFlags:     {r.PropagationFlags}");
                    logCurrentRules($"{sb}");
                }
                catch (Exception e)
                {
                    logCurrentRules($"Failed to inspect rule {i}: {e}");
                    throw;
                }
            });
        }

        // Rules match on identity, rights and allow/deny type only; inheritance and propagation
        // flags are logged but not compared. Example: Administrators and SYSTEM with full control
        // plus an extra Users rule gives a count of 3 against 2 expected, so the result is false.
        var equalRules = expected.GetOwner(typeof(NTAccount)) == current.GetOwner(typeof(NTAccount)) &&
                         expectedRules.Count() == currentRules.Count() &&
                         expectedRules.All(r => HasEqualAccessRule(r, currentRules));

        return equalRules;
    }
    
    private static bool EqualSecurity(FileSystemSecurity expected, FileSystemSecurity actual)
    {
        if (expected.GetOwner(typeof(NTAccount)) == actual.GetOwner(typeof(NTAccount)))
        {
            var expectedRules = expected.GetAccessRules(true, true, typeof(NTAccount)).OfType<FileSystemAccessRule>();
            var actualRules = actual.GetAccessRules(true, true, typeof(NTAccount)).OfType<FileSystemAccessRule>();

            if (expectedRules != null && actualRules != null && expectedRules.Count() == actualRules.Count())
            {
                return expectedRules.All(r => HasEqualAccessRule(r, actualRules));
            }
        }

        return false;
    }

    /// <summary>
    /// True only when exactly one rule in rules matches. No match returns false, and so do two
    /// identical entries for the same identity, rights and type.
    /// </summary>
    private static bool HasEqualAccessRule(FileSystemAccessRule rule, IEnumerable<FileSystemAccessRule> rules)
    {
        return rules.Where(r => rule.IdentityReference == r.IdentityReference &&
                                rule.FileSystemRights == r.FileSystemRights &&
                                rule.AccessControlType == r.AccessControlType).Count() == 1;
    }
}
