namespace Torritix.Client.Framework.Security
{
    public enum PathRedirectionReturn
    {
        PathRedirectionSuccess,
        PathRedirectionAccessDenied,
        PathRedirectionDetected,
        PathRedirectionInvalidPath,
        ERROR_SUCCESS = PathRedirectionSuccess,
        Ok = PathRedirectionSuccess,
        NoError = PathRedirectionSuccess,
    }
}
