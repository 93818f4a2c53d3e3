namespace Torritix.Client.Framework.Security.Interfaces
{
    public enum StoreType
    {
        /// <summary>
        /// A store kept in a file of its own.
        /// </summary>
        File,

        /// <summary>
        /// The Windows certificate store of the current user.
        /// </summary>
        CurrentUser,

        WindowsCertificateStore,
    }
}
