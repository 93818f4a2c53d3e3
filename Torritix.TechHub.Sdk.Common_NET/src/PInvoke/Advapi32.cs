using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Security;
using Microsoft.Win32.SafeHandles;

namespace PInvoke
{
    /// <summary>
    /// Every handle returned through tokenHandle, duplicateTokenHandle or processInformation
    /// belongs to the caller and is closed with CloseHandle. None of these declarations closes
    /// anything.
    /// </summary>
    [SuppressMessage("ReSharper", "UnusedMemberInSuper.Global")]
    [SuppressMessage("ReSharper", "UnusedParameter.Global")]
    [SuppressMessage("ReSharper", "FlagArgument")]
    [SuppressMessage("ReSharper", "UnusedMember.Global")]
    [SuppressMessage("ReSharper", "IdentifierTypo")]
    public static class Advapi32
    {
        #region Members

        /// <summary>
        /// This is the bitwise OR of the flags listed. Requesting it asks for every one of those
        /// rights, so the open or duplicate fails if the token's DACL denies any single one.
        /// </summary>
        public const TOKEN_ACCESS TokenAllAccess = TOKEN_ACCESS.TokenAssignPrimary |
                                                   TOKEN_ACCESS.TokenDuplicate |
                                                   TOKEN_ACCESS.TokenImpersonate |
                                                   TOKEN_ACCESS.TokenQuery |
                                                   TOKEN_ACCESS.TokenQuerySource |
                                                   TOKEN_ACCESS.TokenAdjustPrivileges |
                                                   TOKEN_ACCESS.TokenAdjustGroups |
                                                   TOKEN_ACCESS.TokenAdjustDefault |
                                                   TOKEN_ACCESS.StandardRightsRequired;

        /// <summary>
        /// The value equals uint.MaxValue and reads as -1 when cast to int, so compare session ids
        /// against it as uint.
        /// </summary>
        public const uint InvalidSessionId = 0xFFFFFFFF;

        #endregion Members

        #region Methods

