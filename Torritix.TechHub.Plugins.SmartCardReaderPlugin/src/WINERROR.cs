namespace Torritix.TechHub.Plugins
{
    /// <summary>
    /// Smart card error codes of the Windows error table (winerror.h) that a reader connection answers with.
    /// </summary>
    public enum WINERROR : int
    {
        SCARD_E_NO_SMARTCARD = unchecked((int)0x8010000C),
        SCARD_E_NOT_READY = unchecked((int)0x80100010),
        SCARD_W_UNSUPPORTED_CARD = unchecked((int)0x80100065),
        SCARD_W_UNRESPONSIVE_CARD = unchecked((int)0x80100066),
        SCARD_W_REMOVED_CARD = unchecked((int)0x80100069),
    }
}
