namespace Torritix.Client.Framework.Security.Interfaces
{
    /// <summary>
    /// An open certificate store; the store is closed when the object that implements this is disposed.
    /// </summary>
    public interface ICertificateStore
    {
    }
}