        /// <summary>Retrieves information about the specified registry key.</summary>
        /// <param name="keyHandle">[out] A handle to the key.</param>
        /// <param name="userClass">A pointer to a buffer that receives the user-defined class of the key. This parameter can be NULL.</param>
        /// <param name="classSize">A pointer to a variable that specifies the size of the buffer pointed to by the lpClass parameter, in characters. This size includes the terminating null character. This parameter can be NULL only if lpClass is NULL.</param>
        /// <param name="reserved">Reserved; must be NULL.</param>
        /// <param name="subKeys">A caller allocated buffer where the size, in characters, of the longest string that specifies a subkey of the enumerated key. This size does not include the terminating null character. (not implemented yet)</param>
        /// <param name="maxSubKeyLen">A caller allocated buffer where the size, in characters, of the longest string that specifies a subkey of key (not implemented yet)</param>
        /// <param name="maxClassLen">A caller allocated buffer where the size, in characters, of the longest string that specifies subkey class (not implmenented yet)</param>
        /// <param name="values">A caller allocated buffer where the size, in characters, of the longest string that specifies a value name. This size does not include the terminating null character. (not implmented yet)</param>
        /// <param name="maxValueNameLen">A caller allocated buffer where the size, in characters, of the longest string that specifies a value name. This size does not include the terminating null character. (not implemented yet)</param>
        /// <param name="maxValueLen">A caller alloccated buffer where size, in bytes, of the longest data component among the key's values (not implemented yet)</param>
        /// <param name="securityDescriptor">A caller allocated buffer where the number of bytes in the key's security descriptor. (not implemented yet)</param>
        /// <param name="lastWriteTime">[out] A variable that receives the time at which the key or any of its values was last written.</param>
        [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
        [DllImport("advapi32.dll")]
        public static extern uint RegQueryInfoKey(
                    SafeRegistryHandle keyHandle,
                    IntPtr userClass,
                    IntPtr classSize,
                    IntPtr reserved,
                    IntPtr subKeys,
                    IntPtr maxSubKeyLen,
                    IntPtr maxClassLen,
                    IntPtr values,
                    IntPtr maxValueNameLen,
                    IntPtr maxValueLen,
                    IntPtr securityDescriptor,
                    out long lastWriteTime);

        /// <summary>
        /// Creates new Process and assigns the specified token to the new process. 
        /// The token can represent a different user identity than the caller.
        /// <para/>
        /// Required privileges: Caller must have the following privileges:
        /// <para/>
        /// SE_INCREASE_QUOTA_PRIVILEGE - To assign a primary token that the user does not currently use. (the caller usually 
        /// has this privilege but there is no way of knowing when this is the case).
        /// <para/>
        /// SE_ASSIGNPRIMARYTOKEN_PRIVILEGE - To assign a primary token in the absence of SE_INCREASE_QUOTA_PRIVILEGE.
        /// (if the process already has SE_INCREASE_QUOTA_PRIVILEGE, trying to enable this privilege will fail)
        /// <para/>
        /// MSDN: http://msdn.microsoft.com/en-us/library/windows/desktop/ms682434%28v=vs.85%29.aspx
        /// </summary>
        /// <param name="token"></param>
        /// <param name="applicationName">The name of the module to be executed. This module can be a Windows-based application. 
        /// It can be some other type of module (for example, MS-DOS or OS/2) if the appropriate subsystem is available on the local computer. 
        /// The string can specify the full path and file name of the module to execute or it can specify a partial name. In the case of a 
        /// partial name, the function uses the current drive and current directory to complete the specification. The function will not use the
        /// search path. This parameter must include the file name extension; no default extension is assumed. The lpApplicationName parameter 
        /// can be NULL. In that case, the module name must be the first white space–delimited token in the lpCommandLine string. If you are 
        /// using a long file name that contains a space, use quoted strings to indicate where the file name ends and the arguments begin (see
        /// the explanation for the lpCommandLine parameter). Otherwise, the file name is ambiguous. For example, consider the 
        /// string "c:\program files\sub dir\program name". This string can be interpreted in a number of ways. The system tries to interpret 
        /// the possibilities in the following order: c:\program execute the Program.exe file in the c:\ directory.
        /// </param>
        /// <param name="commandLine">The command line to be executed. The maximum length of this string is 32K characters. If lpApplicationName is NULL, 
        /// the module name portion of lpCommandLine is limited to MAX_PATH characters.The lpCommandLine parameter can be NULL. In that case,
        /// the function uses the string pointed to by lpApplicationName as the command line. If both lpApplicationName and lpCommandLine are non-NULL,
        /// the null-terminated string pointed to by lpApplicationName specifies the module to execute, and the null-terminated string pointed to by lpCommandLine 
        /// specifies the command line. The new process can use GetCommandLine to retrieve the entire command line.Console processes written in C 
        /// can use the argcand argv arguments to parse the command line.Because argv[0]is the module name, C programmers generally repeat the module name as 
        /// the first token in theircommand line.If lpApplicationName is NULL, the first white space–delimited token of the command line specifies the module name.
        /// If you are using a long file name that contains a space, use quoted strings to indicate where the file name ends and the arguments 
        /// begin(see the explanation for the lpApplicationName parameter).If the file name does not contain an extension, .exe is appended.Therefore, if the 
        /// file name extension is.com, this parameter must include the.com extension.If the file name ends in a period(.) with no extension, or if the file name 
        /// contains a path, .exe is not appended.If the file name does not contain a directory path, the system searches for the executable file in the following 
        /// sequence: <para/>
        /// The directory from which the application loaded.
        /// <para/>
        /// The current directory for the parent process.
        /// <para/>
        /// The 32-bit Windows system directory.Use the GetSystemDirectory function to get the path of this directory.
        /// <para/>
        /// The 16-bit Windows system directory.There is no function that obtains the path of this directory,but it is searched.
        /// <para/>
        /// The Windows directory.Use the GetWindowsDirectory function to get the path of this directory.
        /// <para/>
        /// The directories that are listed in the PATH environment variable.Note that this function does not search the per-application path 
        /// specified by the App Paths registry key.To include this per-application path in the search sequence, use the ShellExecute function.
        /// </param>
        /// <param name="processAttributes">A pointer to a SECURITY_ATTRIBUTES structure that specifies a security descriptor for the new 
        /// process object and determines whether child processes can inherit the returned handle to the process. If lpProcessAttributes is NULL
        /// or lpSecurityDescriptor is NULL, the process gets a default security descriptor and the handle cannot be inherited. 
        /// The default security descriptor is that of the calling process token; this is determined by the token's DACL.
        /// Specifically, the user gets query, set, and suspend access to the process, and the group gets read access.
        /// </param>
        /// <param name="threadAttributes">A pointer to a SECURITY_ATTRIBUTES structure that specifies a security descriptor for 
        /// the new thread object and determines whether child processes can inherit the returned handle to the thread.
        /// If lpThreadAttributes is NULL or lpSecurityDescriptor is NULL, the thread gets a default security descriptor 
        /// and the handle cannot be inherited. The default security descriptor is that of the calling process token. 
        /// Specifically, the user gets query, set, and suspend access to the thread, and the group gets read access.</param>
        /// <param name="inheritHandles">If this parameter is TRUE, each inheritable handle in the calling process is inherited by 
        /// the new process. If the parameter is FALSE, the handles are not inherited. Note that inherited handles have the same 
        /// value and access privileges as the original handles.</param>
        /// <param name="creationFlags">The flags that control the priority class and the creation of the process. 
        /// For a list of values, see Process Creation Flags. If none of the priority flags (for example, NORMAL_PRIORITY_CLASS)
        /// is specified, the priority class defaults to NORMAL_PRIORITY_CLASS unless the priority class of the creating process 
        /// is IDLE_PRIORITY_CLASS or BELOW_NORMAL_PRIORITY_CLASS.In this case, the child process receives the default priority class
        /// of the calling process.</param>
        /// <param name="environment">A pointer to the environment block for the new process. If this parameter is NULL, the new process
        /// uses the environment of the calling process. An environment block consists of a null-terminated block of null-terminated strings.
        /// Each string is in the following form: name=value\0. Because the equal sign is used as a separator, it must not be used in the name 
        /// of an environment variable.An environment block can contain either Unicode or ANSI characters.If the environment block pointed to by 
        /// lpEnvironment contains Unicode characters, be sure thatdwCreationFlags includes CREATE_UNICODE_ENVIRONMENT.
        /// If this parameter is NULL and the environment block of the parent process contains Unicode characters, you must also ensure
        /// that dwCreationFlags includes CREATE_UNICODE_ENVIRONMENT.</param>
        /// <param name="currentDirectory">The full path to the current directory for the process. If lpCurrentDirectory is NULL, 
        /// the new process is created with the same current drive and directory as the calling process. (This feature is provided primarily
        /// for shells that need to start an application and specify its initial drive and working directory.)
        /// </param>
        /// <param name="startupInfo">A pointer to a STARTUPINFO or STARTUPINFOEX structure. To set extended attributes, 
        /// use a STARTUPINFOEX structure and specify EXTENDED_STARTUPINFO_PRESENT in the dwCreationFlags parameter.
        /// <para/>
        /// Handles must be inheritable and the dwFlags parameter of the STARTUPINFO structure must include STARTF_USESTDHANDLES for the 
        /// parent's process standard handles to be passed to the new process. For more information, see the Remarks section in this topic.
        /// <para/>
        /// If STARTUPINFO::lpDesktop is NULL, the new process inherits the desktop and window station of its parent process. If the parent process 
        /// has no desktop and no window station, for example because it was created using the DETACHED_PROCESS or CREATE_NO_WINDOW flags, 
        /// then the system creates the new process with no desktop and no window station. To explicitly create the new process on the current
        /// desktop and window station assigned to the parent process, specify a lpDesktop member of an empty string. To explicitly create the new 
        /// process on a separate desktop and window station, specify a lpDesktop member of "windowstation\desktop".
        /// <para/>
        /// To disable process handle inheritance for the new process, use the ProcThreadAttributeHandleList value.If you set PROC_THREAD_ATTRIBUTE_HANDLE_LIST, 
        /// the array must contain at least one valid handle.Use it to specify which handles the child process is to inherit from the parent process.
        /// To disable handle inheritance, use the ProcThreadAttributeHandleList value without setting PROC_THREAD_ATTRIBUTE_HANDLE_LIST. If PROC_THREAD_ATTRIBUTE_HANDLE_LIST
        /// is set then both the bInheritHandles parameter of CreateProcessAsUser and STARTUPINFO::dwFlags's STARTF_USESTDHANDLES must be false for handle inheritance not occur.
        /// <para/>
        /// If a preceding process was started with the STARTF_RUNFULLSCREEN flag value, this process will inherit the manner in which any matching
        /// window will be displayed.
        /// <para/>
        /// If CREATE_PROCESS_LOGON_FLAGS is specified, this is the hProcess member of processInformation.
        /// <para/>
        /// If CREATE_PROCESS_LOGON_FLAGS is not specified, the hProcess member of processInformation is not a process handle.This handle 
        /// is not valid for waiting, querying, or accessing that process in any other way.No rights are granted to any object passed since 
        /// they are not known with this logon type.</param>
        /// <param name="processInformation">A pointer to a PROCESS_INFORMATION structure that receives identification information 
        /// about the new process. Handles in PROCESS_INFORMATION must be closed with CloseHandle when they are no longer needed.</param>
        /// <returns>
        /// If the function succeeds, the return value is true.
        /// <para/>
        /// If the function fails, the return value is false.
        /// </returns>
        [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
        [DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern bool CreateProcessAsUser(IntPtr token,
           string applicationName,
           string commandLine,
           ref SECURITY_ATTRIBUTES processAttributes,
           ref SECURITY_ATTRIBUTES threadAttributes,
           bool inheritHandles, int creationFlags,
           IntPtr environment,
           string currentDirectory,
           ref STARTUPINFO startupInfo,
           out PROCESS_INFORMATION processInformation);

        /// <summary>
        /// Creates a new access token that duplicates an existing token.
        /// This function can create either a primary token or an impersonation token.
        /// <para/>
        /// For more info:
        /// http://msdn.microsoft.com/en-us/library/windows/desktop/aa446617%28v=vs.85%29.aspx
        /// </summary>
        /// <param name="existingTokenHandle">A handle to an access token opened with TOKEN_DUPLICATE access.</param>
        /// <param name="desiredAccess">Specifies the requested access rights for the new token</param>
        /// <param name="threadAttributes">A pointer to a SECURITY_ATTRIBUTES structure that specifies a security descriptor 
        /// for the new token and determines whether child processes can inherit the token. 
        /// If lpTokenAttributes is NULL, the token gets a default security descriptor and the 
        /// handle cannot be inherited. If the security descriptor contains a system access control 
        /// list (SACL), the token gets ACCESS_SYSTEM_SECURITY access right, even if it was not requested in dwDesiredAccess.</param>
        /// <param name="impersonationLevel">Specifies a value from the SECURITY_IMPERSONATION_LEVEL enumeration 
        /// that indicates the impersonation level of the new token.</param>
        /// <param name="tokenType">Specifies one value from the TOKEN_TYPE enumeration.</param>
        /// <param name="duplicateTokenHandle">A pointer to a HANDLE structure that receives the new token.</param>
        /// <returns>If the function succeeds, the return value is nonzero.
        /// <para/>
        /// If the function fails, the return value is zero.
        /// <para/>
        /// The new access token has the same group accesses as the original. The new token will have two additional group SIDs; 
        /// one is the unique logon SID and the other is the SE_GROUP_OWNER.
        /// <para/>
        /// The AuthenticationId member of the TOKEN_STATISTICS structure in the Security.h header file is not copied to the duplicate token. 
        /// To retrieve the TOKEN_STATISTICS structure that contains the AuthenticationId luid, call the GetTokenInformation function using 
        /// the TokenStatistics value from the TOKEN_INFORMATION_CLASS enumeration.
        /// </returns>
        [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
        [DllImport("advapi32.dll", SetLastError = true)]
        public static extern bool DuplicateTokenEx(
                    IntPtr existingTokenHandle,
                    uint desiredAccess,
                    ref SECURITY_ATTRIBUTES threadAttributes,
                    SECURITY_IMPERSONATION_LEVEL impersonationLevel,
                    TOKEN_TYPE tokenType,
                    ref IntPtr duplicateTokenHandle);

        /// <summary>
        /// Opens the access token associated with a process.
        /// <para/>
        /// MSDN: http://msdn.microsoft.com/en-us/library/windows/desktop/aa379295%28v=vs.85%29.aspx
        /// </summary>
        /// <param name="processHandle">A handle to the process whose access token is opened.
        /// The process must have the PROCESS_QUERY_INFORMATION access permission.</param>
        /// <param name="desiredAccess">Specifies an access mask that specifies the requested types 
        /// of access to the access token. These requested access types are compared with the discretionary 
        /// access control list (DACL) of the token to determine which accesses are granted or denied.</param>
        /// <param name="tokenHandle">A pointer to a handle that identifies the newly opened access token when the function returns.</param>
        /// <returns>true if succeeded, false otherwise.</returns>
        [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
        [DllImport("advapi32", SetLastError = true), SuppressUnmanagedCodeSecurity]
        public static extern bool OpenProcessToken(IntPtr processHandle, TOKEN_ACCESS desiredAccess, ref IntPtr tokenHandle);

        /// <summary>
        /// Turns off the cache for HKEY_CLASSES_ROOT, HKEY_CURRENT_USER, and HKEY_LOCAL_MACHINE for all processes except the process that calls the function.
        /// <para/>
        /// <b>This function is not intended to be called from user-mode applications</b>. Instead, a kernel-mode driver should call the 
        /// ZwRegisterPredefinedValue function to accomplish this task.
        /// </summary>
        /// <remarks>
        /// RegDisablePredefinedCache return codes
        /// <para/>
        /// CODE 0x0: ERROR_SUCCESS: The call succeeded.
        /// <para/>
        /// CODE 0x5: ERROR_ACCESS_DENIED: Access denied error.
        /// This error can occur if the process does not have permission to disable the cache, which is a system-wide capability.
        /// For more information about permissions, see the section on Privilege and Access Rights Requirements for Registry Operations.
        /// <para/>
        /// CODE 0x3EE: ERROR_KEY_DELETED: An attempt was made to access a key that has been deleted.
        /// This error can occur if the cache is disabled, and then a process makes a new call to RegDisablePredefinedCache.
        /// It also can occur if an attempt is made to access a key that this process has deleted through a call to the RegDeleteTree function.
        /// <para/>
        /// MSDN: http://msdn.microsoft.com/en-us/library/windows/desktop/ms724875%28v=vs.85%29.aspx
        /// </remarks>
        /// <returns>If the function succeeds, the return value is ERROR_SUCCESS.
        /// <para/>
        /// If the function fails, the return value is a nonzero error code defined in Winerror.h.
        /// </returns>
        [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
        [DllImport("advapi32.dll", SetLastError = true)]
        public static extern int RegDisablePredefinedCache();

        #endregion Methods
    }
}
