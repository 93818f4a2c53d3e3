using Torritix.Client.Framework.Helper;
using Torritix.Client.Framework.Plugin.SecureStorage.MicrosoftWrapperClasses;
using System;
using System.IO;
using System.Runtime.Versioning;
using System.Security.AccessControl;
using System.Security.Principal;

namespace Torritix.Client.Framework.Plugin.SecureStorage.Helpers
{
	/// <summary>
	/// Helper class for managing Windows access control lists (ACLs) on files and directories.
	/// </summary>
	[SupportedOSPlatform("windows")]
	internal static class AclsHelper
	{
		/// <summary>
		/// Sets the access control rules for a file, granting full control to SYSTEM and Administrators
		/// while removing all other permissions.
		/// </summary>
		/// <param name="fileName">The full path of the file to secure</param>
		/// <param name="logger">Optional logger for recording operations</param>
		/// <param name="fileSystemWrapper">The file system wrapper to use for file operations</param>
		/// <exception cref="FileNotFoundException">Thrown when the specified file does not exist</exception>
		/// <exception cref="Exception">Thrown when ACL operations fail</exception>
		public static void SetFileAccessControlRules(string fileName, ILogger logger, IFileSystemWrapper fileSystemWrapper)
		{
			// General preconditions
			if (!fileSystemWrapper.FileExists(fileName))
			{
				// The logger is optional throughout this class. Every call on it is
				// null-conditional.
				logger?.LogDebug($@"Could not set ACLs on file because it does not exist: '{fileName}'");
				throw new FileNotFoundException($"File does not exist: '{fileName}'");
			}

			// Required principals
			SecurityIdentifier systemSid = new SecurityIdentifier(WellKnownSidType.LocalSystemSid, null);
			// Both SIDs come from well-known types, so they do not depend on the localized account
			// names.
			SecurityIdentifier localAdminSid = new SecurityIdentifier(WellKnownSidType.BuiltinAdministratorsSid, null);

			// Read file permissions
			FileSecurity existingFileAccess;
			try
			{
				// The existing descriptor is read only to learn the current owner. None of its
				// access rules are carried over.
				existingFileAccess = fileSystemWrapper.GetFileAccessControl(fileName);
			}
			catch (Exception e)
			{
				logger?.LogException("Failed to acquire existing ACLs.", e);
				throw;
			}

			// Set file permissions
			FileSecurity newFileAccess = new FileSecurity();

			// The descriptor is protected and inherited rules are discarded, so grants from parent
			// folders stop applying. Only the two rules added below remain.
			try
			{
				// Disable object inheritance and remove existing inherited access rules
				// https://learn.microsoft.com/en-us/dotnet/api/system.security.accesscontrol.filesecurity.setaccessruleprotection#system-security-accesscontrol-filesecurity-setaccessruleprotection(system-boolean-system-boolean)
				newFileAccess.SetAccessRuleProtection(true, false);
			}
			catch (Exception e)
			{
				logger?.LogException("Failed to disable inherited permissions.", e);
				throw;
			}

			// Neither rule is inheritable, since a file has no children.
			try
			{
				// Provide SYSTEM access to the file
				newFileAccess.AddAccessRule(new FileSystemAccessRule(systemSid, FileSystemRights.FullControl, InheritanceFlags.None, PropagationFlags.None, AccessControlType.Allow));
			}
			catch (Exception e)
			{
				logger?.LogException("Failed to provide full control to System user.", e);
				throw;
			}

			try
			{
				// Provide access to administrators
				newFileAccess.AddAccessRule(new FileSystemAccessRule(localAdminSid, FileSystemRights.FullControl, InheritanceFlags.None, PropagationFlags.None, AccessControlType.Allow));
			}
			catch (Exception e)
			{
				logger?.LogException("Failed to provide full control to local Administrators group.", e);
				throw;
			}

			try
			{
				// Change owner to Administrators (with "copy ownership" feature breaking inheritance)
				// https://learn.microsoft.com/en-us/dotnet/api/system.security.accesscontrol.filesecurity.setowner
				IdentityReference fileOwner = existingFileAccess.GetOwner(typeof(SecurityIdentifier));
				// When the owner already is Administrators, no owner is set on the new descriptor.
				// Writing it back then leaves the owner section untouched.
				if (fileOwner != localAdminSid)
				{
					logger?.LogDebug($@"Replacing file owner {fileOwner} with {localAdminSid}");
					newFileAccess.SetOwner(localAdminSid);
				}
			}
			catch (Exception e)
			{
				logger?.LogException("Failed to change owner to local Administrators group.", e);
				throw;
			}

			try
			{
				// Writing the descriptor replaces the whole DACL of the file. Failures, such as a
				// lack of rights, are logged and rethrown.
				fileSystemWrapper.SetFileAccessControl(fileName, newFileAccess);
			}
			catch (Exception e)
			{
				logger?.LogException("Failed to set file access control.", e);
				throw;
			}
		}

