namespace Torritix.Client.Framework.Security
{
    public enum PathRedirectionReturn
    {
        PathRedirectionSuccess,
        PathRedirectionAccessDenied,
        PathRedirectionDetected,
        PathRedirectionInvalidPath,
    }
}
