using Torritix.Client.Framework.Security.Interfaces;

namespace Torritix.Client.Framework.Security
{
    public static class CertificateStoreFactory
    {
        /// <summary>
        /// Opens the store that the settings name; the caller disposes it to close it.
        /// </summary>
        public static ICertificateStore Create(CertificateStoreSettings settings)
        {
            if (settings == null)
            {
                throw new ArgumentNullException(nameof(settings));
            }

            switch (settings.StoreType)
            {
                case StoreType.File:
                    return new FileCertificateStore(settings);
                case StoreType.WindowsCertificateStore:
                    return new MachineCertificateStore(settings);
                default:
                    throw new ArgumentOutOfRangeException(nameof(settings), settings.StoreType, "Unknown certificate store type");
            }
        }
    }
}
