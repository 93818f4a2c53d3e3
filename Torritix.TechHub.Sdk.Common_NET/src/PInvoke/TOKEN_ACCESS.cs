using System;

namespace PInvoke
{
    /// <summary>
    /// Access rights to an access token, as requested from OpenProcessToken.
    /// </summary>
    [Flags]
    public enum TOKEN_ACCESS : uint
    {
        StandardRightsRequired = 0x000F0000,
        TokenAssignPrimary = 0x0001,
        TokenDuplicate = 0x0002,
        TokenImpersonate = 0x0004,
        TokenQuery = 0x0008,
        TokenQuerySource = 0x0010,
        TokenAdjustPrivileges = 0x0020,
        TokenAdjustGroups = 0x0040,
        TokenAdjustDefault = 0x0080,
    }
}
