namespace PInvoke
{
    /// <summary>
    /// A primary token belongs to a process; an impersonation token lets a thread act as another user.
    /// </summary>
    public enum TOKEN_TYPE
    {
        TokenPrimary = 1,
        TokenImpersonation = 2,
    }
}
