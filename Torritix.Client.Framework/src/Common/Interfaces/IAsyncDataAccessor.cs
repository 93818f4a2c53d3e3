namespace Torritix.Client.Framework.Common.Interfaces
{
    /// <summary>
    /// A value that flows with the current asynchronous call.
    /// </summary>
    public interface IAsyncDataAccessor<T>
    {
        T Get();
    }
}