		/// <summary>
		/// Sets the access control rules for a directory, granting full control to SYSTEM and Administrators
		/// while removing all other permissions.
		/// </summary>
		/// <param name="directoryName">The full path of the directory to secure</param>
		/// <param name="logger">Optional logger for recording operations</param>
		/// <param name="fileSystemWrapper">The file system wrapper to use for file operations</param>
		/// <exception cref="DirectoryNotFoundException">Thrown when the specified directory does not exist</exception>
		/// <exception cref="Exception">Thrown when ACL operations fail</exception>
		public static void SetDirectoryAccessControlRules(string directoryName, ILogger logger, IFileSystemWrapper fileSystemWrapper)
		{
			// General preconditions
			if (!fileSystemWrapper.DirectoryExists(directoryName))
			{
				// Fails early so that a missing directory is not reported as an ACL error.
				logger?.LogDebug($@"Could not set ACLs on directory because it does not exist: '{directoryName}'");
				throw new DirectoryNotFoundException($"Directory does not exist: '{directoryName}'");
			}

			// Required principals
			SecurityIdentifier systemSid = new SecurityIdentifier(WellKnownSidType.LocalSystemSid, null);
			// Both SIDs come from well-known types, so they do not depend on the localized account
			// names.
			SecurityIdentifier localAdminSid = new SecurityIdentifier(WellKnownSidType.BuiltinAdministratorsSid, null);

			// Read directory permissions
			DirectorySecurity existingDirAccess;
			try
			{
				// The existing descriptor is read only to learn the current owner. Its rules are
				// not copied.
				existingDirAccess = fileSystemWrapper.GetDirectoryAccessControl(directoryName);
			}
			catch (Exception e)
			{
				logger?.LogException("Failed to acquire existing ACLs.", e);
				throw;
			}

			// Set directory permissions
			DirectorySecurity newDirAccess = new DirectorySecurity();
			// Protecting the descriptor and discarding inherited rules cuts off every grant coming
			// from parent folders.
			try
			{
				// Disable object inheritance and remove existing inherited access rules
				// https://learn.microsoft.com/en-us/dotnet/api/system.security.accesscontrol.directorysecurity.setaccessruleprotection#system-security-accesscontrol-filesecurity-setaccessruleprotection(system-boolean-system-boolean)
				newDirAccess.SetAccessRuleProtection(true, false);
			}
			catch (Exception e)
			{
				logger?.LogException("Failed to disable inherited permissions.", e);
				throw;
			}
			// InheritanceFlags.None applies these rules to the directory itself only. Files and
			// subfolders created inside do not inherit them.
			try
			{
				// Provide SYSTEM access to the directory
				newDirAccess.AddAccessRule(new FileSystemAccessRule(systemSid, FileSystemRights.FullControl, InheritanceFlags.None, PropagationFlags.None, AccessControlType.Allow));
			}
			catch (Exception e)
			{
				logger?.LogException("Failed to provide full control to System user.", e);
				throw;
			}

			try
			{
				// Provide access to administrators
				newDirAccess.AddAccessRule(new FileSystemAccessRule(localAdminSid, FileSystemRights.FullControl, InheritanceFlags.None, PropagationFlags.None, AccessControlType.Allow));
			}
			catch (Exception e)
			{
				logger?.LogException("Failed to provide full control to local Administrators group.", e);
				throw;
			}

			try
			{
				// Change owner to Administrators (with "copy ownership" feature breaking inheritance)
				// https://learn.microsoft.com/en-us/dotnet/api/system.security.accesscontrol.filesecurity.setowner
				IdentityReference fileOwner = existingDirAccess.GetOwner(typeof(SecurityIdentifier));
				// When the owner is already Administrators, no owner is set, so the owner section
				// is left as it is.
				if (fileOwner != localAdminSid)
				{
					logger?.LogDebug($@"Replacing directory owner {fileOwner} with {localAdminSid}");
					newDirAccess.SetOwner(localAdminSid);
				}
			}
			catch (Exception e)
			{
				logger?.LogException("Failed to change owner to local Administrators group.", e);
				throw;
			}

			try
			{
				// Replaces the whole DACL of the directory. Failures are logged and rethrown.
				fileSystemWrapper.SetDirectoryAccessControl(directoryName, newDirAccess);
			}
			catch (Exception e)
			{
				logger?.LogException("Failed to set directory access control.", e);
				throw;
			}
		}
	}
}
